/*
 * Request and response shapes for an article's main content. They extend the fields of
 * ArticleContentModel with counts, storyline type, authors, workflow codes, priority, access
 * control and lock details. The response subclass adds Id and redeclares the count properties as
 * nullable ints.
 */
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;
using GALREVAN.Portal.Common.Enums.Articles;
using GALREVAN.ProjectManagement.Entities.Enums;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Nội dung chính của bài viết </summary>
public class ArticleContentRequestModel : ILabelObjectsEntity, IImageEntity, ITitleEntity, ISourceEntity, IWorkflow, IArticleContentEntity, GALREVAN.WidgetMng.Entities.ISeoEntity, IArticleMainCategoryEntity, IIsHotFixed
{
    /// <summary>
    /// Defaults to false rather than null when the caller leaves it out.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }

    public string Title { get; set; }
    /// <summary>
    /// Non-nullable counts that default to 0, while ArticleContentResponseModel hides them with
    /// int? properties of the same names.
    /// </summary>
    public int WordCount { get; set; }
    public int ImageCount { get; set; }
    public int VideoCount { get; set; }
    public int AlbumCount { get; set; }
    public string SubTitle { get; set; }
    public string Lead { get; set; }
    public string Ref { get; set; }
    public System.Guid? StorylineType { get; set; }
    public string StorylineTypeName { get; set; }
    public string ArticleContent { get; set; }
    public string ImageUrl { get; set; }
    public string ImageTitle { get; set; }
    /// <summary>
    /// Alias for SeoUri with no field of its own, so both names always return the same value.
    /// </summary>
    public string Uri { get => SeoUri; set => SeoUri = value; }
    public ArticleContentType ContentTypeObj { get; set; }
    public IEnumerable<Author> Authors { get; set; }
    public string Source { get; set; }
    public string SourceUrl { get; set; }
    public StatusEnum? Status { get; set; }
    public System.DateTime? PublishOnDate { get; set; }
    public System.DateTime? PublishStartDate { get; set; }
    public System.DateTime? PublishEndDate { get; set; }
    public string WorkflowCode { get; set; }
    public string WorkflowState { get; set; }
    public string WorkflowStatus { get; set; }
    public string WorkflowStateCode { get; set; }
    public string WorkflowStateColor { get; set; }
    public List<LabelsObj> LabelsObjs { get; set; }
    public PriorityEnums? PriorityObj { get; set; }
    /// <summary>
    /// Starts as false rather than null unless the caller sets it.
    /// </summary>
    public bool? isCreateWorkContent { get; set; } = false;
    public string SeoUri { get; set; }
    public string SeoTitle { get; set; }
    public string SeoDescription { get; set; }
    public string SeoKeywords { get; set; }
    public Guid? MainCategoryId { get; set; }
    public string MainCategoryAlias { get; set; }
    public string MainCategoryName { get; set; }
    public string CompletePath { get; set; }
    public string CompleteName { get; set; }
    public bool? IsPublish { get; set; }
    public bool? IsShowImageTopInPortalView { get; set; }
    /// <summary> Cờ kiểm tra coi có build lại relation của con cái không? </summary>
    public bool? IsBuildRelationForParent { get; set; }
    /// <summary>
    /// Access-control data for the article, which is null unless the caller supplies it.
    /// </summary>
    public ACLObject ACLObject { get; set; }
    public bool? IsLocking { get; set; }
    public Guid? LastLockedByUserID { get; set; }
    public DateTime? LastLockedOnDate { get; set; }
}

public class ArticleContentResponseModel : ArticleContentRequestModel, IIdEntity
{
    public Guid Id { get; set; }
    public int? PageViews { get; set; }
    /// <summary>
    /// These redeclare the base counts without override, so they are separate properties: code
    /// typed as ArticleContentRequestModel sees the int versions, and code typed as this class sees
    /// the int? versions. For example, setting WordCount to 5 through this type leaves the base
    /// WordCount at 0.
    /// </summary>
    public int? WordCount { get; set; }
    public int? ImageCount { get; set; }
    public int? VideoCount { get; set; }
    public int? AlbumCount { get; set; }
    public int? PlaylistCount { get; set; }
}
