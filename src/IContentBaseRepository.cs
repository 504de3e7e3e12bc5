/*
 * Generic read and delete contract for content repositories, bound to ContentBaseModel results and
 * ContentQueryModel queries, with each call scoped by application id.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;

using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

public interface IContentBaseRepository<T, Q>
    where T : ContentBaseModel
    where Q : ContentQueryModel
{
    Task<Pagination<T>> GetAllAsync(Guid applicationId, Q queryModel);
    Task<IEnumerable<T>> ListAllAsync(Guid applicationId, Q queryModel);
    Task<int> GetCountAsync(Guid applicationId, Q queryModel);
    Task<IEnumerable<T>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids);
    Task<T?> FindAsync(Guid applicationId, Guid contentId);
    Task<T?> DeleteAsync(Guid applicationId, Guid contentId, RequestUser actor);
    /// <summary>
    /// The element type is T?, so the batch result may contain null entries.
    /// </summary>
    Task<IEnumerable<T?>> DeleteAsync(Guid applicationId, Guid[] deleteIds, RequestUser actor);
}
