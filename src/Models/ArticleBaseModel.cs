/*
 * Describes an article as the news module passes it around: titles and lead, body content, SEO and
 * category data, workflow state, edit locking, authors and sources, analytics counters and related
 * objects. It extends ContentBaseModel and adds no logic beyond holding properties. The one
 * exception is Status, which reads and writes the inherited StatusObj. The other article models in
 * this namespace overlap with subsets of these fields.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common.Enums.Articles;
using GALREVAN.WidgetMng.Entities;
using GALREVAN.NewsMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleBaseModel : ContentBaseModel, IIdEntity,
        GALREVAN.Portal.Common.IArticleContentEntity, GALREVAN.WidgetMng.Entities.ISeoEntity,
        GALREVAN.Portal.Common.IArticleRelationEntity, GALREVAN.Portal.Common.IArticleMainCategoryEntity,
        IBaseEntity, IApplicationEntity, IOrderEntity, ILabelObjectsEntity, IRelationEntity,
        GALREVAN.Portal.Common.ISocialEntity, GALREVAN.Portal.Common.IVisitAnalysisEntity,
        IPublishEntity, IIsPublishEntity, IWorkflow, IACLBaseEntity,
        GALREVAN.Portal.Common.ISourceEntity, GALREVAN.Portal.Common.IArticleInfoAnalysisEntity,
        GALREVAN.Portal.Common.IArticleExtraInfoEntity, GALREVAN.Portal.Common.IPageContentEntity
    {
        #region Base
        /// <summary>
        /// Storyline type is a nullable Guid here and in the content and configuration request
        /// models, but ArticleConfigurationModel holds it as int?, so copying between them needs a
        /// conversion.
        /// </summary>
        public System.Guid? StorylineType { get; set; }
        public string StorylineTypeName { get; set; }
        #endregion

        /// <summary>
        /// Stored as supplied, since nothing in this class derives these diacritic-free variants
        /// from the title or image title, so the caller must keep them in step.
        /// </summary>
        public string TitleWithoutVietnameseCharacter { get; set; }
        public string SubTitle { get; set; }
        public string Lead { get; set; }
        public string ImageTitle { get; set; }
        public string ImageTitleWithoutVietnameseCharacter { get; set; }
        public string ImageTitleDescription { get; set; }
        public string ArticleContent { get; set; }
        public ArticleContentType ContentTypeObj { get; set; }
        public virtual List<PageModuleInfo> ModulesInfo { get; set; }
        /// <summary>
        /// These flags are plain ints with no range check here, so any integer is accepted, and
        /// their meaning is left to the code that reads them.
        /// </summary>
        public int IsLiveShow { get; set; }
        public int HasImage { get; set; }
        public int HasVideo { get; set; }
        public int HasTimer { get; set; }
        public int NumberOfLike { get; set; }
        public int NumberOfComment { get; set; }
        public int CommentAllowed { get; set; }
        public int ReviewAllowed { get; set; }
        public IEnumerable<GALREVAN.Portal.Common.Author> Authors { get; set; }

        /// <summary>
        /// StringLength and MaxLength limits are only checked when the model goes through
        /// data-annotation validation, and assigning a longer string directly neither fails nor
        /// truncates.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(255)]
        public string Source { get; set; }
        public string RelatedRoleCode { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(255)]
        public string SourceUrl { get; set; }
        /// <summary>
        /// Unlike NumberOfLike and NumberOfComment, these counters are nullable, so an unset value
        /// (null) stays distinct from a real zero.
        /// </summary>
        public int? NumberOfVisited { get; set; }
        public int? NumberOfDownload { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string Language { get; set; }
        public string MigrationId { get; set; }
        public int? HasAttachment { get; set; }
        /// <summary>
        /// Edit-lock details are the lock status plus who last locked the article and when, and
        /// nothing here sets, clears or checks them.
        /// </summary>
        public int? LockStatus { get; set; }
        public Guid? LastLockedByUserID { get; set; }
        public DateTime? LastLockedOnDate { get; set; }

        public int? LayoutRenderType { get; set; }
        public int? PageViews { get; set; }
        public int? WordCount { get; set; }
        public int? ImageCount { get; set; }
        public int? VideoCount { get; set; }
        public int? AlbumCount { get; set; }
        public int? PlaylistCount { get; set; }
        public int? NumberOfMobileVisited { get; set; }
        public string Audio { get; set; }
        public int HasAudio { get; set; }
        public int ConstraintCount { get; set; }
        /// <summary>
        /// Both metadata lists and RelatedObjs are virtual and start out null, so readers should
        /// check for null before iterating.
        /// </summary>
        public virtual List<GALREVAN.Framework.Entities.Metadata.MetaField> MetadataObj { get; set; }
        public virtual List<GALREVAN.Framework.Entities.Metadata.MetaField> MetadataContentObj { get; set; }
        public virtual List<GALREVAN.Framework.Entities.RelatedObj> RelatedObjs { get; set; }

        public Guid? MainCategoryId { get; set; }

        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string MainCategoryAlias { get; set; }
        public string MainCategoryName { get; set; }
        public string WorkflowState { get; set; }
        public string WorkflowStatus { get; set; }
        public string WorkflowCode { get; set; }
        public string WorkflowStateCode { get; set; }
        public string WorkflowStateColor { get; set; }
        public IEnumerable<GALREVAN.Portal.Common.ArticleObjectRelation> ObjectRelations { get; set; }
        /// <summary>
        /// Hides the inherited Status and forwards to base.StatusObj, so both names share one
        /// stored value; for example, setting Status and then reading StatusObj returns the value
        /// just set.
        /// </summary>
        public new GALREVAN.Framework.Entities.Enums.StatusEnum Status
        {
            get => base.StatusObj;
            set => base.StatusObj = value;
        }
        public GALREVAN.ProjectManagement.Entities.Enums.PriorityEnums? PriorityObj { get; set; }

        #region Developer define new
        public bool? IsShowImageTopInPortalView { get; set; }
        public bool? IsBuildRelationForParent { get; set; }
        #endregion

        public bool? IsLocking { get; set; }

        #region Developer define new
        public string Ref { get; set; }
        public string LastModifiedName { get; set; }
        public string PublisherId { get; set; }
        public string PublisherName { get; set; }
        public string CreatedByUserName { get; set; }
        #endregion
    }
}
