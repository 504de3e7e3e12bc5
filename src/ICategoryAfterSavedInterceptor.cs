using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs after a category or news event is saved, with the saved model.
/// </summary>
public interface ICategoryAfterSavedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, CategoryBaseModel? oldCategory, CategoryBaseModel savedCategory, RequestUser actor);
}
