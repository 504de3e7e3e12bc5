/*
 * Extends the generic content repository for categories with a lookup by code and a batch save
 * made on behalf of an actor.
 */
using GALREVAN.Framework.Business;

using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

public interface ICategoryRepository : IContentBaseRepository<CategoryBaseModel, CategoryQueryModel>
{
    Task<CategoryResponseModel?> FindByCodeAsync(Guid applicationId, string code);
    Task<IEnumerable<CategoryResponseModel>> SaveAsync(Guid applicationId, IEnumerable<CategoryUpdateRequestModel> categories, RequestUser actor);
}
