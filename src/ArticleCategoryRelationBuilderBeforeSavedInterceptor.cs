/*
 * Runs before an article is saved and stores the article's category relations through the relation
 * repository. Intercept turns the incoming relations into entities with BuildObjectRelations and
 * BuildRelationEntity, and saves them under the actor's user id. It then reloads every stored
 * relation for the article and writes them back onto the article model. Building the relations
 * also sets the article's main category id and alias from the relation marked as main. When the
 * article carries no relations, nothing is saved and the article model is left as it was.
 */
using LinqKit;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using GALREVAN.TrackingMng.Business.Models;
using System.Linq.Expressions;

namespace GALREVAN.NewsMng.Business
{
    [Obsolete("Will be removed soon.")]
    public class ArticleCategoryRelationBuilderBeforeSavedInterceptor :
        IArticleBeforeSavedInterceptor
    {
        /// <summary>
        /// Holds the relations for saving and for reloading them after the save.
        /// </summary>
        private readonly IArticleCategoryRelationRepository _categoryRelationRepository;

        /// <summary>
        /// Defaults to 31 and has a public setter, so it can be changed after construction.
        /// </summary>
        public int Order { get; set; } = 31;

        public ArticleCategoryRelationBuilderBeforeSavedInterceptor(IArticleCategoryRelationRepository categoryRelationRepository)
        {
            _categoryRelationRepository = categoryRelationRepository;
        }

        public async Task Intercept(Guid applicationId, Models.ArticleBaseModel? oldArticle,
            Models.ArticleBaseModel updatedArticle, GALREVAN.Framework.Business.RequestUser actor)
        {
            var articleObjectRelations = new List<ArticleCategoryRelationEntity>();
            // A null or empty relation list skips the build, so the article's main category fields
            // are not touched either.
            if (updatedArticle.ObjectRelations != null && updatedArticle.ObjectRelations.Any())
            {
                articleObjectRelations.AddRange(await BuildObjectRelations(applicationId, updatedArticle));
            }

            List<Guid> articleIds = new List<Guid>()
            {
                updatedArticle.Id
            };

            IEnumerable<ArticleCategoryRelationEntity>? updatedRelations = null;
            // Saving and reloading happen only when at least one relation was built, which leaves
            // updatedRelations null otherwise.
            if (articleObjectRelations.Any())
            {
                await _categoryRelationRepository.SaveAsync(
                    applicationId,
                    articleObjectRelations,
                    actor.UserId);

                // The reload returns every stored relation for this article, not only the ones
                // just saved. Those entities replace the incoming models, so callers see the
                // stored state.
                updatedRelations = await _categoryRelationRepository.ListAllAsync(
                    applicationId,
                    new ArticleObjectRelationQueryModel()
                    {
                        ArticleIds = articleIds
                    }
                );
            }

            if (updatedRelations != null)
            {
                // The Select is deferred, so AutoMap runs again each time ObjectRelations is
                // enumerated.
                updatedArticle.ObjectRelations = updatedRelations
                    .Select(x => x.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelation>());
            }
        }

        /// <summary>
        /// Works synchronously and wraps the list in a completed task, so an override can be truly
        /// async. It changes the article as a side effect, before any entity is built.
        /// </summary>
        protected virtual Task<List<ArticleCategoryRelationEntity>> BuildObjectRelations(Guid applicationId,
            Models.ArticleBaseModel article)
        {
            // Only the first relation whose IsMainCategory is true counts. If none is,
            // MainCategoryId and MainCategoryAlias keep their earlier values.
            var mainCategoryRelation = article.ObjectRelations.FirstOrDefault(x =>
                x.IsMainCategory.HasValue && x.IsMainCategory.Value);

            if (mainCategoryRelation != null)
            {
                article.MainCategoryId = mainCategoryRelation.ObjectId;
                article.MainCategoryAlias = mainCategoryRelation.RelatedObj2?.ObjectCode;
            }

            // ToList makes BuildRelationEntity run once per relation before the task is returned.
            return Task.FromResult(article.ObjectRelations.Select(relation =>
                    BuildRelationEntity(article, relation)).ToList());
        }

        private ArticleCategoryRelationEntity BuildRelationEntity(Models.ArticleBaseModel article,
            ArticleObjectRelation relation)
        {
            var articleObjectRelation = new ArticleCategoryRelationEntity()
            {
                ObjectId = relation.ObjectId,
                ObjectCode = relation.ObjectCode,
                RelationType = relation.RelationType,
                ArticleId = article.Id,
                PublishOnDate = relation.PublishOnDate,
                IsPublish = relation.IsPublish,
                PublishStartDate = relation.PublishStartDate,
                PublishEndDate = relation.PublishEndDate
            };
            // A null IsMainCategory is stored as false.
            articleObjectRelation.IsMainCategory = relation.IsMainCategory == true;
            articleObjectRelation.Order = relation.Order;
            articleObjectRelation.Description = relation.Description;

            // RelatedObj describes the article itself: its id as a string, its SEO uri, its title
            // and its unaccented title.
            articleObjectRelation.RelatedObj = new RelatedObj()
            {
                ObjectId = article.Id.ToString(),
                ObjectCode = article.SeoUri,
                ObjectName = article.Title,
                ObjectType = "news-article",
                ObjectKeyword = article.TitleWithoutVietnameseCharacter,
            };

            //make it pure here. In fact we already have values of relation.RelatedObject
            articleObjectRelation.RelatedObj2 = new RelatedObj()
            {
                ObjectId = relation.RelatedObj2?.ObjectId,
                ObjectContent = relation.RelatedObj2?.ObjectContent,
                ObjectCode = relation.RelatedObj2?.ObjectCode,
                ObjectName = relation.RelatedObj2?.ObjectName,
                ObjectType = relation.RelatedObj2?.ObjectType,
                ObjectKeyword = relation.RelatedObj2?.ObjectKeyword,
            };
            // RelatedObj2 is always a new object; when the source's RelatedObj2 is null, every
            // field of the copy is null.
            return articleObjectRelation;
        }
    }
}
