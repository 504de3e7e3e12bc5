/*
 * Implements the royalty fund service on top of the repository, mapping entities to response
 * models with AutoMap and passing the actor's user id on writes. Detail lines live inside a fund.
 * Each detail operation loads the fund through FindAsync, edits its detail list in memory,
 * recomputes the coefficient and amount totals with UpdateRoyaltyFundTotal, and sends the list and
 * the totals back in one PatchUpdateAsync call. This keeps the totals written by a detail
 * operation consistent with the list written alongside them.
 */
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Portal.Common;
using System.Linq.Expressions;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.NewsMng.Business;

namespace GALREVAN.NewsMng.Business.Implementation
{
    public class RoyaltyFundService : IRoyaltyFundService
    {
        private readonly IRoyaltyFundRepository _royaltyFundRepository;

        public RoyaltyFundService(IRoyaltyFundRepository royaltyFundRepository)
        {
            _royaltyFundRepository = royaltyFundRepository;
        }

        /// <summary>
        /// The result is deferred, so mapping and the detail stripping run only when the caller
        /// enumerates it, and again on each enumeration. Details are kept only when GetDetails is
        /// true; null or false replaces them with an empty list.
        /// </summary>
        public virtual async Task<IEnumerable<RoyaltyFundResponseModel>> ListAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel)
        {
            var royaltyFunds = await _royaltyFundRepository.ListAllAsync(applicationId, queryModel);
            var isGetdetails = queryModel.GetDetails.HasValue && queryModel.GetDetails == true;
            var result = royaltyFunds.Select(x =>
            {
                var royalty=x.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
                if (!isGetdetails)
                {
                    royalty.RoyaltyFundDetails=new List<RoyaltyFundDetail>();
                }
                
                return royalty;
            });
            return result;
        }

        /// <summary>
        /// Paging counters are copied unchanged from the repository and only Content is mapped.
        /// Content uses the same deferred mapping and GetDetails rule as ListAllAsync.
        /// </summary>
        public virtual async Task<Pagination<RoyaltyFundResponseModel>> GetAllAsync(Guid applicationId, RoyaltyFundQueryModel queryModel)
        {
            var pagination = await _royaltyFundRepository.GetAllAsync(applicationId, queryModel);
            var result = new Pagination<RoyaltyFundResponseModel>
            {
                CurrentPage = pagination.CurrentPage,
                PageSize = pagination.PageSize,
                TotalPages = pagination.TotalPages,
                NumberOfRecords = pagination.NumberOfRecords,
                TotalRecords = pagination.TotalRecords
            };
            var isGetdetails = queryModel.GetDetails.HasValue && queryModel.GetDetails == true;
            result.Content = pagination.Content.Select(x =>
            {
                var royalty = x.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
                if (!isGetdetails)
                {
                    royalty.RoyaltyFundDetails = new List<RoyaltyFundDetail>();
                }
                return royalty;
            });
            return result;
        }

        public virtual async Task<RoyaltyFundResponseModel> FindAsync(Guid applicationId, Guid id)
        {
            var royaltyFund = await _royaltyFundRepository.FindAsync(applicationId, id);
            return royaltyFund.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
        }

        public virtual async Task<RoyaltyFundResponseModel> FindByArticleAsync(Guid applicationId, Guid articleId)
        {
            var royaltyFund = await _royaltyFundRepository.FindByArticleAsync(applicationId, articleId);
            return royaltyFund.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
        }

        public virtual async Task<RoyaltyFundResponseModel> SaveAsync(Guid applicationId, RoyaltyFundUpdateRequestModel royaltyFund, RequestUser actor)
        {
           
            var royaltyFundEntity=royaltyFund.AutoMap<RoyaltyFundUpdateRequestModel, RoyaltyFundEntity> ();
            var result=await _royaltyFundRepository.SaveAsync(applicationId, royaltyFundEntity, actor.UserId);
            return result.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
        }

