/*
 * Contract for hooks that receive both the previous and the updated article-category relations,
 * along with the acting user; Order is a settable integer.
 */
using GALREVAN.Framework.Business;

using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

namespace GALREVAN.NewsMng.Business.Interceptors
{
    public interface IArticleCategoryRelationAfterSavedInterceptor
    {
        int Order { get; set; }
        Task Intercept(Guid applicationId, IEnumerable<ArticleObjectRelationResponseModel> oldRelations, IEnumerable<ArticleObjectRelationResponseModel> updatedRelations, RequestUser actor);
    }
}
