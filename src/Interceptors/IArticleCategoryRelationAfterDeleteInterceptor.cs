/*
 * Contract for hooks that receive the article-category relations that were deleted, along with the
 * acting user; Order is a settable integer.
 */
using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
namespace GALREVAN.NewsMng.Business.Interceptors
{
    public interface IArticleCategoryRelationAfterDeleteInterceptor
    {
        int Order { get; set; }
        Task Intercept(Guid applicationId, IEnumerable<ArticleObjectRelationResponseModel> deletedRelations, RequestUser actor);
    }
}
