/*
 * Before an article is saved, makes sure the category named by MainCategoryId has an
 * Article-Category relation marked as main. It also makes sure no other Article-Category relation
 * is marked as main. An existing relation is reused; otherwise one is built from the article and
 * from the category found by the category service. Nothing changes when MainCategoryId is null or
 * empty, or when the category cannot be found.
 */
using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Interceptors
{
    public class ArticleMainCategoryBuilderBeforeSavedInterceptor : IArticleBeforeSavedInterceptor
    {
        private readonly ICategoryService _categoryService;
        /// <summary>
        /// Order holds this interceptor's position among the before-saved interceptors.
        /// </summary>
        public int Order { get; set; } = 3;

        public ArticleMainCategoryBuilderBeforeSavedInterceptor(ICategoryService categoryService)
        {
            _categoryService = categoryService;
        }

        public async Task Intercept(Guid applicationId, ArticleBaseModel oldArticle, ArticleBaseModel updatedArticle,
            RequestUser actor)
        {
            if (updatedArticle == null) return;

            await BuildMainCategoryRelation(oldArticle, updatedArticle);
        }

        private async Task BuildMainCategoryRelation(ArticleBaseModel oldArticle, ArticleBaseModel article)
        {
            // Working on a list copy lets a relation be added; the copy is written back to the
            // article at the end.
            var articleObjectRelations = new List<ArticleObjectRelation>();
            if (article.ObjectRelations != null)
            {
                articleObjectRelations = article.ObjectRelations.ToList();
            }
            if (!article.MainCategoryId.HasValue || article.MainCategoryId.Value == Guid.Empty)
            {
                return;
            }

            var mainCategoryRelation =
                articleObjectRelations.FirstOrDefault(x =>
                    x.ObjectId == article.MainCategoryId.Value && x.RelationType == "Article-Category");
            // The category is looked up even when a matching relation exists, because its Code
            // supplies MainCategoryAlias in both branches.
            var category = await _categoryService.FindAsync(article.ApplicationId, article.MainCategoryId.Value);
            if (category == null) return;

            if (mainCategoryRelation == null)
            {
                // An empty but non-null relation list on an article that already existed is kept
                // empty: no main relation is added and the other flags are not reset. On a new
                // article, or with null relations, the relation is created.
                if (article.ObjectRelations != null && !article.ObjectRelations.Any() && oldArticle != null)
                {
                    article.ObjectRelations = article.ObjectRelations.ToList();
                    return;
                }
                mainCategoryRelation = new ArticleObjectRelation()
                {
                    ObjectId = article.MainCategoryId.Value,
                    ObjectCode = category.Code,
                    RelationType = "Article-Category",
                    ArticleId = article.Id,
                    PublishOnDate = article.PublishOnDate,
                    IsPublish = true,
                    PublishStartDate = article.PublishStartDate,
                    PublishEndDate = article.PublishEndDate,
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
                        ObjectId = article.MainCategoryId.Value.ToString(),
                        ObjectCode = category.Code,
                        ObjectName = category.Name,
                        ObjectType = "news-category",
                        ObjectKeyword = category.Code
                    }
                };

                mainCategoryRelation.IsMainCategory = true;

                article.MainCategoryAlias = category.Code;

                articleObjectRelations.Add(mainCategoryRelation);
            }
            else
            {
                mainCategoryRelation.IsMainCategory = true;
                article.MainCategoryAlias = category.Code;
            }

            //reset IsMainCategory where [MainCategoryId] != a.ObjectId;
            var otherMainCategoryRelations = articleObjectRelations.Where(x =>
                x.ObjectId != article.MainCategoryId.Value &&
                x.RelationType == "Article-Category" &&
                x.IsMainCategory.HasValue &&
                x.IsMainCategory.Value)
                .ToList();

            foreach (var relation in otherMainCategoryRelations)
            {
                relation.IsMainCategory = false;
            }

            // ObjectRelations is replaced even when nothing was added, so the article always ends
            // up holding a list here.
            article.ObjectRelations = articleObjectRelations;
        }
    }
}
