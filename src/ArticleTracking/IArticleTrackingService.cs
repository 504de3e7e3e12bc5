/*
 * Contract for fetching and saving one day's article page views for an application, on behalf of a
 * requesting user.
 */
using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.TrackingMng.Entities;

namespace GALREVAN.NewsMng.Business.ArticleTracking;

public interface IArticleTrackingService
{
    Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, ArticleTrackingRequestModel model,
        RequestUser actor);
}
