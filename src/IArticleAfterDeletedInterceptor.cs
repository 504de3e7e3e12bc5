using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs after an article is deleted, with the deleted article.
/// </summary>
public interface IArticleAfterDeletedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, ArticleBaseModel deletedArticle, RequestUser actor);
}
