/*
 * Keeps the links between articles and other objects in the module's own table. Reads start from
 * BuildQuery, which scopes rows to the application and adds a filter only for each query field
 * that is set; they then go through Sort and, for paged reads, GetPageAsync. Every method that
 * returns rows passes them through Read, which turns the stored JSON columns back into RelatedObj
 * and RelatedObj2. Saves upsert on article, object and relation type and write the whole batch
 * with one SaveChangesAsync. Deletes load the matching rows, remove them and return them.
 */
using System.Linq.Expressions;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.NewsMng.Db;
using GALREVAN.NewsMng.Entities;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Stores article relations in the module's database, one row per application, article,
    /// object and relation type. RelatedObj and RelatedObj2 travel as JSON text.
    /// </summary>
    public class ArticleCategoryRelationRepository : IArticleCategoryRelationRepository
    {
        private readonly NewsMngDbContext _dbContext;

        public ArticleCategoryRelationRepository(NewsMngDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Goes through ListAllAsync, so the result is not paged and is sorted by Order, then Id.
        /// </summary>
        public virtual async Task<IEnumerable<ArticleCategoryRelationEntity>> GetByArticleAsync(Guid applicationId, Guid articleId)
        {
            return await ListAllAsync(applicationId, new ArticleObjectRelationQueryModel { ArticleIds = new[] { articleId } });
        }

        public virtual Task<Pagination<ArticleCategoryRelationEntity>> GetArticlesByObjectIdAsync(Guid applicationId, Guid categoryId,
            ArticleObjectRelationQueryModel queryModel)
        {
            return GetArticlesByObjectIdsAsync(applicationId, new[] { categoryId }, queryModel);
        }

        public virtual Task<Pagination<ArticleCategoryRelationEntity>> GetArticlesByObjectIdsAsync(Guid applicationId,
            IEnumerable<Guid> categoryIds, ArticleObjectRelationQueryModel queryModel)
        {
            var objectIds = categoryIds.ToList();
            // This filter is added to BuildQuery's, so ObjectIds in the query model narrow it
            // further: ids {A, B} here and ObjectIds {B} in the model give only rows for B.
            return GetPageAsync(BuildQuery(applicationId, queryModel).Where(x => objectIds.Contains(x.ObjectId)), queryModel);
        }

        /// <summary>
        /// With no relation type in the query, only category links are read.
        /// </summary>
        public virtual Task<Pagination<ArticleCategoryRelationEntity>> GetCategoriesByArticleAsync(Guid applicationId, Guid articleId,
            ArticleObjectRelationQueryModel queryModel)
        {
            var query = BuildQuery(applicationId, queryModel).Where(x => x.ArticleId == articleId);
            // When the query names a relation type, BuildQuery has already filtered on it.
            if (string.IsNullOrEmpty(queryModel.RelationType))
            {
                query = query.Where(x => x.RelationType == "Article-Category");
            }

            return GetPageAsync(query, queryModel);
        }

        public virtual async Task<IEnumerable<ArticleCategoryRelationEntity>> ListAllAsync(Guid applicationId,
            ArticleObjectRelationQueryModel queryModel)
        {
            // Every matching row is loaded at once, with no page size.
            return Read(await Sort(BuildQuery(applicationId, queryModel), queryModel.Sort).ToListAsync());
        }

        public virtual Task<Pagination<ArticleCategoryRelationEntity>> GetAllAsync(Guid applicationId,
            ArticleObjectRelationQueryModel queryModel)
        {
            return GetPageAsync(BuildQuery(applicationId, queryModel), queryModel);
        }

        public virtual async Task<ArticleCategoryRelationEntity> FindAsync(Guid applicationId, Guid articleId, Guid objectId)
        {
            // Matches on article and object only, so a row of any relation type can be returned;
            // with several, the one the database gives first.
            var relation = await _dbContext.ArticleCategoryRelations.AsNoTracking()
                .FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.ArticleId == articleId && x.ObjectId == objectId);
            return relation == null ? null : Read(new[] { relation }).First();
        }

        public virtual async Task<ArticleCategoryRelationEntity> SaveAsync(Guid applicationId, ArticleCategoryRelationEntity relation,
            Guid actorId)
        {
            // Wraps the relation in a one-item batch and returns the single saved row, or null
            // when nothing came back.
            return (await SaveAsync(applicationId, new[] { relation }, actorId)).FirstOrDefault();
        }

        /// <summary>
        /// A relation that matches a stored row on article, object and relation type updates it;
        /// any other gets a new row.
        /// </summary>
        public virtual async Task<IEnumerable<ArticleCategoryRelationEntity>> SaveAsync(Guid applicationId,
            IEnumerable<ArticleCategoryRelationEntity> relations, Guid actorId)
        {
            var saved = new List<ArticleCategoryRelationEntity>();
            foreach (var relation in relations)
            {
                // The saved list is checked first because a row added earlier in this batch is not
                // in the database yet; without it, a batch holding A→X twice would insert two rows
                // instead of updating one, which ends with the second entry's values.
                var existed = saved.FirstOrDefault(x => IsSameLink(x, relation))
                              ?? await _dbContext.ArticleCategoryRelations.FirstOrDefaultAsync(x =>
                                  x.ApplicationId == applicationId && x.ArticleId == relation.ArticleId
                                  && x.ObjectId == relation.ObjectId && x.RelationType == relation.RelationType);
                if (existed == null)
                {
                    // A new row gets the caller's application id and creation tracking before it
                    // is added to the context.
                    existed = new ArticleCategoryRelationEntity { ApplicationId = applicationId };
                    existed.CreateTracking(actorId);
                    _dbContext.ArticleCategoryRelations.Add(existed);
                }

                // Every field is copied from the input, including nulls, so a null Description or
                // Order clears the stored value.
                existed.ArticleId = relation.ArticleId;
                existed.ObjectId = relation.ObjectId;
                existed.ObjectCode = relation.ObjectCode;
                existed.RelationType = relation.RelationType;
                existed.IsMainCategory = relation.IsMainCategory;
                existed.Order = relation.Order;
                existed.Description = relation.Description;
                existed.IsPublish = relation.IsPublish;
                existed.PublishOnDate = relation.PublishOnDate;
                existed.PublishStartDate = relation.PublishStartDate;
                existed.PublishEndDate = relation.PublishEndDate;
                // A RelatedObj object wins over the JSON text; when it is null the given
                // RelatedObjJson is stored as it is, and a null there clears the column.
                existed.RelatedObjJson = relation.RelatedObj != null ? JsonConvert.SerializeObject(relation.RelatedObj) : relation.RelatedObjJson;
                existed.RelatedObj2Json = relation.RelatedObj2 != null ? JsonConvert.SerializeObject(relation.RelatedObj2) : relation.RelatedObj2Json;
                // Update tracking is set on new rows as well as existing ones.
                existed.UpdateTracking(actorId);
                // Reference check, so a row found again through the saved list is returned only
                // once.
                if (!saved.Contains(existed))
                {
                    saved.Add(existed);
                }
            }

            // One save for the whole batch; the context clears its change tracker afterwards, so
            // nothing stays tracked for the next call in the scope.
            await _dbContext.SaveChangesAsync();
            // Read fills RelatedObj and RelatedObj2 from the JSON that was just stored.
            return Read(saved);
        }

        public virtual async Task<ArticleCategoryRelationEntity> DeleteAsync(Guid applicationId, Guid articleId, Guid objectId)
        {
            // Removes the links of every relation type between the article and the object, yet
            // returns only the first.
            return (await RemoveAsync(x => x.ApplicationId == applicationId && x.ArticleId == articleId && x.ObjectId == objectId))
                .FirstOrDefault();
        }

        public virtual Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteAsync(Guid applicationId, IEnumerable<int> deleteIds)
        {
            // The ids are copied to a list so that Contains becomes one set filter in the query.
            var ids = deleteIds.ToList();
            return RemoveAsync(x => x.ApplicationId == applicationId && ids.Contains(x.Id));
        }

        public virtual Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByCategoryAsync(Guid applicationId, Guid categoryId)
        {
            // Every link to the object is removed, whatever its relation type.
            return RemoveAsync(x => x.ApplicationId == applicationId && x.ObjectId == categoryId);
        }

        public virtual Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByArticleAsync(Guid applicationId, Guid articleId)
        {
            return RemoveAsync(x => x.ApplicationId == applicationId && x.ArticleId == articleId);
        }

        public virtual Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByArticlesAsync(Guid applicationId, IEnumerable<Guid> articleIds)
        {
            var ids = articleIds.ToList();
            return RemoveAsync(x => x.ApplicationId == applicationId && ids.Contains(x.ArticleId));
        }

        public virtual Task<int> CountAsync(Guid applicationId, ArticleObjectRelationQueryModel articleObjectRelationQueryModel)
        {
            // The count applies the same filters as the reads but no paging.
            return BuildQuery(applicationId, articleObjectRelationQueryModel).CountAsync();
        }

        /// <summary>
        /// Every field left null or empty is not applied. ArticleTitle is searched in the article's
        /// title (RelatedObj.ObjectName).
        /// </summary>
        protected virtual IQueryable<ArticleCategoryRelationEntity> BuildQuery(Guid applicationId, ArticleObjectRelationQueryModel q)
        {
            // Rows are not tracked, so the entities these reads return are not saved by a later
            // save.
            var query = _dbContext.ArticleCategoryRelations.AsNoTracking().Where(x => x.ApplicationId == applicationId);
            // A list that is null or empty adds no filter.
            var articleIds = q.ArticleIds?.ToList();
            var objectIds = q.ObjectIds?.ToList();
            var objectCodes = q.ObjectCodes?.ToList();

            if (articleIds != null && articleIds.Any())
            {
                query = query.Where(x => articleIds.Contains(x.ArticleId));
            }

            if (objectIds != null && objectIds.Any())
            {
                query = query.Where(x => objectIds.Contains(x.ObjectId));
            }

            if (objectCodes != null && objectCodes.Any())
            {
                query = query.Where(x => objectCodes.Contains(x.ObjectCode));
            }

            if (!string.IsNullOrEmpty(q.RelationType))
            {
                query = query.Where(x => x.RelationType == q.RelationType);
            }

            if (q.IsPublish.HasValue)
            {
                query = query.Where(x => x.IsPublish == q.IsPublish);
            }

            // Keeps rows whose start date is set and not later than the present UTC time.
            if (q.IsGetPublishStartDate == true)
            {
                query = query.Where(x => x.PublishStartDate != null && x.PublishStartDate <= DateTime.UtcNow);
            }

            if (q.PublishOnDate.HasValue)
            {
                // Exact-date fields compare only the date part, so any time on the given day
                // matches.
                query = query.Where(x => x.PublishOnDate.Value.Date == q.PublishOnDate.Value.Date);
            }

            if (q.PublishOnDateFrom.HasValue)
            {
                // The From and To bounds are inclusive, and a row with no date drops out once
                // either bound is set.
                query = query.Where(x => x.PublishOnDate >= q.PublishOnDateFrom);
            }

            if (q.PublishOnDateTo.HasValue)
            {
                query = query.Where(x => x.PublishOnDate <= q.PublishOnDateTo);
            }

            if (q.PublishStartDate.HasValue)
            {
                query = query.Where(x => x.PublishStartDate.Value.Date == q.PublishStartDate.Value.Date);
            }

            if (q.PublishStartDateFrom.HasValue)
            {
                query = query.Where(x => x.PublishStartDate >= q.PublishStartDateFrom);
            }

            if (q.PublishStartDateTo.HasValue)
            {
                query = query.Where(x => x.PublishStartDate <= q.PublishStartDateTo);
            }

            if (q.PublishEndDate.HasValue)
            {
                query = query.Where(x => x.PublishEndDate.Value.Date == q.PublishEndDate.Value.Date);
            }

            if (q.PublishEndDateFrom.HasValue)
            {
                query = query.Where(x => x.PublishEndDate >= q.PublishEndDateFrom);
            }

            if (q.PublishEndDateTo.HasValue)
            {
                query = query.Where(x => x.PublishEndDate <= q.PublishEndDateTo);
            }

            if (!string.IsNullOrEmpty(q.ArticleTitle))
            {
                // JSON_VALUE, mapped on the context, reads ObjectName out of the stored JSON and
                // keeps rows whose title contains the text.
                query = query.Where(x => NewsMngDbContext.JsonValue(x.RelatedObjJson, "$.ObjectName").Contains(q.ArticleTitle));
            }

            return query;
        }

        /// <summary>
        /// Page 1 of up to 9999 rows unless the query says otherwise.
        /// </summary>
        private async Task<Pagination<ArticleCategoryRelationEntity>> GetPageAsync(IQueryable<ArticleCategoryRelationEntity> query,
            ArticleObjectRelationQueryModel queryModel)
        {
            // With no page settings the first 9999 rows come back as one page.
            var page = await Sort(query, queryModel.Sort)
                .GetPagedAsync(queryModel.CurrentPage ?? 1, queryModel.PageSize ?? 9999, null);
            // Only the rows of the page are turned back into objects.
            page.Content = Read(page.Content);
            return page;
        }

        /// <summary>
        /// The query's "+field,-field" sort, else the relation order, then the row id.
        /// </summary>
        private static IQueryable<ArticleCategoryRelationEntity> Sort(IQueryable<ArticleCategoryRelationEntity> query, string sort)
        {
            // Without a sort, rows come by Order, with Id settling ties so pages stay stable.
            return string.IsNullOrWhiteSpace(sort)
                ? query.OrderBy(x => x.Order).ThenBy(x => x.Id)
                : query.SortBy(QueryUtils.FormatSortInput(sort));
        }

        private async Task<IEnumerable<ArticleCategoryRelationEntity>> RemoveAsync(
            Expression<Func<ArticleCategoryRelationEntity, bool>> predicate)
        {
            // The rows are loaded first so they can be returned after they are removed.
            var removed = await _dbContext.ArticleCategoryRelations.Where(predicate).ToListAsync();
            _dbContext.ArticleCategoryRelations.RemoveRange(removed);
            await _dbContext.SaveChangesAsync();
            return Read(removed);
        }

        /// <summary>
        /// ApplicationId is left out because the batch this serves belongs to one application.
        /// </summary>
        private static bool IsSameLink(ArticleCategoryRelationEntity a, ArticleCategoryRelationEntity b)
        {
            return a.ArticleId == b.ArticleId && a.ObjectId == b.ObjectId && a.RelationType == b.RelationType;
        }

        private static List<ArticleCategoryRelationEntity> Read(IEnumerable<ArticleCategoryRelationEntity> relations)
        {
            // Materialised once so that the objects set below are on the same instances the caller
            // gets.
            var list = relations.ToList();
            foreach (var relation in list)
            {
                // A null JSON column gives a null object.
                relation.RelatedObj = relation.RelatedObjJson == null ? null : JsonConvert.DeserializeObject<RelatedObj>(relation.RelatedObjJson);
                relation.RelatedObj2 = relation.RelatedObj2Json == null ? null : JsonConvert.DeserializeObject<RelatedObj>(relation.RelatedObj2Json);
            }

            return list;
        }
    }
}
