// Stand-in for the widget module (GALREVAN.WidgetMng.Entities): the SEO interface and page module
// info that the news models carry.
namespace GALREVAN.WidgetMng.Entities
{
    public interface ISeoEntity
    {
        string SeoUri { get; set; }
        string SeoTitle { get; set; }
        string SeoDescription { get; set; }
        string SeoKeywords { get; set; }
    }

    public class PageModuleInfo
    {
    }
}