        public virtual async Task<RoyaltyFundResponseModel> PatchUpdateAsync(Guid applicationId,RoyaltyFundPatchUpdateRequest patchRequestModel, RequestUser actor)
        {
            var result =  await _royaltyFundRepository.PatchUpdateAsync(applicationId, patchRequestModel, actor.UserId);
            return result.AutoMap<RoyaltyFundEntity, RoyaltyFundResponseModel>();
        }

        /// <summary>
        /// Throws when the fund is missing. It returns null both when the fund has no details and
        /// when no detail has the given id, so callers cannot tell those two cases apart.
        /// </summary>
        public virtual async Task<RoyaltyFundDetail> GetDetailAsync(System.Guid applicationId, System.Guid royaltyFundId, Guid royaltyFundDetailId)
        {
            var royalty= await FindAsync(applicationId, royaltyFundId);
            if (royalty == null) throw new ArgumentException(IRoyaltyFundRepository.Message_RoyaltyFundNotFound);
            if (royalty.RoyaltyFundDetails == null || !royalty.RoyaltyFundDetails.Any()) return null;
            return royalty.RoyaltyFundDetails.FirstOrDefault(x => x.Id == royaltyFundDetailId);
        }

        /// <summary>
        /// An empty Id creates a detail. Any other Id must match an existing detail created by the
        /// same user; otherwise an ArgumentException is thrown with the detail-not-found or
        /// not-permitted key.
        /// </summary>
        public virtual async Task<IEnumerable<RoyaltyFundDetail>> SaveDetailAsync(System.Guid applicationId,
            System.Guid royaltyFundId, RoyaltyFundDetailUpdateRequestModel royaltyFundDetail, RequestUser actor)
        {
            var royalty = await FindAsync(applicationId, royaltyFundId);
            if (royalty == null) throw new ArgumentException(IRoyaltyFundRepository.Message_RoyaltyFundNotFound);
            RoyaltyFundDetail royaltyDetail = null;
            // When the fund has no list, a new one is used that is not attached to the fund; this
            // local list is what gets totalled and patched below.
            var details = royalty.RoyaltyFundDetails ?? new System.Collections.Generic.List<RoyaltyFundDetail>();
            if (royaltyFundDetail.Id == System.Guid.Empty)
            {
                // The new id is written onto the request itself before the create branch maps it
                // into a detail.
                royaltyFundDetail.Id = System.Guid.NewGuid();
            }
            else
            {
                royaltyDetail = details.FirstOrDefault(x => x.Id == royaltyFundDetail.Id);
                if (royaltyDetail == null) throw new ArgumentException(IRoyaltyFundRepository.Message_RoyaltyFundDetailNotFound);
                if (royaltyDetail.CreatedByUserId != actor.UserId) throw new ArgumentException(IRoyaltyFundRepository.Message_NotPermitUpdateRoyaltyFundDetail);
            }

            // royaltyDetail is non-null only on the update path, and it is the object held in
            // details, so the assignments below change the list that gets patched.
            if (royaltyDetail != null)
            {
                //update
                royaltyDetail.Author = royaltyFundDetail.Author;
                royaltyDetail.RoyaltyCoefficient = royaltyFundDetail.RoyaltyCoefficient;
                royaltyDetail.TotalAmount = royaltyFundDetail.TotalAmount;
                royaltyDetail.RoyaltyTypeId = royaltyFundDetail.RoyaltyTypeId;
                royaltyDetail.RoyaltyTypeName = royaltyFundDetail.RoyaltyTypeName;

                royaltyDetail.StandardRoyaltyTypeId = royaltyFundDetail.StandardRoyaltyTypeId;
                royaltyDetail.StandardRoyaltyTypeName = royaltyFundDetail.StandardRoyaltyTypeName;

                royaltyDetail.DepartmentGroupId = royaltyFundDetail.DepartmentGroupId;
                royaltyDetail.DepartmentGroupName = royaltyFundDetail.DepartmentGroupName;
                royaltyDetail.IsPaid = royaltyFundDetail.IsPaid;
                royaltyDetail.Description = royaltyFundDetail.Description;
                // Only update tracking is changed here, so the creator recorded on the detail
                // stays the same for later permission checks.
                royaltyDetail.UpdateTracking(actor.UserId);
            }
            else
            {
                //create
                var newDetail = royaltyFundDetail.AutoMap<RoyaltyFundDetailUpdateRequestModel, RoyaltyFundDetail>();
                // Sets the application id so the new detail belongs to the same application as its
                // fund.
                newDetail.ApplicationId = applicationId; 
                newDetail.CreateTracking(actor.UserId);
                newDetail.UpdateTracking(actor.UserId);
                details.Add(newDetail);
            }

            // Totals must be recomputed after the add or edit and before the patch; otherwise the
            // patch would store the old sums next to the new list.
            this.UpdateRoyaltyFundTotal(royalty, details);

            var result = await PatchUpdateAsync(applicationId, new RoyaltyFundPatchUpdateRequest
            {
                Id = royalty.Id,
                RoyaltyFundDetails = details,
                TotalRoyaltyCoefficient = royalty.TotalRoyaltyCoefficient,
                TotalAmount = royalty.TotalAmount
            }, actor);
            // Returns the detail list as it comes back from the patched fund.
            return result.RoyaltyFundDetails;
        }

