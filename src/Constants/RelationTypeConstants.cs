/*
 * Names the kinds of relation that link an article to another object; each value is "Article-"
 * followed by the target kind.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public static class RelationTypeConstants
{
    public const string ArticleCategoryRelationType = "Article-Category";
    public const string ArticleEventRelationType = "Article-Event";
    public const string ArticleMediaFileRelationType = "Article-MediaFile";
    public const string ArticleLinkRelationType = "Article-Link";
    /// <summary>
    /// Article-Article links an article to another article.
    /// </summary>
    public const string ArticleRelatedArticleRelationType = "Article-Article";
    public const string ArticleVideoLinkRelationType = "Article-VideoLink";
    public const string ArticleHightLightCategoryRelationType = "Article-Highlight-Category";
}
