/*
 * Declares data access for royalty funds, with every call scoped by an application id. Reads
 * return a full list, a page, or one fund found by its id or by article. Writes take the acting
 * user's id. The three message constants are keys that the service throws in an ArgumentException
 * when a fund or a detail is missing, or when a user changes a detail created by someone else.
 */
using System.Linq.Expressions;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Entities;

namespace GALREVAN.NewsMng.Business
{
    public interface IRoyaltyFundRepository
    {
        public const string Message_RoyaltyFundNotFound = "RoyaltyFundNotFound";
        public const string Message_RoyaltyFundDetailNotFound = "RoyaltyFundDetailNotFound";
        public const string Message_NotPermitUpdateRoyaltyFundDetail = "NotPermitUpdateRoyaltyFundDetail";
        Task<IEnumerable<RoyaltyFundEntity>> ListAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel);

        Task<Pagination<RoyaltyFundEntity>> GetAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel);

        Task<RoyaltyFundEntity> FindAsync(Guid applicationId, System.Guid id);
        Task<RoyaltyFundEntity> FindByArticleAsync(Guid applicationId, System.Guid articleId);
        Task<RoyaltyFundEntity> SaveAsync(Guid applicationId, RoyaltyFundEntity royaltyFund, Guid actorId);
        Task<IEnumerable<RoyaltyFundEntity>> SaveAsync(Guid applicationId, IEnumerable<RoyaltyFundEntity> royaltyFunds, Guid actorId);
        /// <summary>
        /// The service uses this patch to write back a fund's whole detail list together with its
        /// recomputed totals.
        /// </summary>
        Task<RoyaltyFundEntity> PatchUpdateAsync(Guid applicationId, RoyaltyFundPatchUpdateRequest patchRequestModel, Guid actorId);
        Task<IEnumerable<RoyaltyFundEntity>> PatchUpdateAsync(Guid applicationId, IEnumerable<RoyaltyFundPatchUpdateRequest> patchRequestModels, Guid actorId);
        Task<RoyaltyFundEntity> DeleteAsync(Guid applicationId, System.Guid id, Guid actorId);
        
    }
}
