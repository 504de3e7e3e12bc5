/*
 * Replaces an article's object relations before the article is saved, matched by relation type.
 * Intercept first turns the incoming ObjectRelations into relation entities through
 * BuildObjectRelations. It then loads the stored relations of the same article, deletes the stored
 * ones whose relation type is among the incoming ones, saves the new entities and reloads them.
 * The reloaded relations are written back onto the updated article, so later steps see the stored
 * rows. The repository given to the constructor does every read, delete and save.
 */
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Interceptors
{
    /// <summary>
    ///     Build relations
    /// </summary>
    public class ArticleBuildRelationBeforeSavedInterceptor : IArticleBeforeSavedInterceptor
    {
        private readonly IArticleCategoryRelationRepository _categoryRelationRepository;

        public int Order { get; set; } = 1;
        
        public ArticleBuildRelationBeforeSavedInterceptor(IArticleCategoryRelationRepository categoryRelationRepository)
        {
            _categoryRelationRepository = categoryRelationRepository;
        }
        /// <summary>
        /// oldArticle is not read here; the result depends only on updatedArticle and on what the
        /// repository holds for its Id.
        /// </summary>
        public async Task Intercept(Guid applicationId, ArticleBaseModel oldArticle,
            ArticleBaseModel updatedArticle, RequestUser actor)
        {
            var articleObjectRelations = new List<ArticleCategoryRelationEntity>();

            // When the incoming relations are null or empty this list stays empty, so the filter
            // below keeps nothing and no stored relation is deleted or saved.
            if (updatedArticle.ObjectRelations != null && updatedArticle.ObjectRelations.Any())
            {
                articleObjectRelations.AddRange(BuildObjectRelations(applicationId, updatedArticle));
            }

            // Get actual relations
            var articleIds = new List<Guid>
            {
                updatedArticle.Id
            };

            // The query is limited to this one article, and the same id list is reused for the
            // reload after saving.
            var actualArticleObjectRelations = (await _categoryRelationRepository.ListAllAsync(applicationId,
                new ArticleObjectRelationQueryModel
                {
                    ArticleIds = articleIds
                })).ToList();
            if (actualArticleObjectRelations.Any())
            {
                // Only stored relations whose relation type is also sent are removed; every other
                // type survives. Example: stored rows of types A and B with only A incoming: the A
                // rows are deleted, B stays, and the reload returns B plus the new A rows.
                actualArticleObjectRelations = actualArticleObjectRelations
                    .Where(x => articleObjectRelations.Any(z => z.ArticleId == x.ArticleId && z.RelationType == x.RelationType)).ToList();
            }

            if (actualArticleObjectRelations.Any())
            {
                await _categoryRelationRepository.DeleteAsync(applicationId, actualArticleObjectRelations.Select(x => x.Id));
            }

            IEnumerable<ArticleCategoryRelationEntity> storedRelations = null;
            // The reload returns every relation of the article, including kept relations of other
            // types, not just the rows saved here.
            if (articleObjectRelations.Any())
            {
                await _categoryRelationRepository.SaveAsync(applicationId, articleObjectRelations, actor.UserId);
                storedRelations = await _categoryRelationRepository.ListAllAsync(applicationId,
                    new ArticleObjectRelationQueryModel
                    {
                        ArticleIds = articleIds
                    });
            }

            // storedRelations stays null when nothing was saved, which leaves
            // updatedArticle.ObjectRelations as it was sent.
            if (storedRelations != null)
            {
                updatedArticle.ObjectRelations = storedRelations.Select(x =>
                    x.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelation>());
            }
        }

        /// <summary>
        ///     Build Article category relation entity from updated node entity
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="article"></param>
        /// <returns></returns>
        protected virtual List<ArticleCategoryRelationEntity> BuildObjectRelations(Guid applicationId,
            ArticleBaseModel article)
        {
            var result = new List<ArticleCategoryRelationEntity>();
            // The first relation flagged as main sets MainCategoryId; when none is flagged, the
            // article keeps its existing MainCategoryId.
            var mainCategory = article.ObjectRelations.FirstOrDefault(x => x.IsMainCategory.HasValue && x.IsMainCategory.Value);
            if (mainCategory != null)
            {
                article.MainCategoryId = mainCategory.ObjectId;
            }
            
            foreach (var item in article.ObjectRelations)
            {
                // RelatedObj always describes the article itself, while RelatedObj2 is copied
                // field by field from the incoming relation, so each incoming item needs a
                // non-null RelatedObj2. A null IsMainCategory is stored as false.
                var entity = new ArticleCategoryRelationEntity
                {
                    ObjectId = item.ObjectId,
                    RelationType = item.RelationType,
                    ArticleId = article.Id,
                    PublishOnDate = item.PublishOnDate,
                    IsPublish = item.IsPublish,
                    PublishStartDate = item.PublishStartDate,
                    PublishEndDate = item.PublishEndDate,
                    IsMainCategory = item.IsMainCategory.HasValue && item.IsMainCategory.Value,
                    Order = item.Order,
                    Description = item.Description,
                    RelatedObj = new RelatedObj
                    {
                        ObjectId = article.Id.ToString(),
                        ObjectContent = article.ArticleContent,
                        ObjectCode = article.SeoUri,
                        ObjectName = article.Title,
                        ObjectType = "Article",
                        ObjectKeyword = article.TitleWithoutVietnameseCharacter
                    },
                    RelatedObj2 = new RelatedObj
                    {
                        ObjectId = item.RelatedObj2.ObjectId,
                        ObjectContent = item.RelatedObj2.ObjectContent,
                        ObjectCode = item.RelatedObj2.ObjectCode,
                        ObjectName = item.RelatedObj2.ObjectName,
                        ObjectType = item.RelatedObj2.ObjectType,
                        ObjectKeyword = item.RelatedObj2.ObjectKeyword
                    }
                };
                result.Add(entity);
            }

            return result;
        }
    }
}
