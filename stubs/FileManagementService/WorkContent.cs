// Stand-in for the file-management module (GALREVAN.FileManagementService.Business): work-content
// versions kept in memory per node.
using System.Collections.Concurrent;
using System.Text.Json;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.FileManagementService.Business
{
    public interface IWorkContentService
    {
        /// <summary>The version of the node with the highest sort order, or null.</summary>
        Task<WorkContentEntity> FindLastestByNodeAsync(Guid applicationId, Guid nodeId);
        Task<WorkContentEntity> FindAsync(Guid applicationId, Guid id);
        Task<IEnumerable<WorkContentEntity>> SaveAsync(Guid applicationId, IEnumerable<WorkContentEntity> workContents, Guid? actorId);
    }

    public interface IWorkContentRepository
    {
        Task<WorkContentEntity> FindLastestByNodeAsync(Guid applicationId, Guid nodeId);
        Task<WorkContentEntity> FindAsync(Guid applicationId, Guid id);
        Task<IEnumerable<WorkContentEntity>> SaveAsync(Guid applicationId, IEnumerable<WorkContentEntity> workContents, Guid? actorId);
    }

    public class WorkContentService : IWorkContentService
    {
        private readonly IWorkContentRepository _workContentRepository;

        public WorkContentService(IWorkContentRepository workContentRepository)
        {
            _workContentRepository = workContentRepository;
        }

        public virtual Task<WorkContentEntity> FindLastestByNodeAsync(Guid applicationId, Guid nodeId)
        {
            return _workContentRepository.FindLastestByNodeAsync(applicationId, nodeId);
        }

        public virtual Task<WorkContentEntity> FindAsync(Guid applicationId, Guid id)
        {
            return _workContentRepository.FindAsync(applicationId, id);
        }

        public virtual Task<IEnumerable<WorkContentEntity>> SaveAsync(Guid applicationId,
            IEnumerable<WorkContentEntity> workContents, Guid? actorId)
        {
            return _workContentRepository.SaveAsync(applicationId, workContents, actorId);
        }
    }

    /// <summary>Stores copies of the versions, matched by id; a new version without an id gets one.</summary>
    public class WorkContentRepository : IWorkContentRepository
    {
        private readonly ConcurrentDictionary<(Guid, Guid), WorkContentEntity> _versions = new();

        public Task<WorkContentEntity> FindLastestByNodeAsync(Guid applicationId, Guid nodeId)
        {
            var latest = _versions.Where(x => x.Key.Item1 == applicationId && x.Value.FkNodeId == nodeId)
                .Select(x => x.Value)
                .OrderByDescending(x => x.SortOrder)
                .ThenByDescending(x => x.CreatedOnDate)
                .FirstOrDefault();
            return Task.FromResult(Copy(latest));
        }

        public Task<WorkContentEntity> FindAsync(Guid applicationId, Guid id)
        {
            return Task.FromResult(_versions.TryGetValue((applicationId, id), out var version) ? Copy(version) : null);
        }

        public Task<IEnumerable<WorkContentEntity>> SaveAsync(Guid applicationId,
            IEnumerable<WorkContentEntity> workContents, Guid? actorId)
        {
            var saved = new List<WorkContentEntity>();
            foreach (var workContent in workContents)
            {
                var version = Copy(workContent);
                version.ApplicationId = applicationId;
                if (version.Id == Guid.Empty)
                {
                    version.Id = Guid.NewGuid();
                }

                if (_versions.TryGetValue((applicationId, version.Id), out var stored))
                {
                    version.CreatedByUserId = stored.CreatedByUserId;
                    version.CreatedOnDate = stored.CreatedOnDate;
                }
                else
                {
                    version.CreateTracking(actorId ?? Guid.Empty);
                }

                version.UpdateTracking(actorId ?? Guid.Empty);
                _versions[(applicationId, version.Id)] = version;
                saved.Add(Copy(version));
            }

            return Task.FromResult<IEnumerable<WorkContentEntity>>(saved);
        }

        private static WorkContentEntity Copy(WorkContentEntity version)
        {
            return version == null ? null : JsonSerializer.Deserialize<WorkContentEntity>(JsonSerializer.Serialize(version));
        }
    }
}
