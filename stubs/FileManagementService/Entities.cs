// Stand-in for the file-management module (GALREVAN.FileManagementService.Entities/Models): the
// generic node that stores articles, categories and news events, its work-content versions, and
// the node query.
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Models.Query;

namespace GALREVAN.FileManagementService.Entities
{
    public class NodeBase : BaseApplicationEntity, IImageEntity, ILabelObjectsEntity, IACLBaseEntity, IWorkflow,
        IPublishEntity, IDescriptionEntity
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
        public StatusEnum StatusObj { get; set; }
        public Guid? ParentId { get; set; }
        public List<MetaField> MetadataObj { get; set; }
        public List<MetaField> MetadataContentObj { get; set; }
        public int SortOrder { get; set; }
        public string CompletePath { get; set; }
        public string CompleteName { get; set; }
        public bool IsDeleted { get; set; }
        public string WorkflowState { get; set; }
        public string WorkflowStatus { get; set; }
        public string ImageUrl { get; set; }
        public List<LabelsObj> LabelsObjs { get; set; }
        public ACLObject ACLObject { get; set; }
        public bool? IsPublish { get; set; }
        public DateTime? PublishOnDate { get; set; }
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }
    }

    public class NodeEntity : NodeBase, ICompletePathEntity, ICompleteCodeEntity, ICompleteNameEntity, IParentChildEntity
    {
        public string CompleteCode { get; set; }
        public bool IsSearchable { get; set; }
        public Guid? OwnerId { get; set; }
        public int? c_left { get; set; }
        public int? c_right { get; set; }
        public int? c_level { get; set; }
        public string MetaContentType { get; set; }
        public FileMetadata FileMetadataObject { get; set; }
    }

    /// <summary>Where a file node's content can be fetched.</summary>
    public class FileMetadata
    {
        public string AbsoluteUri { get; set; }
    }

    /// <summary>One saved version of a node's content.</summary>
    public class WorkContentEntity : NodeBase
    {
        public Guid FkNodeId { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Models
{
    public class NodeFullResponseModel : IImageEntity, ILabelObjectsEntity, IACLBaseEntity, IWorkflow, IPublishEntity,
        ICompletePathEntity, ICompleteCodeEntity, ICompleteNameEntity, IDescriptionEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
        public StatusEnum StatusObj { get; set; }
        public Guid? ParentId { get; set; }
        public List<MetaField> MetadataObj { get; set; }
        public List<MetaField> MetadataContentObj { get; set; }
        public int SortOrder { get; set; }
        public string CompletePath { get; set; }
        public string CompleteName { get; set; }
        public string CompleteCode { get; set; }
        public bool IsDeleted { get; set; }
        public string WorkflowState { get; set; }
        public string WorkflowStatus { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }
        public string RelatedRoleCode { get; set; }
        public string ImageUrl { get; set; }
        public List<LabelsObj> LabelsObjs { get; set; }
        public ACLObject ACLObject { get; set; }
        public bool? IsPublish { get; set; }
        public DateTime? PublishOnDate { get; set; }
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }
        public int? c_left { get; set; }
        public int? c_right { get; set; }
        public int? c_level { get; set; }
        public string MetaContentType { get; set; }
    }

    /// <summary>Every filter left null or empty is not applied.</summary>
    public class NodeQueryModel : PaginationRequest
    {
        public Guid? ParentId { get; set; }
        public List<string> Types { get; set; }
        public IEnumerable<string> Codes { get; set; }
        public bool? IsPublish { get; set; }
        public bool IncludeFile { get; set; }
        public List<string> Labels { get; set; }
        public DateTime? PublishDateFrom { get; set; }
        public DateTime? PublishDateTo { get; set; }
        public List<MetadataFilterQuery> MetaDataQueries { get; set; }
        public string Name { get; set; }
        public bool? GetRecursive { get; set; }
        public bool CurrentParentIdOnly { get; set; }
        public bool UseSearchEngine { get; set; }
        public StatusEnum? Status { get; set; }
    }
}
