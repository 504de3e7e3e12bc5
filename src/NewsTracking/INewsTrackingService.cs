/*
 * Reads and records news tracking as ObjectTrackingEntity records. Records are listed or paged by
 * a tracking query model, or saved from a request model on behalf of an actor.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.TrackingMng.Entities;


namespace GALREVAN.NewsMng.Business.NewsTracking;

public interface INewsTrackingService
{
    Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, NewsTrackingQueryModel queryModel);
    Task<Pagination<ObjectTrackingEntity>> GetAllAsync(Guid applicationId, NewsTrackingQueryModel queryModel);
    /// <summary>
    /// Saving returns a sequence, so one request can yield several tracking entities.
    /// </summary>
    Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, NewsTrackingRequestModel model, RequestUser actor);
}
