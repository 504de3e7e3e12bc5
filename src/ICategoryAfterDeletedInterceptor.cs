using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs after a category or news event is deleted, with the deleted model.
/// </summary>
public interface ICategoryAfterDeletedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, CategoryBaseModel deletedCategory, RequestUser actor);
}
