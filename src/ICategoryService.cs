/*
 * Declares the category operations scoped by application id. They cover paged queries, lookup by
 * id list, id or code, single and batch saves, patches, and single and batch deletes. Every write
 * takes the acting user.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Business;

using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

public interface ICategoryService
{
    Task<Pagination<CategoryResponseModel>> GetAllAsync(Guid applicationId, CategoryQueryModel queryModel);
    Task<IEnumerable<CategoryResponseModel>> ListByIds(Guid applicationId, IEnumerable<Guid> categoryIds);
    Task<CategoryResponseModel?> FindAsync(Guid applicationId, Guid categoryId);
    Task<CategoryResponseModel?> FindByCodeAsync(Guid applicationId, string code);
    /// <summary>
    /// The single save, patch and delete return nullable models, while the batch forms return
    /// sequences.
    /// </summary>
    Task<CategoryResponseModel?> SaveAsync(Guid applicationId, CategoryUpdateRequestModel category, RequestUser actor);
    Task<IEnumerable<CategoryResponseModel>> SaveAsync(Guid applicationId, IEnumerable<CategoryUpdateRequestModel> categories, RequestUser actor);
    Task<CategoryResponseModel?> PatchUpdateAsync(Guid applicationId, CategoryPatchRequestModel patch, RequestUser actor);
    Task<CategoryResponseModel?> DeleteAsync(Guid applicationId, Guid categoryId, RequestUser actor);
    /// <summary>
    /// The ids arrive as an array, one model is returned per deleted category.
    /// </summary>
    Task<IEnumerable< CategoryResponseModel>> DeleteAsync(Guid applicationId, Guid[] deleteIds, RequestUser actor);
}
