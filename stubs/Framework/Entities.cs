// Stand-in for the platform framework (GALREVAN.Framework.Entities*): base entities, shared value
// objects, enums and the entity interfaces that the news models implement.
namespace GALREVAN.Framework.Entities
{
    public class BaseEntity
    {
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }
    }

    public class BaseApplicationEntity : BaseEntity
    {
        public Guid ApplicationId { get; set; }
    }

    public class RelatedObj
    {
        public string ObjectId { get; set; }
        public string ObjectCode { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string ObjectContent { get; set; }
        public string ObjectKeyword { get; set; }
    }

    /// <summary>A label put on a content; the node store filters on its text.</summary>
    public class LabelsObj
    {
        public string Label { get; set; }
    }

    public class ACLObject
    {
    }
}

namespace GALREVAN.Framework.Entities.Enums
{
    public enum StatusEnum
    {
        Draft = 0,
        WaitingForPublish = 1,
        Published = 2
    }
}

namespace GALREVAN.Framework.Entities.Interfaces
{
    using GALREVAN.Framework.Entities;

    public interface IIdEntity { }
    public interface IOrderEntity { }
    public interface IRelationEntity { }
    public interface ITitleEntity { }
    public interface IIsPublishEntity { }
    public interface ICodeEntity { }
    public interface INameEntity { }
    public interface IBaseEntity { }
    public interface IApplicationEntity { }
    public interface IIsActiveEntity { }
    public interface ITypeEntity { }
    public interface IMetadataContent { }
    public interface IRelationObjectsEntity { }

    public interface ILabelObjectsEntity
    {
        List<LabelsObj> LabelsObjs { get; set; }
    }

    public interface IImageEntity
    {
        string ImageUrl { get; set; }
    }

    public interface IPublishEntity
    {
        bool? IsPublish { get; set; }
        DateTime? PublishOnDate { get; set; }
        DateTime? PublishStartDate { get; set; }
        DateTime? PublishEndDate { get; set; }
    }

    public interface IWorkflow
    {
        string WorkflowState { get; set; }
        string WorkflowStatus { get; set; }
    }

    public interface IACLBaseEntity
    {
        ACLObject ACLObject { get; set; }
    }

    public interface IDescriptionEntity
    {
        string Description { get; set; }
    }

    public interface ICompleteNameEntity
    {
        string Name { get; set; }
        string CompleteName { get; set; }
    }

    public interface ICompletePathEntity
    {
        Guid Id { get; set; }
        string CompletePath { get; set; }
    }

    public interface ICompleteCodeEntity
    {
        string Code { get; set; }
        string CompleteCode { get; set; }
    }

    public interface IParentChildEntity
    {
        Guid? ParentId { get; set; }
        int? c_left { get; set; }
        int? c_right { get; set; }
        int? c_level { get; set; }
    }

    public interface ICategoryInfoEntity
    {
        string Title { get; set; }
        string DisplayName { get; set; }
        string Detail { get; set; }
    }
}

namespace GALREVAN.Framework.Entities.Metadata
{
    using GALREVAN.Framework.Entities.Metadata.Enums;

    public class MetaField
    {
        public string FieldName { get; set; }
        public string FieldValues { get; set; }
    }

    public class MetadataEntity
    {
        public string MetaFieldName { get; set; }
        public double? DoubleValue { get; set; }
        public string FieldValueTexts { get; set; }
        public MetafieldTypeEnum FieldType { get; set; }
    }
}

namespace GALREVAN.Framework.Entities.Metadata.Enums
{
    public enum MetafieldTypeEnum
    {
        Double
    }
}

namespace GALREVAN.Framework.Entities.Metadata.Extensions
{
    public static class MetaFieldExtensions
    {
        /// <summary>The value of the named field, or null when the list has no such field.</summary>
        public static string GetMetaFieldValue(this List<MetaField> fields, string fieldName)
        {
            return fields?.FirstOrDefault(x => x.FieldName == fieldName)?.FieldValues;
        }

        /// <summary>Updates the named field, or adds it when the list has none.</summary>
        public static void SetMetaFieldValue(this List<MetaField> fields, string fieldName, string value)
        {
            var field = fields.FirstOrDefault(x => x.FieldName == fieldName);
            if (field == null)
            {
                fields.Add(new MetaField { FieldName = fieldName, FieldValues = value });
            }
            else
            {
                field.FieldValues = value;
            }
        }
    }
}
