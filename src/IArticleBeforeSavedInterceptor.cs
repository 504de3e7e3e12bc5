using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs before an article is saved, with the stored article (null when new) and the one being saved; changes made here are saved.
/// </summary>
public interface IArticleBeforeSavedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, ArticleBaseModel? oldArticle, ArticleBaseModel updatedArticle, RequestUser actor);
}
