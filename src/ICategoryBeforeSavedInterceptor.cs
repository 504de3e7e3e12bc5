using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Hook that runs before a category or news event is saved; changes made here are saved.
/// </summary>
public interface ICategoryBeforeSavedInterceptor
{
    /// <summary>
    /// Hooks run in ascending Order.
    /// </summary>
    int Order { get; set; }
    Task Intercept(Guid applicationId, CategoryBaseModel? oldCategory, CategoryBaseModel updatedCategory, RequestUser actor);
}
