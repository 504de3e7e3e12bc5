/*
 * Defines the message key strings for a missing article and a missing article relation.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public static class NewsArticleMessages
{
    public const string ArticleNotFound = "ArticleNotFound";
    public const string ArticleRelationNotFound = "ArticleRelationNotFound";
}
