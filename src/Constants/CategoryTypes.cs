/*
 * Lists the codes that mark what kind of category a record is. The values mix PascalCase and
 * hyphenated lower case, so each must be matched exactly as written.
 */
namespace GALREVAN.NewsMng.Business.Constants;


public class CategoryTypes
{
	public const string DailyNewspaper = "DailyNewspaper";
	public const string WeeklyNewspaper = "WeeklyNewspaper";
	public const string YearlyNewspaper = "YearlyNewspaper";
	public const string NewspaperCategory = "newspaper-category";
	public const string NewspaperPublicationsCategory = "NewspaperPublicationsCategory";
	public const string CategoryType = "ArticleCategory";
	/// <summary>
	/// The NewsEvent models in this document use EventType as their default Type.
	/// </summary>
	public const string EventType = "NewsEvent";
}
