/*
 * Bridges news tracking requests to the tracking and URL services. Queries are mapped from the
 * news query model to the object tracking query model and handed on unchanged. Saving first gets
 * page-view rows from the Google tracking service, then resolves each row's URL to a known object
 * through URL management. The resolved rows are stored as object tracking entries in one call. The
 * three services are injected once and only read afterwards.
 */
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business.NewsTracking
{
    public class NewsTrackingService : INewsTrackingService
    {
        private readonly GALREVAN.UrlMng.Business.IUrlMngService _urlMngService;
        private readonly GALREVAN.TrackingMng.Business.IObjectTrackingService _objectTrackingService;
        private readonly GALREVAN.TrackingMng.Business.IGoogleTrackingService _googleTrackingService;

        public NewsTrackingService(GALREVAN.UrlMng.Business.IUrlMngService urlMngService,
            GALREVAN.TrackingMng.Business.IObjectTrackingService objectTrackingService,
            GALREVAN.TrackingMng.Business.IGoogleTrackingService googleTrackingService
        )
        {
            this._urlMngService = urlMngService;
            this._objectTrackingService = objectTrackingService;
            this._googleTrackingService = googleTrackingService;
        }

        /// <summary>
        /// Returns the full unpaged list, while GetAllAsync returns a Pagination page, and both map
        /// the query through AutoMapperUtils before delegating.
        /// </summary>
        public virtual async Task<IEnumerable<GALREVAN.TrackingMng.Entities.ObjectTrackingEntity>> ListAllAsync(Guid applicationId, GALREVAN.NewsMng.Business.Models.NewsTrackingQueryModel queryModel)
        {
            var model = GALREVAN.Framework.Common.AutoMapperUtils.AutoMap<GALREVAN.NewsMng.Business.Models.NewsTrackingQueryModel, GALREVAN.TrackingMng.Business.Models.ObjectTrackingQueryModel>(queryModel);
            return await this._objectTrackingService.ListAllAsync(applicationId, model);
        }
        public virtual async Task<GALREVAN.Framework.Common.Pagination<GALREVAN.TrackingMng.Entities.ObjectTrackingEntity>> GetAllAsync(Guid applicationId, GALREVAN.NewsMng.Business.Models.NewsTrackingQueryModel queryModel)
        {
            var model = GALREVAN.Framework.Common.AutoMapperUtils.AutoMap<GALREVAN.NewsMng.Business.Models.NewsTrackingQueryModel, GALREVAN.TrackingMng.Business.Models.ObjectTrackingQueryModel>(queryModel);
            return await this._objectTrackingService.GetAllAsync(applicationId, model);
        }

        public virtual async Task<IEnumerable<GALREVAN.TrackingMng.Entities.ObjectTrackingEntity>> SaveAsync(Guid applicationId, GALREVAN.NewsMng.Business.Models.NewsTrackingRequestModel model, GALREVAN.Framework.Business.RequestUser actor)
        {
            var googleData = await this._googleTrackingService.SaveAsync(applicationId, model, actor);

            var trackingData = new List<GALREVAN.TrackingMng.Entities.ObjectTrackingEntity>();
            // URLs are resolved one at a time, each awaited before the next, so there is one
            // lookup per Google row that has a URL.
            foreach (var item in googleData)
            {
                if (!string.IsNullOrEmpty(item.Url))
                {
                    var urlData = await this._urlMngService.FindByUriAsync(applicationId, item.Url);
                    // Only a lookup that exists and reports ResponseType "OkResult" yields an
                    // entry, and other rows are dropped without error. For example, three rows
                    // with one empty URL and one unresolved URL give a single saved entry.
                    if (urlData != null && urlData.ResponseType == "OkResult")
                    {
                        var trackingItem = new GALREVAN.TrackingMng.Entities.ObjectTrackingEntity();
                        trackingItem.ApplicationId = applicationId;
                        // RelatedObj may be null here, in which case the null-conditional reads
                        // leave the object fields null but the entry is still kept.
                        trackingItem.ObjectId = urlData.RelatedObj?.ObjectId;
                        trackingItem.ObjectCode = urlData.RelatedObj?.ObjectCode;
                        trackingItem.ObjectName = urlData.RelatedObj?.ObjectName;
                        trackingItem.ObjectType = urlData.RelatedObj?.ObjectType;
                        trackingItem.PageViews = item.ScreenPageViews;
                        trackingItem.CreatedOnDate = item.CreatedOnDate;
                        // The Id is built from the filled-in item, so it is assigned after the
                        // other fields.
                        trackingItem.Id = GALREVAN.TrackingMng.Business.TrackingHelper.BuildObjectTrackingId(trackingItem, applicationId);
                        trackingData.Add(trackingItem);
                    }
                }
            }

            return await this._objectTrackingService.SaveAsync(applicationId, trackingData, actor);
        }
    }
}
