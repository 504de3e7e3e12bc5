// Stand-in for the portal common library (GALREVAN.Portal.Common*): the article relation value
// object, the author, and the article interfaces that the news models implement.
using GALREVAN.Framework.Entities;
using GALREVAN.Portal.Common.Enums.Articles;

namespace GALREVAN.Portal.Common
{
    public class ArticleObjectRelation
    {
        public Guid ArticleId { get; set; }
        public Guid ObjectId { get; set; }
        public string ObjectCode { get; set; }
        public string RelationType { get; set; }
        public bool? IsMainCategory { get; set; }
        public int? Order { get; set; }
        public bool? IsPublish { get; set; }
        public DateTime? PublishOnDate { get; set; }
        public DateTime? PublishStartDate { get; set; }
        public DateTime? PublishEndDate { get; set; }
        public string Description { get; set; }
        public RelatedObj RelatedObj { get; set; }
        public RelatedObj RelatedObj2 { get; set; }
    }

    public class Author
    {
    }

    public interface IArticleRelationEntity
    {
        IEnumerable<ArticleObjectRelation> ObjectRelations { get; set; }
    }

    public interface IArticleContentEntity
    {
        ArticleContentType ContentTypeObj { get; set; }
    }

    public interface IArticleMainCategoryEntity
    {
    }

    public interface ISocialEntity
    {
        int NumberOfLike { get; set; }
        int NumberOfComment { get; set; }
        int CommentAllowed { get; set; }
        int ReviewAllowed { get; set; }
    }

    public interface IVisitAnalysisEntity
    {
        int? NumberOfVisited { get; set; }
        int? NumberOfMobileVisited { get; set; }
        int? NumberOfDownload { get; set; }
    }

    public interface ISourceEntity
    {
        IEnumerable<Author> Authors { get; set; }
        string Source { get; set; }
        string SourceUrl { get; set; }
    }

    public interface IArticleInfoAnalysisEntity
    {
        int? PageViews { get; set; }
        int? WordCount { get; set; }
        int? ImageCount { get; set; }
        int? VideoCount { get; set; }
        int? AlbumCount { get; set; }
        int? PlaylistCount { get; set; }
        int ConstraintCount { get; set; }
    }

    public interface IArticleExtraInfoEntity
    {
        int HasImage { get; set; }
        int HasVideo { get; set; }
        int HasTimer { get; set; }
        int? HasAttachment { get; set; }
        int HasAudio { get; set; }
    }

    public interface IPageContentEntity
    {
        Guid? PageContentId { get; set; }
        string PageContentCode { get; set; }
        string PageContentName { get; set; }
        string PageContentUri { get; set; }
    }
}

namespace GALREVAN.Portal.Common.Enums.Articles
{
    public enum ArticleContentType
    {
        Null
    }
}
