/*
 * Defines the message key string for a category that cannot be found.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public static class NewsCategoryMessages
{
    public const string CategoryNotFound = "CategoryNotFound";
}
