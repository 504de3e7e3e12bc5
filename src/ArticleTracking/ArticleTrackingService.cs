/*
 * Pulls one day of page-view counts per page path from a Google Analytics Data API report, maps
 * each path to a tracked object through the URL service, and passes the resulting tracking
 * entities to the repository. SaveAsync drives the flow. GetDataTracking builds the client and the
 * report, walks its rows, and keeps only rows whose path resolved to an object. SaveAsync then
 * stores that list under the actor's user id. Both methods are virtual, so a subclass can replace
 * either step.
 */
using Google.Analytics.Data.V1Beta;
using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.TrackingMng.Business;
using GALREVAN.TrackingMng.Entities;
using GALREVAN.UrlMng.Business;

namespace GALREVAN.NewsMng.Business.ArticleTracking;

public class ArticleTrackingService:IArticleTrackingService
{
    private readonly IUrlMngService _urlMngService;
    private readonly IObjectTrackingRepository _objectTrackingRepository;

    public ArticleTrackingService(IUrlMngService urlMngService, IObjectTrackingRepository objectTrackingRepository)
    {
        _urlMngService = urlMngService;
        _objectTrackingRepository = objectTrackingRepository;
    }
    
    /// <summary>
    /// A failure of the report reaches the caller, and nothing is saved.
    /// </summary>
    public virtual async Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, ArticleTrackingRequestModel model,
        RequestUser actor)
    {
        // The report is fetched and filtered before any save, so the repository gets the whole
        // list in a single call.
        var trackingEntities = await GetDataTracking(applicationId, model);
        return await _objectTrackingRepository.SaveAsync(applicationId, trackingEntities, actor.UserId);
    }
    
    protected virtual async Task<IEnumerable<ObjectTrackingEntity>?> GetDataTracking(Guid applicationId,
        ArticleTrackingRequestModel model)
    {
        // Construye la ruta absoluta del archivo JSON de credenciales
        var credentialsPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory,
                    "..", "..", "..", "ga-credentials.json"));

        // Configura la autenticación de Google
        var clientBuilder = new BetaAnalyticsDataClientBuilder
        {
            CredentialsPath = credentialsPath
        };

        // Crea una instancia del cliente de Google Analytics
        var client = await clientBuilder.BuildAsync();

        // Realiza una solicitud a Google Analytics para obtener el número de visitas del artículo actual
        var request = new RunReportRequest
        {
            Property = "properties/YOUR_GA_PROPERTY_ID", // Reemplaza con el ID de vista de Google Analytics
            Dimensions = { new Dimension { Name = "pagePathPlusQueryString" } },
            Metrics = { new Metric { Name = "screenPageViews" } },
            DateRanges =
            {
                new DateRange
                {
                    // Start and end are the same formatted day, so the report covers exactly one
                    // day and the time part of DateTracking is ignored.
                    StartDate = model.DateTracking.ToString("yyyy-MM-dd"),
                    EndDate = model.DateTracking.ToString("yyyy-MM-dd")
                }
            }
        };
        var response = await client.RunReportAsync(request);
        // A null response gives null, and nothing is saved.
        if (response is null)
        {
            return null;
        }

        var res = new List<ObjectTrackingEntity>();
        // Each row holds one page path and its view count, matching the single dimension and
        // single metric requested above.
        foreach (var row in response.Rows)
        {
            // Every entity starts with the tracking date and application, and its object fields
            // stay unset unless the path resolves.
            var articleTracking = new ObjectTrackingEntity
            {
                CreatedOnDate = model.DateTracking,
                ApplicationId = applicationId
            };
            if (row.DimensionValues is not null && row.DimensionValues.Any())
            {
                var pagePath = row.DimensionValues.FirstOrDefault()?.Value;
                if (!string.IsNullOrEmpty(pagePath))
                {
                    var urlObject = await _urlMngService.FindByUriAsync(applicationId, pagePath);
                    if (urlObject is not null )
                    {
                        articleTracking.ObjectId = urlObject.RelatedObj.ObjectId;
                        articleTracking.ObjectCode = urlObject.RelatedObj.ObjectCode;
                        articleTracking.ObjectName = urlObject.RelatedObj.ObjectName;
                        articleTracking.ObjectType = urlObject.RelatedObj.ObjectType;
                    }
                }
            }
            if (row.MetricValues is not null && row.MetricValues.Any())
            {
                var value = row.MetricValues.FirstOrDefault()?.Value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Convert.ToInt32 throws on values beyond int range, and the error reaches the
                    // caller.
                    articleTracking.PageViews = Convert.ToInt32(value);
                }
            }

            // Rows whose path found no object, or that had no dimension value, keep an empty
            // ObjectId and are dropped. For example, rows for "/a" (matched) and "/b" (unmatched)
            // yield one entity.
            if (!string.IsNullOrEmpty(articleTracking.ObjectId))
            {
                // The id is built last, from the filled entity and the application id.
                articleTracking.Id = TrackingHelper.BuildObjectTrackingId(articleTracking,
                    applicationId);
                res.Add(articleTracking);
            }
        }

        // An empty list, not null, comes back when the report has no rows or none of them match.
        return res;
    }
}
