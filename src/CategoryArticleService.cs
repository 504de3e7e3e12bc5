/*
 * Serves published articles by wrapping the general article service. Each implemented read method
 * either sets IsPublish to true on the query it builds or checks the flag after a lookup. The
 * category lookup runs in two steps: it first asks the relation repository which articles are
 * linked to the category, then passes those ids and the caller's paging to the article service,
 * and finally maps the result to the base model. The only state is the two injected dependencies,
 * which are set once in the constructor.
 */
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business
{
    public class CategoryArticleService : ICategoryArticleService
    {
        private readonly IArticleService _articleService;
        private readonly IArticleCategoryRelationRepository _relationRepository;

        public CategoryArticleService(IArticleService articleService, IArticleCategoryRelationRepository relationRepository)
        {
            _articleService = articleService;
            _relationRepository = relationRepository;
        }

        /// <summary>
        /// Only PageSize and CurrentPage are taken from the caller, and IsPublish is fixed to true
        /// here, so this path cannot be used to list articles that are not published.
        /// </summary>
        public virtual async Task<Pagination<ArticleResponseModel>> GetPublishedArticlesAsync(Guid applicationId, PublishedArticleQueryModel queryModel)
        {
            ArticleQueryModel articleQueryModel = new ArticleQueryModel
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                IsPublish = true
            };
            return await _articleService.GetAllAsync(applicationId, articleQueryModel);
        }

        public virtual async Task<ArticleResponseModel> FindPublishedArticleAsync(Guid applicationId, Guid id)
        {
            var result = await _articleService.FindAsync(applicationId, id);

            // The article is returned only when IsPublish is exactly true. A missing article, a
            // null flag or a false flag all give null, so a caller cannot tell "not found" apart
            // from "not published".
            if(result != null && result.IsPublish != null)
            {
                if (result.IsPublish == true)
                    return result;
            }

            return null;
        }

        public virtual async Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, PublishedArticleQueryModel queryModel)
        {
            //get articles by category
            var relations = await _relationRepository.GetArticlesByCategoryAsync(applicationId, new Guid[] { categoryId }, new ArticleRelationQueryModel());

            // Only ids in the Content of the page the repository returns are used. Select is lazy,
            // so this projection runs when ListId is enumerated later.
            var articleIds = relations.Content.Select(x => x.ArticleId);

            // The category goes into the query twice: as the linked article ids in ListId and as
            // its Guid text (default hyphenated format) in CategoryCodes.
            ArticleQueryModel articleQueryModel = new ArticleQueryModel
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                CategoryCodes = new string[] { categoryId.ToString() },
                IsPublish = true,
                ListId = articleIds
            };

            var result = (await _articleService.GetAllAsync(applicationId, articleQueryModel));
            // Converts the page's items from ArticleResponseModel to ArticleBaseModel, matching
            // the return type declared by the interface.
            return result.AutoMap<ArticleResponseModel, ArticleBaseModel>();
        }

        public Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, int numberOfArticles)
        {
            throw new NotImplementedException();
        }

        public Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, ArticleRelationQueryModel queryModel)
        {
            throw new NotImplementedException();
        }

        public Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, string categoryAlias, ArticleRelationQueryModel queryModel)
        {
            throw new NotImplementedException();
        }
    }
}
