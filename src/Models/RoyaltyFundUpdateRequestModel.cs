/*
 * Full-update request built by ArticleRoyaltyFundAfterSavedInterceptor and passed to the service's
 * SaveAsync. It has the same optional members as the patch request, plus ArticleId. ArticleId is
 * the field that the repository's SaveAsync uses to match an existing fund when the Id matches
 * none.
 */
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using System;
using System.Collections.Generic;

namespace GALREVAN.NewsMng.Business.Models
{
    public class RoyaltyFundUpdateRequestModel
    {
		public Guid Id { get; set; }
		public Guid ArticleId { get; set; }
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
        public StatusEnum? StatusObj { get; set; }


        ////luu tru cac thuoc tinh dung chung
        public List<RoyaltyFundDetail> RoyaltyFundDetails { get; set; }
        public List<MetaField> MetadataContentObjs { get; set; }
        public string MetaContentType { get; set; }
    }
}
