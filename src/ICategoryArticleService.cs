using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models;
using System;
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Read-side operations for published articles, scoped per application by applicationId.
    /// </summary>
    public interface ICategoryArticleService
    {
        /// <summary>
        /// Lấy tất cả các bài viết đã được đăng
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        Task<Pagination<ArticleResponseModel>> GetPublishedArticlesAsync(Guid applicationId, PublishedArticleQueryModel queryModel);
        /// <summary>
        /// Lấy bài viết đã được đăng
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<ArticleResponseModel> FindPublishedArticleAsync(Guid applicationId, Guid id);
        /// <summary>
        /// Lấy tất cả bài viết thuộc một chuyên mục cụ thể
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, PublishedArticleQueryModel queryModel);
        /// <summary>
        /// Lấy n bài viết mới nhất thuộc một chuyên mục
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="numberOfArticles"></param>
        /// <returns></returns>
        Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, int numberOfArticles);
        /// <summary>
        /// Lấy các bài viết thuộc các chuyên mục theo điều kiện query
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, ArticleRelationQueryModel queryModel);
        /// <summary>
        /// Lấy các bài viết thuộc các chuyên mục theo điều kiện query
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryAlias"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, string categoryAlias, ArticleRelationQueryModel queryModel);
    }
}
