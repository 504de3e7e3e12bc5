/*
 * Feeds Google page-view data into per-object tracking records and reads those records back. The
 * two read methods map a NewsTrackingQueryModel onto an ObjectTrackingQueryModel and pass it to
 * the object tracking service. SaveAsync first stores the Google data. It then resolves each
 * returned URL through the URL service to the object that URL points at. It builds one tracking
 * entity per resolved URL, carrying that URL's page views, and saves the whole batch through the
 * object tracking service.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.TrackingMng.Business;
using GALREVAN.TrackingMng.Business.Models;
using GALREVAN.TrackingMng.Entities;
using GALREVAN.UrlMng.Business;

namespace GALREVAN.NewsMng.Business.ArticleTracking
{
    public class NewsTrackingService : NewsTracking.INewsTrackingService
    {
        private readonly IUrlMngService _urlMngService;
        private readonly IObjectTrackingService _objectTrackingService;
        private readonly IGoogleTrackingService _googleTrackingService;

        public NewsTrackingService(IUrlMngService urlMngService, IObjectTrackingService objectTrackingService, IGoogleTrackingService googleTrackingService)
        {
            _urlMngService = urlMngService;
            _objectTrackingService = objectTrackingService;
            _googleTrackingService = googleTrackingService;
        }

        public virtual async Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, NewsTrackingQueryModel queryModel)
        {
            var query = queryModel.AutoMap<NewsTrackingQueryModel, ObjectTrackingQueryModel>();
            return await _objectTrackingService.ListAllAsync(applicationId, query);
        }

        public virtual async Task<Pagination<ObjectTrackingEntity>> GetAllAsync(Guid applicationId, NewsTrackingQueryModel queryModel)
        {
            var query = queryModel.AutoMap<NewsTrackingQueryModel, ObjectTrackingQueryModel>();
            return await _objectTrackingService.GetAllAsync(applicationId, query);
        }

        public virtual async Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, NewsTrackingRequestModel model, RequestUser actor)
        {
            // The Google results come first because their URLs and page-view counts drive the loop
            // below.
            var googleTrackings = await _googleTrackingService.SaveAsync(applicationId, model, actor);
            var objectTrackings = new List<ObjectTrackingEntity>();
            foreach (var googleTracking in googleTrackings)
            {
                // Entries with no URL, or whose URL the URL service does not know, are skipped, so
                // the result can hold fewer records than Google returned.
                if (string.IsNullOrEmpty(googleTracking.Url)) continue;
                var url = await _urlMngService.FindByUriAsync(applicationId, googleTracking.Url);
                if (url == null) continue;
                var objectTracking = new ObjectTrackingEntity()
                {
                    ApplicationId = applicationId,
                    ObjectId = url.RelatedObj?.ObjectId,
                    ObjectCode = url.RelatedObj?.ObjectCode,
                    ObjectName = url.RelatedObj?.ObjectName,
                    ObjectType = url.RelatedObj?.ObjectType,
                    PageViews = googleTracking.ScreenPageViews
                };
                // The Id is derived from the already-filled entity, so it must be set after the
                // fields above.
                objectTracking.Id = TrackingHelper.BuildObjectTrackingId(objectTracking, applicationId);
                objectTrackings.Add(objectTracking);
            }

            // If no URL was resolved, an empty list is passed here.
            return await _objectTrackingService.SaveAsync(applicationId, objectTrackings, actor);
        }
    }
}
