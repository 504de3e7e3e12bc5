using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs after an article is saved, with the article as it was before (null when new) and as saved.
/// </summary>
public interface IArticleAfterSavedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, ArticleBaseModel? oldArticle, ArticleBaseModel savedArticle, RequestUser actor);
}
