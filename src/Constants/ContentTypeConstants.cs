/*
 * Holds one shared string constant that names a content type.
 */
namespace GALREVAN.NewsMng.Business.Constants;

public static class ContentTypeConstants
{
    public const string NewsEvent = "News-Event";
}
