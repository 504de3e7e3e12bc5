/*
 * Filters for BuildQuery, added to the paging, sort, id and search members that come from
 * PaginationRequest.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Portal.Common;
using System;
using System.Reflection.Metadata;

namespace GALREVAN.NewsMng.Business.Models
{
    public class RoyaltyFundQueryModel : PaginationRequest
    {
        public bool? GetDetails { get; set; }
        /// <summary>
        /// Matched against the entity's int Status after a cast to int.
        /// </summary>
        public StatusEnum? StatusObj { get; set; }

        #region Sub Query

        #region tintuc

        public Guid? ArticleMainCategoryId { get; set; }

        #endregion

        #region publishdate

        /// <summary>
        /// Compared inclusively, with &gt;= here and &lt;= for PublishEndDate.
        /// </summary>
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }

        #endregion


        #endregion

    }
}
