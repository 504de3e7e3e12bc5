/*
 * A plain data model for an article with no logic of its own, only auto-properties. It inherits
 * BaseEntity and implements the listed article, SEO, source, social, analysis and page-content
 * interfaces, so one object can be passed wherever any of those contracts is expected. The
 * Required, StringLength and MaxLength attributes change nothing when a property is set. They only
 * take effect when a DataAnnotations validator or model binding checks the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALREVAN.Framework.Commons;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Portal.Common;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business.Models.Article
{
    /// <summary>
    /// There is no constructor, so every string and list property starts as null, and the Guid
    /// properties start as Guid.Empty until a caller assigns them.
    /// </summary>
    public class ArticleBaseModel : BaseEntity, IArticleMainCategoryEntity, IArticleRelationEntity, ISourceEntity, ISeoEntity, ISocialEntity, IVisitAnalysisEntity, IArticleContentEntity, IArticleInfoAnalysisEntity ,IArticleExtraInfoEntity, IPageContentEntity
    {
        #region BaseEntity
        public Guid Id { get; set; }
        public int? StorylineType { get; set; }
        public string Title { get; set; }
        public string TitleWithoutVietnameseCharacter { get; set; }
        public string SubTitle { get; set; }
        public string Lead { get; set; }
        public string ImageUrl { get; set; }
        public string ImageTitle { get; set; }
        public string ImageTitleWithoutVietnameseCharacter { get; set; }
        public string ImageTitleDescription { get; set; }
        /// <summary>
        /// Under RequiredAttribute's default settings, validation rejects both null and an empty
        /// string here.
        /// </summary>
        [Required]
        public string ArticleContent { get; set; }

        public ArticleContentType ContentTypeObj { get; set; }
        virtual public List<PageModuleInfo> ModulesInfo { get; set; }
        /// <summary>
        /// These indicators are typed as int, so the model accepts any integer; nothing in this
        /// class limits them to particular values.
        /// </summary>
        public int IsLiveShow { get; set; }
        public int HasImage { get; set; }
        public int HasVideo { get; set; }
        public int HasTimer { get; set; }
        public int NumberOfLike { get; set; }
        public int NumberOfComment { get; set; }
        public int CommentAllowed { get; set; }
        public int ReviewAllowed { get; set; }
        public string Author { get; set; }
        public string Pseudonym { get; set; }
        /// <summary>
        /// Validation fails once the value is longer than 255 characters; a null value passes this
        /// check.
        /// </summary>
        [StringLength(255)]
        public string Source { get; set; }
        [StringLength(255)]
        public string SourceUrl { get; set; }
        /// <summary>
        /// Unlike NumberOfLike and NumberOfComment, these counters are nullable, so null can mean
        /// unset as opposed to a real zero.
        /// </summary>
        public int? NumberOfVisited { get; set; }
        public int? NumberOfDownload { get; set; }
        [StringLength(10)]
        public string Language { get; set; }

        public string Uri { get; set; }
        /// <summary>
        /// The publish members are virtual, so a derived type can override their get or set
        /// behaviour.
        /// </summary>
        public virtual bool? IsPublish { get; set; }
        public virtual DateTime? PublishOnDate { get; set; }
        public virtual DateTime? PublishStartDate { get; set; }
        public virtual DateTime? PublishEndDate { get; set; }
        /// <summary>
        /// Left unset, Status holds the enum's zero value.
        /// </summary>
        public StatusEnum Status { get; set; }
        public string MigrationId { get; set; }
        public int? HasAttachment { get; set; }
        public int? LockStatus { get; set; }
        public Guid? LastLockedByUserID { get; set; }
        public DateTime? LastLockedOnDate { get; set; }
        public int? LayoutRenderType { get; set; }
        public int? WordCount { get; set; }
        public int? ImageCount { get; set; }
        public int? VideoCount { get; set; }
        public int? AlbumCount { get; set; }
        public int? PlaylistCount { get; set; }
        public int? NumberOfMobileVisited { get; set; }
        public string Audio { get; set; }
        public int HasAudio { get; set; }
        public int ConstraintCount { get; set; }

        public bool IsDeleted { get; set; }
        public virtual List<MetaField> MetadataObj { get; set; }

        public virtual List<MetaField> MetadataContentObj { get; set; }
        public virtual List<LabelsObj> LabelsObjs { get; set; }
        public virtual List<RelatedObj> RelatedObjs { get; set; }

        public ACLObject ACLObject { get; set; }
        #endregion

        #region IArticleMainCategoryEntity
        public Guid? MainCategoryId { get; set;}
        /// <summary>
        /// MaxLength on a string caps its character count during validation; null still passes.
        /// </summary>
        [MaxLength(50)]
        public string MainCategoryAlias { get; set; }
        #endregion

        #region ISeoEntity
        [MaxLength(255)]
        public string SeoUri { get; set; }
        [MaxLength(150)]
        public string SeoTitle { get; set; }
        [MaxLength(400)]
        public string SeoDescription { get; set; }

        [MaxLength(400)]
        public string SeoKeywords { get; set; }
        #endregion
        public int? Order { get; set; }
        public string WorkflowState { get; set; }
        public string WorkflowStatus { get; set; }
        #region ObjectRelation
        /// <summary>
        /// Typed as IEnumerable, so this property offers no way to add or remove relations through
        /// it.
        /// </summary>
        public IEnumerable<ArticleObjectRelation> ObjectRelations { get; set; }

        public Guid? PageContentId { get; set; }
        /// <summary>
        /// The ? annotation only has meaning with nullable reference types enabled; the other
        /// string properties carry no such annotation.
        /// </summary>
        public string? PageContentCode { get; set; }
        public string? PageContentName { get; set; }
        public string? PageContentUri { get; set; }
        #endregion
    }
}
