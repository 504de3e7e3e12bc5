using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;

namespace GALREVAN.NewsMng.Business.Models
{
    /// <summary>
    /// Fields that every content kind stored as a node shares: identity, type, tree place, publish
    /// state, SEO, linked page and tracking.
    /// </summary>
    public class ContentBaseModel : IImageEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Virtual so a content kind can give its own default type.
        /// </summary>
        public virtual string Type { get; set; }
        public StatusEnum StatusObj { get; set; }
        public int? Order { get; set; }
        public Guid? ParentId { get; set; }
        public string CompletePath { get; set; }
        public string CompleteName { get; set; }
        public string CompleteCode { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsSearchable { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }
        public string ImageUrl { get; set; }
        public List<LabelsObj> LabelsObjs { get; set; }
        public ACLObject ACLObject { get; set; }
        public object? ACL { get; set; }
        public bool? IsPublish { get; set; }
        public DateTime? PublishOnDate { get; set; }
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }
        public string SeoUri { get; set; }
        public string SeoTitle { get; set; }
        public string SeoDescription { get; set; }
        public string SeoKeywords { get; set; }
        public Guid? PageContentId { get; set; }
        public string PageContentCode { get; set; }
        public string PageContentName { get; set; }
        public string PageContentUri { get; set; }
    }

    /// <summary>
    /// The page layout a category is shown with.
    /// </summary>
    public class CategoryLayoutModel : CategoryLayoutResponseModel
    {
    }

    /// <summary>
    /// The SEO fields of a category.
    /// </summary>
    public class CategorySeoModel : CategorySeoResponseModel
    {
    }
}
