/*
 * Before an article is saved, turns the relations in its ObjectRelations into category relation
 * entities, saves them, and reloads every stored relation for that article back onto the model.
 * BuildObjectRelations also copies the id and alias of the relation flagged as main category onto
 * the article. When the article carries no relations, nothing is saved and the model is left
 * unchanged.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Interceptors
{
    [Obsolete("Will be removed soon.")]
    public class ArticleCategoryRelationBuilderBeforeSavedInterceptor : IArticleBeforeSavedInterceptor
    {
        private readonly IArticleCategoryRelationRepository _categoryRelationRepository;
        /// <summary>
        /// Order holds this interceptor's position among the before-saved interceptors.
        /// </summary>
        public int Order { get; set; } = 31;

        public ArticleCategoryRelationBuilderBeforeSavedInterceptor(IArticleCategoryRelationRepository categoryRelationRepository)
        {
            _categoryRelationRepository = categoryRelationRepository;
        }

        public async Task Intercept(Guid applicationId, ArticleBaseModel oldArticle, ArticleBaseModel updatedArticle,
            RequestUser actor)
        {
            var articleObjectRelations = new List<ArticleCategoryRelationEntity>();
            if (updatedArticle.ObjectRelations != null && updatedArticle.ObjectRelations.Any())
            {
                articleObjectRelations.AddRange(await BuildObjectRelations(applicationId, updatedArticle));
            }

            //Re-build relations after save new relations
            var articleIds = new List<Guid>() {updatedArticle.Id};
            // This stays null unless something was saved, which leaves the model's relations
            // untouched in that case.
            IEnumerable<ArticleCategoryRelationEntity> storedRelations = null;

            if (articleObjectRelations.Any())
            {
                await _categoryRelationRepository.SaveAsync(applicationId, articleObjectRelations, actor.UserId);
                // Reloading after the save returns all relations stored for the article, not only
                // the ones just built, so the model shows what the repository holds.
                storedRelations = await _categoryRelationRepository.ListAllAsync(applicationId,
                    new ArticleObjectRelationQueryModel() { ArticleIds = articleIds });
            }
            if (storedRelations != null)
            {
                // Select is lazy, so each relation is mapped when the sequence is enumerated, not
                // here.
                updatedArticle.ObjectRelations = storedRelations.Select(x => x.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelation>());
            }
        }

        /// <summary>
        /// The method is virtual and returns a Task so a subclass can build relations
        /// asynchronously; this version does its work synchronously.
        /// </summary>
        protected virtual Task<List<ArticleCategoryRelationEntity>> BuildObjectRelations(Guid applicationId,
            ArticleBaseModel article)
        {
            // Only the first relation with IsMainCategory true counts, and a null flag counts as
            // false. If none is found, MainCategoryId and MainCategoryAlias keep their earlier
            // values.
            var mainCategoryRelation =
                article.ObjectRelations.FirstOrDefault(
                    x => x.IsMainCategory.HasValue && x.IsMainCategory.Value);

            if (mainCategoryRelation != null)
            {
                article.MainCategoryId = mainCategoryRelation.ObjectId;
                // The alias comes from the category side, RelatedObj2, and is null when
                // RelatedObj2 is missing.
                article.MainCategoryAlias = mainCategoryRelation.RelatedObj2?.ObjectCode;
            }

            return Task.FromResult(article.ObjectRelations.Select(relation => BuildRelationEntity(article, relation)).ToList());
        }
        /// <summary>
        /// RelatedObj describes the article itself and RelatedObj2 copies the related object, so
        /// each stored relation carries both ends.
        /// </summary>
        private ArticleCategoryRelationEntity BuildRelationEntity(ArticleBaseModel article, ArticleObjectRelation relation)
        {
            return new ArticleCategoryRelationEntity()
            {
                ObjectId = relation.ObjectId,
                ObjectCode = relation.ObjectCode,
                RelationType = relation.RelationType,
                ArticleId = article.Id,
                PublishOnDate = relation.PublishOnDate,
                IsPublish = relation.IsPublish,
                PublishStartDate = relation.PublishStartDate,
                PublishEndDate = relation.PublishEndDate,
                IsMainCategory = relation.IsMainCategory.HasValue && relation.IsMainCategory.Value,
                Order = relation.Order,
                Description = relation.Description,
                RelatedObj = new Framework.Entities.RelatedObj()
                {
                    ObjectId = article.Id.ToString(),
                    ObjectCode = article.SeoUri,
                    ObjectName = article.Title,
                    ObjectType = "news-article",
                    ObjectKeyword = article.TitleWithoutVietnameseCharacter
                },
                RelatedObj2 = new Framework.Entities.RelatedObj()
                {
                    ObjectId = relation.RelatedObj2?.ObjectId,
                    ObjectContent = relation.RelatedObj2?.ObjectContent,
                    ObjectCode = relation.RelatedObj2?.ObjectCode,
                    ObjectName = relation.RelatedObj2?.ObjectName,
                    ObjectType = relation.RelatedObj2?.ObjectType,
                    ObjectKeyword = relation.RelatedObj2?.ObjectKeyword
                }
            };
        }
    }
}
