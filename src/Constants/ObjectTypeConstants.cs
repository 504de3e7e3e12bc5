/*
 * Collects the string identifiers that tag stored objects by kind: news and newspaper articles and
 * categories, events, highlight categories, media files, page content and advertising contracts.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public static class ObjectTypeConstants
{
    public const string ArticleType = "news-article";
    public const string CategoryType = "news-category";
    public const string NewsEventType = "events";
    /// <summary>
    /// MediaFile and PageContent are written in Pascal case, unlike the lower-case hyphenated
    /// values around them.
    /// </summary>
    public const string MediaFileType = "MediaFile";
    public const string HightLight = "highlight-category";
    public const string PageContentType = "PageContent";
    public const string PaperArticleType = "newspaper-article";
    public const string PaperCategoryType = "newspaper-category";
    public const string AdvertiseContractType = "advertising-contract";
}
