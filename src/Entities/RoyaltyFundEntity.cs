/*
 * Holds one article's royalty fund: a copy of the article's title, main category, storyline type,
 * authors and publish state, the fund totals, and one detail per author share. Status is the
 * stored number and StatusObj the enum view of the same value, so setting either changes both. The
 * model in NewsMngDbContext ignores StatusObj and stores the authors, details and metadata lists
 * as JSON text.
 */
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Entities
{
    /// <summary>
    /// The royalty fund of one article, with its details and totals.
    /// </summary>
    public class RoyaltyFundEntity : BaseApplicationEntity
    {
        public Guid Id { get; set; }
        public Guid ArticleId { get; set; }
        public string? ArticleTitle { get; set; }
        public Guid? ArticleMainCategoryId { get; set; }
        public string? ArticleMainCategoryName { get; set; }
        public Guid? ArticleStorylineTypeId { get; set; }
        public string? ArticleStorylineTypeName { get; set; }
        public List<Author>? ArticleAuthors { get; set; }
        public bool? ArticleIsPublish { get; set; }
        public DateTime? ArticlePublishOnDate { get; set; }
        public double? TotalRoyaltyCoefficient { get; set; }
        public double? TotalAmount { get; set; }

        /// <summary>
        /// The stored value of StatusObj.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// A plain cast both ways, so any stored number reads back, even one with no named member
        /// in StatusEnum.
        /// </summary>
        public StatusEnum StatusObj
        {
            get => (StatusEnum)Status;
            set => Status = (int)value;
        }

        /// <summary>
        /// The list is stored whole as one JSON value, not in a table of its own.
        /// </summary>
        public List<RoyaltyFundDetail>? RoyaltyFundDetails { get; set; }
        public string? MetaContentType { get; set; }
        public List<MetaField>? MetadataContentObjs { get; set; }
    }

    /// <summary>
    /// One author's share in a royalty fund.
    /// </summary>
    public class RoyaltyFundDetail : BaseApplicationEntity
    {
        public Guid Id { get; set; }
        public Author? Author { get; set; }
        /// <summary>
        /// One author's coefficient, with the amount the author gets in TotalAmount.
        /// </summary>
        public double RoyaltyCoefficient { get; set; }
        public double TotalAmount { get; set; }
        public Guid RoyaltyTypeId { get; set; }
        public string? RoyaltyTypeName { get; set; }
        public Guid StandardRoyaltyTypeId { get; set; }
        public string? StandardRoyaltyTypeName { get; set; }
        public Guid DepartmentGroupId { get; set; }
        public string? DepartmentGroupName { get; set; }
        /// <summary>
        /// Whether this one share has been paid.
        /// </summary>
        public bool IsPaid { get; set; }
        public string? Description { get; set; }
    }
}
