using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALREVAN.Portal.Common.Enums.Articles;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Models.Query;
using GALREVAN.Portal.Common;
using GALREVAN.ProjectManagement.Entities.Enums;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    /// <summary>
    /// DTO obj chỉ phù hợp cho update, đừng dùng cho query
    /// </summary>
    public class CategoryLayoutRequestModel : IPageContentEntity
    {
        /// <summary>
        /// Update body for a page layout: the four IPageContentEntity fields and no Id, which
        /// CategoryLayoutResponseModel adds.
        /// </summary>
        public Guid? PageContentId { get; set; }
        public string PageContentCode { get; set; }
        public string PageContentName { get; set; }
        public string PageContentUri { get; set; }
    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho query, đừng dùng cho update
    /// </summary>
    public class CategoryLayoutResponseModel : CategoryLayoutRequestModel, IIdEntity
    {
        public Guid Id { get; set; } // id Article
    }

    /// <summary>
    /// Không sử dụng cho Update action => Not include properties in the form/editor that we DON'T want to update!
    /// And, it's usually best to exclude properties that can only be set by the database.
    /// </summary>
    public class CategoryPatchRequestModel : IIdEntity, INameEntity, IDescriptionEntity, IOrderEntity
        , ILabelObjectsEntity, IImageEntity, ICodeEntity, IACLBaseEntity, IPublishEntity, IIsPublishEntity
        , ICategoryInfoEntity, ITitleEntity, ISeoEntity
        , ITypeEntity
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Virtual so NewsEventPatchRequestModel can default it to "NewsEvent". On this class it
        /// has no default and binds as null when omitted.
        /// </summary>
        public virtual string Type { get; set; }

        /// <inheritdoc/>
        public string Title { get; set; }

        public virtual Guid? ParentId { get; set; }

        /// <summary>
        /// Unlike CategoryBaseModel, Code, Name and DisplayName carry no Required or StringLength
        /// here. A patch may leave them out, or exceed those lengths, without failing annotation
        /// validation.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Tên gọi
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Tên hiển thị
        /// </summary>
        public virtual string DisplayName { get; set; }

        public virtual string Detail { get; set; }

        /// <summary>
        /// Thuộc tính kiểm soát quyền cho đối tượng category
        /// </summary>
        public virtual ACLObject ACLObject { get; set; }


        /// <summary>
        /// Mô tả
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// Ví trí stt
        /// </summary>
        public int? Order { get; set; }
        /// <inheritdoc/>
        public bool? IsActive { get; set; }

        /// <summary>
        /// Thông tin các nhãn sự kiện tùy chỉnh: string label, Guid? categoryId (from Table Category of type = label) , Ngày Valid from, Ngày to
        /// </summary>
        public List<LabelsObj> LabelsObjs { get; set; }

        /// <inheritdoc/>
        public string ImageUrl { get; set; }

        /// <inheritdoc/>
        public string MetaContentType { get; set; }

        /// <summary>
        /// /*Yêu cầu này yêu cầu nhập hiển thị chi tiết cho máy chủ tìm kiếm*//
        /// </summary>
        public List<MetaField> MetadataContentObjs { get; set; }

        /// <inheritdoc/>
        public virtual StatusEnum? StatusObj { get; set; }

        /// <inheritdoc/>
        public bool? IsPublish { get; set; }

        /// <inheritdoc/>
        public DateTime? PublishOnDate { get; set; }

        /// <inheritdoc/>
        public DateTime? PublishStartDate { get; set; }

        /// <inheritdoc/>
        public DateTime? PublishEndDate { get; set; }

        /// <inheritdoc/>
        public string SeoUri { get; set; }

        /// <inheritdoc/>
        public string SeoTitle { get; set; }

        /// <inheritdoc/>
        public string SeoDescription { get; set; }

        /// <inheritdoc/>
        public string SeoKeywords { get; set; }

        /// <inheritdoc/>
        public Guid? PageContentId { get; set; }

        /// <inheritdoc/>
        public string PageContentCode { get; set; }

        /// <inheritdoc/>
        public string PageContentName { get; set; }

        /// <inheritdoc/>
        public string PageContentUri { get; set; }
    }

    /// <summary>
    /// Adds nothing and does not override Type. Type therefore stays null unless the body sends it,
    /// unlike NewsEventPatchRequestModel.
    /// </summary>
    public class NewsCategoryPatchRequestModel : CategoryPatchRequestModel
    {
    }


    /// <summary>
    /// DTO obj chỉ phù hợp cho query, đừng dùng cho update
    /// </summary>
    public class CategoryResponseModel : CategoryBaseModel
    {
    }

    /// <summary>
    /// Same shape as CategoryBaseModel, so its Required and StringLength checks apply to every
    /// update body.
    /// </summary>
    public class CategoryUpdateRequestModel : CategoryBaseModel
    {

    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho update, đừng dùng cho query
    /// </summary>
    public class CategorySeoRequestModel : ISeoEntity
    {
        /// <summary>
        /// SEO Uri
        /// </summary>
        public string SeoUri { get; set; }

        /// <summary>
        /// Seo Title
        /// </summary>
        public string SeoTitle { get; set; }

        /// <summary>
        /// Seo Description
        /// </summary>
        public string SeoDescription { get; set; }

        /// <summary>
        /// Seo Keywords
        /// </summary>
        public string SeoKeywords { get; set; }
    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho query, đừng dùng cho update
    /// </summary>
    public class CategorySeoResponseModel : CategorySeoRequestModel, IIdEntity
    {
        public Guid Id { get; set; } // id Article
    }

    /// <summary>
    /// Chỉ phục vụ truy vấn – không dùng cho tạo mới và cập nhật
    /// </summary>
    public class CategoryUriGenerateRequestModel : ICodeEntity
    {
        /// <summary>
        /// Mã
        /// </summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// Yêu cầu gồm các trường chung mà mọi type category đều có 
    /// </summary>
    public class CategoryBaseModel : ContentBaseModel
        , IIdEntity, IBaseEntity, IApplicationEntity, INameEntity, IDescriptionEntity, IOrderEntity, IIsActiveEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent
        , ICodeEntity, ICompleteNameEntity, IACLBaseEntity, ICompletePathEntity, ICompleteCodeEntity, IParentChildEntity, IPublishEntity, IIsPublishEntity
        , ICategoryInfoEntity, ITitleEntity, ISeoEntity
        , IPageContentEntity
    {
        /* IBaseEntity object info */
        public int? c_left { get; set; }

        public int? c_right { get; set; }

        public int? c_level { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings by default. StringLength(255)
        /// fails a 256-character code. Both rules apply to every model deriving from
        /// CategoryBaseModel, NewsEventBaseModel included.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Code { get; set; }

        /// <summary>
        /// Same limits as Code. DisplayName below allows up to 400 characters.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// Dùng để hiển thị ra FE
        /// </summary>

        [Required]
        [StringLength(400)]
        public string DisplayName { get; set; }
        /// <summary>
        /// Sử dụng để lưu trữ metadata
        /// </summary>
        public string Detail { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        /// <inheritdoc/>
        public bool IsActive { get; set; }

        /// <inheritdoc/>
        public string MetadataContent { get; set; }

        /// <inheritdoc/>
        public string MetaContentType { get; set; }

        /// <inheritdoc/>
        public List<MetaField> MetadataContentObjs { get; set; }
    }


    #region NewsEvent
    /// <summary>
    /// DTO obj chỉ phù hợp cho update, đừng dùng cho query
    /// </summary>
    public class NewsEventLayoutRequestModel : CategoryLayoutRequestModel
    {
    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho query, đừng dùng cho update
    /// </summary>
    public class NewsEventLayoutResponseModel : CategoryLayoutResponseModel
    {
    }

    /// <summary>
    /// Re-lists interfaces already implemented through CategoryPatchRequestModel and adds no
    /// members apart from the Type default.
    /// </summary>
    public class NewsEventPatchRequestModel : CategoryPatchRequestModel, IIdEntity, INameEntity, IDescriptionEntity, IOrderEntity
        , ILabelObjectsEntity, IImageEntity, ICodeEntity, IACLBaseEntity, IPublishEntity, IIsPublishEntity
        , ICategoryInfoEntity, ITitleEntity, ISeoEntity
    {
        /// <summary>
        /// The default holds only when the body omits Type. A body that sends another value, or
        /// null, replaces it.
        /// </summary>
        public override string Type { get; set; } = "NewsEvent";
    }


    /// <summary>
    /// The full NewsEvent model. It inherits CategoryBaseModel's Required and length checks
    /// unchanged.
    /// </summary>
    public class NewsEventBaseModel : CategoryBaseModel, IIdEntity, IBaseEntity, IApplicationEntity, INameEntity, IDescriptionEntity, IOrderEntity, IIsActiveEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent
    , ICodeEntity, ICompleteNameEntity, IACLBaseEntity, ICompletePathEntity, ICompleteCodeEntity, IParentChildEntity, IPublishEntity, IIsPublishEntity
      , ICategoryInfoEntity, ITitleEntity, ISeoEntity
      , IPageContentEntity
    {
        /// <summary>
        /// Overrides the virtual Type inherited through CategoryBaseModel. As with the patch model,
        /// an explicit value in the body replaces the default.
        /// </summary>
        public override string Type { get; set; } = "NewsEvent";
    }

    /// <summary>
    /// Model News category use query request
    /// </summary>
    public class NewsEventQueryModel : CategoryQueryModel
    {
        /// <summary>
        /// Overrides ContentQueryModel.Type, so a query that omits Type carries "NewsEvent" rather
        /// than null.
        /// </summary>
        public override string Type { get; set; } = "NewsEvent";
    }
    #endregion


    /// <summary>
    /// Model Content Query API
    /// </summary>
    public class CategoryQueryModel : ContentQueryModel
    {
        /// <summary>
        /// Status search filter
        /// </summary>
        public StatusEnum? Status { get; set; }

        /// <inheritdoc/>
        public bool? UseSearchEngine { get; set; }
    }
}
