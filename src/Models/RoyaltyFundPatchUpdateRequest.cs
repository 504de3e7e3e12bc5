/*
 * Partial-update request read by RoyaltyFundRepository.PatchUpdateAsync. Id picks the row to
 * change, or becomes the Id of a new row when none matches. For every other member, null (or null
 * or whitespace for strings) means keep the stored value. There is no ArticleId member.
 */
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using System;
using System.Collections.Generic;

namespace GALREVAN.NewsMng.Business.Models
{
	public class RoyaltyFundPatchUpdateRequest
    {
        public Guid Id { get; set; }

        public string ArticleTitle { get; set; }
        public Guid? ArticleMainCategoryId { get; set; }
        public string ArticleMainCategoryName { get; set; }
        public Guid? ArticleStorylineTypeId { get; set; }
        public string ArticleStorylineTypeName { get; set; }
        public List<Author> ArticleAuthors { get; set; }
        public bool? ArticleIsPublish { get; set; }
        public DateTime? ArticlePublishOnDate { get; set; }

        public double? TotalRoyaltyCoefficient { get; set; }
        public double? TotalAmount { get; set; }
        /// <summary>
        /// Copied onto the entity's StatusObj only when it has a value.
        /// </summary>
        public StatusEnum? StatusObj { get; set; }


        ////luu tru cac thuoc tinh dung chung
        public List<RoyaltyFundDetail> RoyaltyFundDetails { get; set; }
        public List<MetaField> MetadataContentObjs { get; set; }
        public string MetaContentType { get; set; }
    }
}
