/*
 * Carries the day whose page views are fetched, and only its date part is used.
 */
namespace GALREVAN.NewsMng.Business.Models;
public class ArticleTrackingRequestModel
{
    public DateTime DateTracking { get; set; }
}