        /// <summary>
        /// Removes a detail only when its creator is the actor. An unknown detail id is not an
        /// error: nothing is removed, but the totals are still recomputed and the fund is patched.
        /// </summary>
        public virtual async Task<IEnumerable<RoyaltyFundDetail>> DeleteDetailAsync(System.Guid applicationId,
            System.Guid royaltyFundId, System.Guid royaltyFundDetailId, RequestUser actor)
        {
            var royalty = await FindAsync(applicationId, royaltyFundId);
            if (royalty == null) throw new ArgumentException(IRoyaltyFundRepository.Message_RoyaltyFundNotFound);
            // A missing list becomes an empty one so the lookup, the sums and the patch can run;
            // with no details, both totals become zero.
            royalty.RoyaltyFundDetails ??= new System.Collections.Generic.List<RoyaltyFundDetail>();
            
            var royaltyDetail = royalty.RoyaltyFundDetails.FirstOrDefault(x => x.Id == royaltyFundDetailId);
            if (royaltyDetail != null)
            {
                if (royaltyDetail.CreatedByUserId != actor.UserId) throw new ArgumentException(IRoyaltyFundRepository.Message_NotPermitUpdateRoyaltyFundDetail);
                royalty.RoyaltyFundDetails.Remove(royaltyDetail);
            }
            
            UpdateRoyaltyFundTotal(royalty, royalty.RoyaltyFundDetails);

            var result = await PatchUpdateAsync(applicationId, new RoyaltyFundPatchUpdateRequest
            {
                Id = royalty.Id,
                RoyaltyFundDetails = royalty.RoyaltyFundDetails,
                TotalRoyaltyCoefficient = royalty.TotalRoyaltyCoefficient,
                TotalAmount = royalty.TotalAmount
            }, actor);
            return result.RoyaltyFundDetails;
        }

        /// <summary>
        /// Sums over all details. For example, coefficients 1.5 and 2 with amounts 100 and 250 give
        /// totals of 3.5 and 350, and an empty list gives 0 for both. Only the in-memory model
        /// changes, so the caller must persist the values.
        /// </summary>
        protected virtual void UpdateRoyaltyFundTotal(RoyaltyFundResponseModel royalty, System.Collections.Generic.List<RoyaltyFundDetail> details)
        {
            royalty.TotalRoyaltyCoefficient = details.Sum(x => x.RoyaltyCoefficient);
            royalty.TotalAmount = details.Sum(x => x.TotalAmount);
        }
    }
}
