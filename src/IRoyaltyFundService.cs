/*
 * Declares the royalty fund operations that callers use in place of the repository. They return
 * response models instead of entities and take a RequestUser, whose id is recorded as the actor.
 * Besides reading and saving whole funds, the service manages the detail lines nested inside a
 * fund. Each detail call loads the fund, changes its detail list and writes the whole list back,
 * so details have no separate store.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business;
using GALREVAN.NewsMng.Entities;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using System.Linq.Expressions;

namespace GALREVAN.NewsMng.Business
{
    public interface IRoyaltyFundService
    {
        Task<IEnumerable<RoyaltyFundResponseModel>> ListAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel);

        Task<Pagination<RoyaltyFundResponseModel>> GetAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel);

        Task<RoyaltyFundResponseModel> FindAsync(Guid applicationId, System.Guid id);
        Task<RoyaltyFundResponseModel> FindByArticleAsync(Guid applicationId, System.Guid articleId);
        Task<RoyaltyFundResponseModel> SaveAsync(Guid applicationId, RoyaltyFundUpdateRequestModel royaltyFund, RequestUser actor);
        Task<RoyaltyFundResponseModel> PatchUpdateAsync(Guid applicationId, RoyaltyFundPatchUpdateRequest patchRequestModel, RequestUser actor);

        /// <summary>
        /// Returns the fund's full detail list after the save, not just the line that was saved.
        /// </summary>
        Task<IEnumerable<RoyaltyFundDetail>> SaveDetailAsync(Guid applicationId, System.Guid royaltyFundId, RoyaltyFundDetailUpdateRequestModel royaltyFundDetail, RequestUser actor);
        Task<RoyaltyFundDetail> GetDetailAsync(Guid applicationId, System.Guid royaltyFundId, Guid royaltyFundDetailId);
        Task<IEnumerable<RoyaltyFundDetail>> DeleteDetailAsync(Guid applicationId, System.Guid royaltyFundId, Guid royaltyFundDetailId, RequestUser actor);
        
    }
}
