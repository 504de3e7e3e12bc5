using GALREVAN.Framework.Entities;

namespace GALREVAN.NewsMng.Entities
{
    /// <summary>
    /// A link from an article to an object (category, news event, article, link, media file...).
    /// RelatedObj is the article side and RelatedObj2 the object side; both are stored as JSON in
    /// RelatedObjJson and RelatedObj2Json.
    /// </summary>
    public class ArticleCategoryRelationEntity : BaseApplicationEntity
    {
        public int Id { get; set; }
        public Guid ArticleId { get; set; }
        public Guid ObjectId { get; set; }
        public string? ObjectCode { get; set; }
        public string? RelationType { get; set; }
        public bool? IsMainCategory { get; set; }
        public int? Order { get; set; }
        public string? Description { get; set; }
        public bool? IsPublish { get; set; }
        public DateTime? PublishOnDate { get; set; }
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }
        public RelatedObj? RelatedObj { get; set; }
        public RelatedObj? RelatedObj2 { get; set; }
        public string? RelatedObjJson { get; set; }
        public string? RelatedObj2Json { get; set; }
    }
}
