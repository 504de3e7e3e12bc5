// Stand-in for the tracking module (GALREVAN.TrackingMng.*): object-tracking rows kept in memory,
// page views summed per object, and the analytics rows read from the analytics stand-in.
using System.Collections.Concurrent;
using Google.Analytics.Data.V1Beta;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.TrackingMng.Business.Models;
using GALREVAN.TrackingMng.Entities;

namespace GALREVAN.TrackingMng.Entities
{
    public class ObjectTrackingEntity : BaseApplicationEntity
    {
        public string Id { get; set; }
        public string ObjectId { get; set; }
        public string ObjectCode { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public int? PageViews { get; set; }
    }

    /// <summary>The page views of one address on one day (CreatedOnDate), as the analytics report gives them.</summary>
    public class GoogleTrackingEntity : BaseEntity
    {
        public string Url { get; set; }
        public int? ScreenPageViews { get; set; }
    }
}

namespace GALREVAN.TrackingMng.Business.Models
{
    /// <summary>Every filter left null is not applied; the dates compare whole days.</summary>
    public class ObjectTrackingQueryModel : PaginationRequest
    {
        public string ObjectType { get; set; }
        public DateTime? CreatedOnDateFrom { get; set; }
        public DateTime? CreatedOnDateTo { get; set; }
    }

    /// <summary>The days, both included, whose analytics are read.</summary>
    public class GoogleTrackingRequestModel
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class ObjectPageViewsModel
    {
        public int? TotalPageViews { get; set; }
    }
}

namespace GALREVAN.TrackingMng.Business
{
    public interface IObjectTrackingRepository
    {
        /// <summary>Inserts or replaces rows by id; a null list saves nothing.</summary>
        Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, IEnumerable<ObjectTrackingEntity> rows, Guid actorId);
        Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, ObjectTrackingQueryModel queryModel);
    }

    public interface IObjectTrackingService
    {
        Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, ObjectTrackingQueryModel queryModel);
        Task<Pagination<ObjectTrackingEntity>> GetAllAsync(Guid applicationId, ObjectTrackingQueryModel queryModel);
        Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, IEnumerable<ObjectTrackingEntity> rows, RequestUser actor);
        /// <summary>The page views of every stored row of the object, summed.</summary>
        Task<ObjectPageViewsModel> GetPageViewsByObjectAsync(Guid applicationId, Guid objectId);
    }

    public interface IGoogleTrackingService
    {
        /// <summary>Reads the analytics page views of the requested days, one row per day and address.</summary>
        Task<IEnumerable<GoogleTrackingEntity>> SaveAsync(Guid applicationId, GoogleTrackingRequestModel model, RequestUser actor);
    }

    public static class TrackingHelper
    {
        /// <summary>One id per application, object and day, so a day saved again replaces its row.</summary>
        public static string BuildObjectTrackingId(ObjectTrackingEntity entity, Guid applicationId)
        {
            return $"{applicationId}-{entity.ObjectType}-{entity.ObjectId}-{entity.CreatedOnDate:yyyyMMdd}";
        }
    }

    public class ObjectTrackingRepository : IObjectTrackingRepository
    {
        private readonly ConcurrentDictionary<(Guid, string), ObjectTrackingEntity> _rows = new();

        public Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, IEnumerable<ObjectTrackingEntity> rows, Guid actorId)
        {
            var saved = new List<ObjectTrackingEntity>();
            foreach (var row in rows ?? Enumerable.Empty<ObjectTrackingEntity>())
            {
                row.ApplicationId = applicationId;
                row.CreatedOnDate ??= DateTime.UtcNow;
                row.CreatedByUserId ??= actorId;
                row.UpdateTracking(actorId);
                _rows[(applicationId, row.Id)] = row;
                saved.Add(row);
            }

            return Task.FromResult<IEnumerable<ObjectTrackingEntity>>(saved);
        }

        public Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, ObjectTrackingQueryModel q)
        {
            var rows = _rows.Values.Where(x => x.ApplicationId == applicationId
                    && (q.ObjectType == null || x.ObjectType == q.ObjectType)
                    && (!q.CreatedOnDateFrom.HasValue || x.CreatedOnDate?.Date >= q.CreatedOnDateFrom.Value.Date)
                    && (!q.CreatedOnDateTo.HasValue || x.CreatedOnDate?.Date <= q.CreatedOnDateTo.Value.Date))
                .OrderBy(x => x.CreatedOnDate).ThenBy(x => x.Id)
                .ToList();
            return Task.FromResult<IEnumerable<ObjectTrackingEntity>>(rows);
        }
    }

    public class ObjectTrackingService : IObjectTrackingService
    {
        private readonly IObjectTrackingRepository _repository;

        public ObjectTrackingService(IObjectTrackingRepository repository)
        {
            _repository = repository;
        }

        public Task<IEnumerable<ObjectTrackingEntity>> ListAllAsync(Guid applicationId, ObjectTrackingQueryModel queryModel)
        {
            return _repository.ListAllAsync(applicationId, queryModel);
        }

        public async Task<Pagination<ObjectTrackingEntity>> GetAllAsync(Guid applicationId, ObjectTrackingQueryModel queryModel)
        {
            var rows = (await _repository.ListAllAsync(applicationId, queryModel)).ToList();
            var pageSize = queryModel.PageSize ?? Math.Max(rows.Count, 1);
            var currentPage = queryModel.CurrentPage ?? 1;
            var content = rows.Skip((currentPage - 1) * pageSize).Take(pageSize).ToList();
            return new Pagination<ObjectTrackingEntity>(rows.Count, currentPage, pageSize)
            {
                Content = content,
                NumberOfRecords = content.Count
            };
        }

        public Task<IEnumerable<ObjectTrackingEntity>> SaveAsync(Guid applicationId, IEnumerable<ObjectTrackingEntity> rows, RequestUser actor)
        {
            return _repository.SaveAsync(applicationId, rows, actor.UserId);
        }

        public async Task<ObjectPageViewsModel> GetPageViewsByObjectAsync(Guid applicationId, Guid objectId)
        {
            var rows = await _repository.ListAllAsync(applicationId, new ObjectTrackingQueryModel());
            return new ObjectPageViewsModel
            {
                TotalPageViews = rows.Where(x => x.ObjectId == objectId.ToString()).Sum(x => x.PageViews ?? 0)
            };
        }
    }

    public class GoogleTrackingService : IGoogleTrackingService
    {
        public Task<IEnumerable<GoogleTrackingEntity>> SaveAsync(Guid applicationId, GoogleTrackingRequestModel model, RequestUser actor)
        {
            var rows = BetaAnalyticsDataClient.RecordedPageViews
                .Where(x => x.Date.Date >= model.StartDate.Date && x.Date.Date <= model.EndDate.Date)
                .GroupBy(x => (x.Date.Date, x.PagePath))
                .Select(g => new GoogleTrackingEntity
                {
                    Url = g.Key.PagePath,
                    ScreenPageViews = g.Sum(x => x.Views),
                    CreatedOnDate = g.Key.Date,
                    CreatedByUserId = actor?.UserId
                })
                .ToList();
            return Task.FromResult<IEnumerable<GoogleTrackingEntity>>(rows);
        }
    }
}
