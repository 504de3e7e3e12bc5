using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALREVAN.Portal.Common.Enums.Articles;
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
    /// Không sử dụng cho Update action => Not include properties in the form/editor that we DON'T want to update!
    /// And, it's usually best to exclude properties that can only be set by the database.
    /// </summary>
    public class ArticlePatchRequestModel : IIdEntity, IOrderEntity, ILabelObjectsEntity, IRelationEntity, IImageEntity, ITitleEntity, IArticleMainCategoryEntity, IArticleRelationEntity, ISeoEntity, IVisitAnalysisEntity, IPublishEntity, IIsPublishEntity, IWorkflow, IACLBaseEntity, ISourceEntity, IPageContentEntity, IRelationObjectsEntity
    {
        /// <summary>
        /// Identifies the article to patch. It is a plain Guid, so a body that omits it binds as
        /// Guid.Empty rather than null.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Đây là ảnh/storyline bài viết
        /// </summary>
        public Guid? StorylineType { get; set; }

        // StorylineTypeName không được phép sửa, chỉ get lên
        public string StorylineTypeName { get; set; }


        /// <summary>
        /// Title has no length attribute. In this model only Source, SourceUrl (255), Language (10)
        /// and MainCategoryAlias (50) are length-checked by annotation validation.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Nothing in this model derives this from Title, so changing Title leaves this value
        /// exactly as the caller sent it.
        /// </summary>
        public string TitleWithoutVietnameseCharacter { get; set; }

        public string SubTitle { get; set; }

        /// <summary>
        /// Tiêu đề chú thích của ảnh bìa bài viết
        /// </summary>
        /// <value>The description of image.</value>
        public string Lead { get; set; }


        /// <summary>
        /// Đường dẫn ảnh bìa (ảnh đại diện) bài viết
        /// </summary>
        /// <value>The url of image.</value>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Tiêu đề chú thích của ảnh bìa bài viết
        /// </summary>
        /// <value>The title of image.</value>
        public string ImageTitle { get; set; }

        /// <summary>
        /// Paired with ImageTitle the same way as the Title pair, and nothing here keeps the two in
        /// step.
        /// </summary>
        public string ImageTitleWithoutVietnameseCharacter { get; set; }
        public string ImageTitleDescription { get; set; }

        /// <summary>
        /// Nội dung HTML của bài viết
        /// </summary>
        /// <value>The content.</value>
        public string ArticleContent { get; set; }

        /// <summary>
        /// Nullable, like most fields of this patch model, so an omitted value binds as null and
        /// can be told apart from one the caller actually set.
        /// </summary>
        public ArticleContentType? ContentTypeObj { get; set; }

        public int? IsLiveShow { get; set; }

        /// <summary>
        /// Xác định trong bài viết có chèn ảnh hay không
        /// Bằng 1 nếu có
        /// Bằng 0 nếu không
        /// </summary>
        public int? HasImage { get; set; }

        /// <summary>
        /// Xác định trong bài viết có chèn video hay không
        /// Bằng 1 nếu có
        /// Bằng 0 nếu không
        /// </summary>
        public int? HasVideo { get; set; }

        /// <summary>
        /// Xác định bài viết có cho sử dụng đồng hồ hay không
        /// Bằng 1 nếu có
        /// Bằng 0 nếu không
        /// </summary>
        public int? HasTimer { get; set; }

        /// <summary>
        /// número de usuarios que dieron like
        /// Số lượng like
        /// </summary>
        /// <value>The number of like.</value>
        public int? NumberOfLike { get; set; }

        /// <summary>
        /// Số lượng comment
        /// </summary>
        /// <value>The number of comment.</value>
        public int? NumberOfComment { get; set; }

        public int? CommentAllowed { get; set; }

        public int? ReviewAllowed { get; set; }

        public IEnumerable<Author> Authors { get; set; }

        /// <summary>
        /// Nguồn bài viết
        /// </summary>
        /// <value>The source.</value>

        [StringLength(255)]
        public string Source { get; set; }

        /// <summary>
        /// Đường dẫn đến trang web nguồn bài viết
        /// </summary>
        /// <value>The source URL.</value>

        [StringLength(255)]
        public string SourceUrl { get; set; } //stringlength = validation

        /// <summary>
        /// Số lượt truy cập lấy tự động từ Ads
        /// </summary>
        public int? NumberOfVisited { get; set; }

        /// <summary>
        /// Số lượt truy cập lấy tự động từ chuyển đổi trên mobile
        /// </summary>
        public int? NumberOfDownload { get; set; }

        /// <summary>
        /// Ngôn ngữ phiên bản bài viết
        /// vi
        /// en
        /// it
        /// </summary>

        [StringLength(10)]
        public string Language { get; set; } //stringlength = validation

        /// <summary>
        /// Separate from SeoUri here. In ArticleResponseModel, Uri reads and writes SeoUri, but on
        /// this model setting one leaves the other unchanged.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// Nullable, so leaving it out binds as null, which is distinct from an explicit false.
        /// </summary>
        public bool? IsPublish { get; set; }

        public DateTime? PublishOnDate { get; set; }

        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }

        /// <summary>
        /// Trạng thái bài viết
        /// </summary>
        public StatusEnum? Status { get; set; }
        public string MigrationId { get; set; }

        /// <summary>
        /// Xác định có chèn attachment hay không
        /// Bằng 1 nếu có
        /// Bằng 0 nếu không
        /// </summary>
        public int? HasAttachment { get; set; }

        /// <summary>
        /// Phương thức thực hiện trong hàm lock & lock lại nối tiếp bộ này
        /// </summary>
        public int? LockStatus { get; set; }

        /// <summary>
        /// UserId - Người lock bài viết
        /// </summary>
        public Guid? LastLockedByUserID { get; set; }

        /// <summary>
        /// DateTime lock bài viết gần nhất
        /// </summary>
        public DateTime? LastLockedOnDate { get; set; }

        /// <summary>
        /// Render type
        /// 1: layout
        /// 0: bodyview
        /// Null: theo cấu hình
        /// </summary>
        public int? LayoutRenderType { get; set; }

        /// <summary>
        /// Page view
        /// </summary>
        public int? PageViews { get; set; }

        /// <summary>
        /// Số lượng từ
        /// </summary>
        public int? WordCount { get; set; }

        /// <summary>
        /// Số lượng ảnh
        /// </summary>
        public int? ImageCount { get; set; }

        /// <summary>
        /// Số lượng video
        /// </summary>
        public int? VideoCount { get; set; }

        /// <summary>
        /// Số lượng album
        /// </summary>
        public int? AlbumCount { get; set; }

        /// <summary>
        /// Số lượng playlist
        /// </summary>
        public int? PlaylistCount { get; set; }

        /// <summary>
        /// Xem từ mobile
        /// </summary>
        public int? NumberOfMobileVisited { get; set; }

        /// <summary>
        /// Đường dẫn file âm thanh
        /// </summary>
        public string Audio { get; set; }

        /// <summary>
        /// Xác định có chèn âm thanh hay không
        /// Bằng 1 nếu có
        /// Bằng 0 nếu không
        /// </summary>
        public int? HasAudio { get; set; }

        /// <summary>
        /// Tổng số lượng embed constraint (giới hạn external) của bài viết
        /// Giải thích: Yêu cầu cho biết bài viết nào có sử dụng external trong tùy biến nội dung,
        /// đếm số lần đc sử dụng, phục vụ cho hiển thị toàn bộ external đc sử dụng trong bài viết.
        /// </summary>
        public int? ConstraintCount { get; set; }


        /// <summary>
        /// Nội dung mở rộng
        /// key:label
        /// value:nội dung
        /// </summary>
        public List<MetaField> MetadataContentObj { get; set; }

        /// <summary>
        /// Thông tin nhãn sự kiện
        /// </summary>
        public List<LabelsObj> LabelsObjs { get; set; }

        /// <summary>
        /// Thông tin liên kết: content, mediafile, article, url...
        /// </summary>
        public List<RelatedObj> RelatedObjs { get; set; }

        /// <summary>
        /// Thuộc tính kiểm soát quyền cho đối tượng bài viết
        /// </summary>
        public ACLObject ACLObject { get; set; }

        /// <summary>
        /// ChuyenMucChinhID
        /// </summary>
        public Guid? MainCategoryId { get; set; }
        /// <summary>
        /// Equivalent str-id
        /// </summary>
        [MaxLength(50)]
        public string MainCategoryAlias { get; set; }
        /// <summary>
        /// ChuyenMucChinhID name
        /// </summary>
        public string MainCategoryName { get; set; }

        /// <summary>
        /// Seo Uri
        /// </summary>
        public string SeoUri { get; set; }

        /// <summary>
        /// Gets or sets the title for search engine optimization, HTML pages meta data.
        /// </summary>
        public string SeoTitle { get; set; }

        /// <summary>
        /// Gets or sets the description for search engine optimization, HTML pages meta data.
        /// </summary>
        public string SeoDescription { get; set; }

        /// <summary>
        /// Gets or sets the keywords for search engine optimization, HTML pages meta data.
        /// </summary>
        public string SeoKeywords { get; set; }

        /// <summary>
        /// Thứ tự vị trí hiển thị
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Tên của workflow-state
        /// </summary>
        public string WorkflowState { get; set; }
        /// <summary>
        /// Code của workflow state
        /// </summary>
        public string WorkflowStateCode { get; set; }
        /// <summary>
        /// Mã workflow/vòng đời phê duyệt mà bài viết thuộc về
        /// </summary>
        public string WorkflowCode { get; set; }
        /// <summary>
        /// //Published/Completed/...
        /// </summary>
        public string WorkflowStatus { get; set; }
        /// <summary>
        /// Màu hiển thị của nhãn workflow state
        /// </summary>
        public string WorkflowStateColor { get; set; }

        /// <summary>
        /// Virtual so a derived model can give it a default by overriding, as the NewsEvent
        /// category models do with their Type.
        /// </summary>
        public virtual string Type { get; set; }

        ///<inheritdoc/>
        public string Ref { get; set; }

        /// <summary>
        /// Các relationList
        /// </summary>
        public IEnumerable<ArticleObjectRelation> ObjectRelations { get; set; }

        /// <summary>
        /// A plain bool, so a body that omits it binds as false. Each Related* list below has its
        /// own flag of the same kind.
        /// </summary>
        public bool IsModifyRelatedArticles { get; set; } //Flag => if true create/update/delete ObjectRelations

        /// <summary>
        /// List các bài viết được liên quan
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedArticles
        {
            // RelatedArticles has no field of its own: it reads through GetRelatedArticles and
            // writes through SetRelatedArticles.
            get => this.GetRelatedArticles();
            set => this.SetRelatedArticles(value);
        }

        /// <summary>
        /// Same kind of switch as IsModifyRelatedArticles, paired with RelatedLinks, and false when
        /// omitted.
        /// </summary>
        public bool IsModifyRelatedLink { get; set; }
        /// <summary>
        /// List các liên kết
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedLinks
        {
            // Like RelatedArticles, this is backed only by the Get/Set helpers.
            get => this.GetRelatedLinks();
            set => this.SetRelatedLinks(value);
        }

        /// <summary>
        /// Switch paired with RelatedMediaFiles. It is false when omitted.
        /// </summary>
        public bool IsModifyRelatedMediaFiles { get; set; }
        /// <summary>
        /// List các media file (eg: photo, video) được liên quan
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedMediaFiles
        {
            get => this.GetRelatedMediaFiles();
            set => this.SetRelatedMediaFiles(value);
        }

        /// <summary>
        /// Switch paired with RelatedVideoLinks. It is false when omitted.
        /// </summary>
        public bool IsModifyRelatedVideoLinks { get; set; }
        /// <summary>
        /// List các video liên kết vào
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedVideoLinks
        {
            get => this.GetVideoLinks();
            set => this.SetVideoLinks(value);
        }

        /// <summary>
        /// Switch paired with RelatedCategories. It is false when omitted.
        /// </summary>
        public bool IsModifyRelatedCategories { get; set; }
        /// <summary>
        /// List danh mục liên quan
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedCategories
        {
            get => this.GetRelatedCategories();
            set => this.SetRelatedCategories(value);
        }

        /// <summary>
        /// Switch paired with RelatedEvents. It is false when omitted.
        /// </summary>
        public bool IsModifyRelatedEvents { get; set; }
        /// <summary>
        /// List sự kiện liên quan
        /// </summary>
        public IEnumerable<ArticleObjectRelation> RelatedEvents
        {
            get => this.GetRelatedEvents();
            set => this.SetRelatedEvents(value);
        }

        /// <summary>
        /// These four PageContent fields implement IPageContentEntity. Nothing in this model keeps
        /// them consistent with one another.
        /// </summary>
        public Guid? PageContentId { get; set; }
        public string PageContentCode { get; set; }
        public string PageContentName { get; set; }
        public string PageContentUri { get; set; }

        public PriorityEnums? PriorityObj { get; set; }

        public bool? IsShowImageTopInPortalView { get; set; }


        /// <summary>
        /// Đây là yêu cầu khoá bài viết
        /// True: Thực hiện trường hợp khoá 
        /// False: Không thực hiện trường hợp khoá
        /// </summary>
        public bool? IsLocking { get; set; }

        /// <summary>
        /// Yêu cầu tạo quan hệ cho tin cha
        /// True: Set quan hệ cho tin cha
        /// False: Không tạo
        /// </summary>
        public bool? IsBuildRelationForParent { get; set; }


        /// <inheritdoc/>
        public bool? IsHotFixed { get; set; } = false;

        /// <summary>
        /// Yêu cầu tạo mới công việc thực hiện
        /// false: Không tạo
        /// true: Tạo mới
        /// </summary>
        public bool? IsCreateWorkContent { get; set; } = false;
    }


    /// <summary>
    /// Model Query for List news API
    /// </summary>
    public class ArticleQueryModel : ContentQueryModel
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public string Language { get; set; }


        /// <summary>
        /// Lọc danh sách theo nam ten ma dinh danh
        /// </summary>
        public IEnumerable<string> Codes { get; set; }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>
        /// The type of the content.
        /// </value>
        public ArticleContentType? ArticleContentType { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày bài viết từ
        /// </summary>
        public DateTime? DateFrom { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày bài viết tới
        /// </summary>
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Gets or sets the main category identifier filter search.
        /// </summary>
        /// <value>The category identifier.</value>
        /// <default>null</default>
        public Guid? MainCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the status filter search.
        /// </summary>
        /// <value>The status.</value>
        /// <default>null</default>
        public StatusEnum? StatusObj { get; set; }


        #region Filter by relation
        /// <summary>
        /// Parent object Id
        /// </summary>
        public Guid? ParentId { get; set; }


        /// <summary>
        /// Lọc danh sách bài viết theo chuyên mục chính -código.
        /// </summary>
        public IEnumerable<string> MainCategoryCodes { get; set; }

        /// <summary>
        /// Get Recursive
        /// </summary>
        public bool? GetRecursive { get; set; }

        /// <summary>
        /// Lọc bài viết theo quyền: bài của của tôi hay của đơn vị
        /// </summary>
        public bool IsOwner { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày tạo từ
        /// </summary>
        public DateTime? CreateDateFrom { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày tạo tới
        /// </summary>
        public DateTime? CreateDateTo { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo bai viet da xoa mem hay chua
        /// </summary>
        public bool? IsDeleted { get; set; }
        /// <summary>
        /// Declared here rather than in ContentQueryModel, and PublishedArticleQueryModel declares
        /// its own. Category queries therefore have no such filter.
        /// </summary>
        public IEnumerable<string> WorkflowStates { get; set; }


        #endregion

        #region Filter by acl
        /// <summary>
        /// Id of content author
        /// </summary>
        public Guid? AuthorId { get; set; }
        /// <summary>
        /// User Ids hiện hữu trong phạm vi truy cập vào các bài viết
        /// </summary>
        public List<string> Users { get; set; }
        /// <summary>
        /// Role list hiện hữu trong phạm vi truy cập vào các bài viết
        /// </summary>
        public List<string> Roles { get; set; }

        #endregion

        /// <summary>
        /// Lọc bài viết theo user publish
        /// </summary>
        public Guid? PublisherId { get; set; }

        /// <summary>
        /// Có lấy thông tin thời gian xuất bản hay không
        /// </summary>
        public bool? IsGetPublishStartDate { get; set; }

        /// <summary>
        /// Có sử dụng search engine không
        /// </summary>
        public bool? UseSearchEngine { get; set; }

        /// <inheritdoc/>
        public bool? GetLabelsObjs { get; set; } = false;

        /// <inheritdoc/>
        public bool? GetAclObject { get; set; } = false;

        /// <inheritdoc/>
        public bool? GetObjectRelations { get; set; } = false;
    }


    /// <summary>
    /// Tham số truy vấn đến API Get list and One news
    /// </summary>
    public class PublishedArticleQueryModel : ContentQueryModel
    {
        /// <summary>
        /// Gets or sets the status filter search.
        /// </summary>
        /// <value>The status.</value>
        public StatusEnum? StatusObj { get; set; }

        /// <summary>
        /// Gets or sets the category identifier filter search .
        /// </summary>
        /// <value>The category identifier.</value>
        /// <default>/Guid null</default>
        public Guid? MainCategoryId { get; set; }

        /// <inheritdoc/>
        public string RelationType { get; set; }

        /// <summary>
        /// Gets or sets the recursive.
        /// </summary>
        /// <value>
        /// <c>true</c> if [get subs]; otherwise, <c>false</c>.
        /// </value>
        public bool? GetRecursive { get; set; }

        /// <summary>
        /// Truy vấn theo mã
        /// </summary>
        public IEnumerable<string> Codes { get; set; }

        /// <summary>
        /// Se tìm kiếm thông qua search engine (fast, agg) hoac sql (slow)
        /// </summary>
        public bool UseSearchEngine { get; set; } = false;

        /// <summary>
        /// Loại tin bài viết
        /// </summary>
        public int ArticleContentType { get; set; }

        /// <summary>
        /// Search theo workflow states
        /// </summary>
        public IEnumerable<string> WorkflowStates { get; set; }
    }

    /// <summary>
    /// Body for an article's related-article list. It holds no Id; the response model adds one.
    /// </summary>
    public class ArticleRelatedArticlesRequestModel : IArticleRelationEntity, IIsHotFixed
    {
        /// <summary>
        /// Quan hệ từ DTO sẽ thuộc RelatedArticles
        /// Nên chỉ cần jon qua obj ObjecRelations => RelatedArticles
        /// </summary>
        public IEnumerable<ArticleObjectRelation> ObjectRelations
        {
            // ObjectRelations is a second name for RelatedArticles, and both read and write the
            // same value. When a body carries both keys, whichever the deserializer sets last
            // wins.
            get => RelatedArticles;
            set => RelatedArticles = value;
        }
        public IEnumerable<ArticleObjectRelation> RelatedArticles { get; set; }

        /// <inheritdoc/>
        public bool? IsHotFixed { get; set; } = false;
    }

    /// <summary>
    /// Returns the related-article list together with the article Id.
    /// </summary>
    public class ArticleRelatedArticlesResponseModel : ArticleRelatedArticlesRequestModel, IIdEntity
    {
        public Guid Id { get; set; } // id Article
    }

    /// <summary>
    /// Dung cho truong hop
    /// Update isPublish
    /// Get
    /// </summary>
    public class ArticleResponseModel : ArticleBaseModel
    {
        /// <summary>
        /// Default = SeoUri
        /// </summary>
        public string Uri
        {
            // An alias, not a fallback: writing Uri overwrites SeoUri, and reading Uri returns
            // SeoUri.
            get => SeoUri;
            set => SeoUri = value;
        }
    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho update, đừng dùng cho query
    /// </summary>
    public class ArticleSeoRequestModel : ISeoEntity
    {
        /// <summary>
        /// Only these four SEO fields bind. The request has no Id; ArticleSeoResponseModel adds
        /// one.
        /// </summary>
        public string SeoUri { get; set; }

        public string SeoTitle { get; set; }

        public string SeoDescription { get; set; }

        public string SeoKeywords { get; set; }
    }

    /// <summary>
    /// DTO obj chỉ phù hợp cho query, đừng dùng cho update
    /// </summary>
    public class ArticleSeoResponseModel : ArticleSeoRequestModel, IIdEntity
    {
        public Guid Id { get; set; } // id Article
    }

    /// <summary>
    /// Full update shape taken from ArticleBaseModel, as opposed to the patch model. It adds only
    /// the two request flags below.
    /// </summary>
    public class ArticleUpdateRequestModel : ArticleBaseModel
    {
        /// <summary>
        /// Nullable yet initialised to false, so it is null only when a body sends null explicitly.
        /// </summary>
        public bool? IsHotFixed { get; set; } = false;
        /// <summary>
        /// Yêu cầu có tạo mới công việc thực hiện hay không
        /// false: Không tạo
        /// true: Tạo mới
        /// </summary>
        public bool? IsCreateWorkContent { get; set; } = false;
    }

    /// <summary>
    /// Chỉ phục vụ truy vấn – không dùng cho tạo mới và cập nhật
    /// </summary>
    public class ArticleUriGenerateRequestModel : ITitleEntity
    {
        /// <summary>
        /// Title is the only input taken for generating a Uri.
        /// </summary>
        public string Title { get; set; }
    }

    /// <summary>
    /// Body for an article's video-link list. It holds no Id; the response model adds one.
    /// </summary>
    public class ArticleVideoLinksRequestModel : IArticleRelationEntity, IIsHotFixed
    {
        /// <summary>
        /// Quan hệ từ DTO sẽ thuộc RelatedArticles
        /// Nên chỉ cần jon qua obj ObjecRelations => RelatedVideoLinks
        /// </summary>
        [Obsolete]
        public IEnumerable<ArticleObjectRelation> ObjectRelations
        {
            // Obsolete only warns code compiled against this property, and JSON binding ignores
            // the attribute. This key therefore still fills RelatedVideoLinks and can overwrite a
            // RelatedVideoLinks value set in the same body.
            get => RelatedVideoLinks;
            set => RelatedVideoLinks = value;
        }
        public IEnumerable<ArticleObjectRelation> RelatedVideoLinks { get; set; }

        /// <inheritdoc/>
        public bool? IsHotFixed { get; set; } = false;
    }

    public class ArticleVideoLinksResponseModel : ArticleVideoLinksRequestModel, IIdEntity
    {
        public Guid Id { get; set; } // id Article
    }

    /// <summary>
    /// Model Query for Tracking News API
    /// </summary>
    public class NewsTrackingQueryModel : TrackingMng.Business.Models.ObjectTrackingQueryModel
    {
    }

    /// <summary>
    /// Model Query for Tracking News API
    /// </summary>
    public class NewsTrackingRequestModel : TrackingMng.Business.Models.GoogleTrackingRequestModel
    {
    }

    /// <summary>
    /// One workflow state and the number of items counted in it, for example a state with Count 3.
    /// </summary>
    public class WorkflowStatesCounts
    {
        public string WorkflowState { get; set; }
        public int Count { get; set; }
    }
    /// <summary>
    /// One entry per Type, each with its own list of state counts. Nothing initialises the list, so
    /// it is null unless set.
    /// </summary>
    public class ArticleTypeCountWorkflowStates
    {
        public string Type { get; set; }
        /// <summary>
        /// Null is possible here, so a caller that iterates it needs to handle null as well as an
        /// empty list.
        /// </summary>
        public List<WorkflowStatesCounts> WorkflowStatesCounts { get; set; }
    }
}
