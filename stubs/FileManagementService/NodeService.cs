// Stand-in for the file-management module (GALREVAN.FileManagementService.Business): an in-memory
// node store with the filters, sort and paging of the node query, and the module's registration.
using System.Collections.Concurrent;
using System.Text.Json;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.FileManagementService.Business
{
    public interface INodeService
    {
        Task<IEnumerable<NodeEntity>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids);
        Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel);
        Task<int> GetCountAsync(Guid applicationId, NodeQueryModel queryModel);
        Task<IEnumerable<NodeEntity>> ListAllAsync(Guid applicationId, NodeQueryModel queryModel);
        Task<NodeEntity> FindAsync(Guid applicationId, Guid id);
        Task<NodeEntity> FindByCodeAsync(Guid applicationId, string code);

        /// <summary>Inserts new nodes and replaces stored ones, matched by id.</summary>
        Task<IEnumerable<NodeFullResponseModel>> SaveAsync(Guid applicationId, IEnumerable<NodeEntity> nodes,
            bool option, RequestUser actor);

        Task<NodeEntity> DeleteAsync(Guid applicationId, Guid id, RequestUser actor);
    }

    /// <summary>
    /// Keeps nodes in memory, in the order they were first saved. Every read returns copies, so a
    /// caller that changes a result changes nothing stored.
    /// </summary>
    public class NodeService : INodeService
    {
        private readonly ConcurrentDictionary<(Guid, Guid), (long Sequence, NodeEntity Node)> _nodes = new();
        private long _sequence;

        public Task<IEnumerable<NodeEntity>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids)
        {
            var wanted = ids?.ToHashSet() ?? new HashSet<Guid>();
            return Task.FromResult(Stored(applicationId).Where(x => wanted.Contains(x.Id)).Select(Copy));
        }

        public Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            var matches = Query(applicationId, queryModel).ToList();
            var pageSize = queryModel.PageSize ?? Math.Max(matches.Count, 1);
            var currentPage = queryModel.CurrentPage ?? 1;
            var content = matches.Skip((currentPage - 1) * pageSize).Take(pageSize).Select(Copy).ToList();
            return Task.FromResult(new Pagination<NodeEntity>(matches.Count, currentPage, pageSize)
            {
                Content = content,
                NumberOfRecords = content.Count
            });
        }

        public Task<int> GetCountAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            return Task.FromResult(Query(applicationId, queryModel).Count());
        }

        public Task<IEnumerable<NodeEntity>> ListAllAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            return Task.FromResult<IEnumerable<NodeEntity>>(Query(applicationId, queryModel).Select(Copy).ToList());
        }

        public Task<NodeEntity> FindAsync(Guid applicationId, Guid id)
        {
            return Task.FromResult(_nodes.TryGetValue((applicationId, id), out var stored) ? Copy(stored.Node) : null);
        }

        public Task<NodeEntity> FindByCodeAsync(Guid applicationId, string code)
        {
            return Task.FromResult(Copy(Stored(applicationId).FirstOrDefault(x => x.Code == code)));
        }

        public Task<IEnumerable<NodeFullResponseModel>> SaveAsync(Guid applicationId, IEnumerable<NodeEntity> nodes,
            bool option, RequestUser actor)
        {
            var saved = new List<NodeFullResponseModel>();
            foreach (var source in nodes)
            {
                var node = Copy(source);
                node.ApplicationId = applicationId;
                if (node.Id == Guid.Empty)
                {
                    node.Id = Guid.NewGuid();
                }

                var exists = _nodes.TryGetValue((applicationId, node.Id), out var stored);
                node.CreatedByUserId = exists ? stored.Node.CreatedByUserId : actor?.UserId;
                node.CreatedOnDate = exists ? stored.Node.CreatedOnDate : DateTime.UtcNow;
                node.UpdateTracking(actor?.UserId ?? Guid.Empty);
                SetTreeInfo(applicationId, node);
                _nodes[(applicationId, node.Id)] = (exists ? stored.Sequence : Interlocked.Increment(ref _sequence), node);
                saved.Add(Copy(node).AutoMap<NodeEntity, NodeFullResponseModel>());
            }

            return Task.FromResult<IEnumerable<NodeFullResponseModel>>(saved);
        }

        public Task<NodeEntity> DeleteAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            return Task.FromResult(_nodes.TryRemove((applicationId, id), out var removed) ? removed.Node : null);
        }

        /// <summary>Paths, codes and names run from the root down, joined by "/".</summary>
        private void SetTreeInfo(Guid applicationId, NodeEntity node)
        {
            var parent = node.ParentId.HasValue && _nodes.TryGetValue((applicationId, node.ParentId.Value), out var p)
                ? p.Node
                : null;
            node.c_level = (parent?.c_level ?? 0) + 1;
            node.CompletePath = $"{parent?.CompletePath}/{node.Id}";
            node.CompleteCode = $"{parent?.CompleteCode}/{node.Code}";
            node.CompleteName = $"{parent?.CompleteName}/{node.Name}";
        }

        private IEnumerable<NodeEntity> Stored(Guid applicationId)
        {
            return _nodes.Where(x => x.Key.Item1 == applicationId).OrderBy(x => x.Value.Sequence).Select(x => x.Value.Node);
        }

        private IEnumerable<NodeEntity> Query(Guid applicationId, NodeQueryModel q)
        {
            var nodes = Stored(applicationId).ToList();
            IEnumerable<NodeEntity> query = nodes;
            if (q.ListId != null && q.ListId.Any())
                query = query.Where(x => q.ListId.Contains(x.Id));
            if (q.Types != null && q.Types.Any())
                query = query.Where(x => q.Types.Contains(x.Type));
            if (q.Codes != null && q.Codes.Any())
                query = query.Where(x => q.Codes.Contains(x.Code));
            if (q.ParentId.HasValue)
                query = query.Where(x => q.GetRecursive == true
                    ? IsDescendant(nodes, x, q.ParentId.Value)
                    : x.ParentId == q.ParentId);
            if (q.IsPublish.HasValue)
                query = query.Where(x => (x.IsPublish ?? false) == q.IsPublish.Value);
            if (q.PublishDateFrom.HasValue)
                query = query.Where(x => x.PublishOnDate >= q.PublishDateFrom);
            if (q.PublishDateTo.HasValue)
                query = query.Where(x => x.PublishOnDate <= q.PublishDateTo);
            if (q.Labels != null && q.Labels.Any())
                query = query.Where(x => x.LabelsObjs != null && x.LabelsObjs.Any(l => q.Labels.Contains(l.Label)));
            if (!string.IsNullOrEmpty(q.Name))
                query = query.Where(x => Has(x.Name, q.Name));
            if (!string.IsNullOrEmpty(q.FullTextSearch))
                query = query.Where(x => Has(x.Name, q.FullTextSearch) || Has(x.Code, q.FullTextSearch) || Has(x.Description, q.FullTextSearch));
            if (q.ListTextSearch != null && q.ListTextSearch.Any())
                query = query.Where(x => q.ListTextSearch.Any(t => Has(x.Name, t)));
            if (q.Status.HasValue)
                query = query.Where(x => x.StatusObj == q.Status);
            return query.AsQueryable().SortBy(q.Sort);
        }

        private static bool Has(string text, string part)
        {
            return text != null && text.Contains(part, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsDescendant(List<NodeEntity> nodes, NodeEntity node, Guid ancestorId)
        {
            for (var parentId = node.ParentId; parentId.HasValue; parentId = nodes.FirstOrDefault(x => x.Id == parentId)?.ParentId)
            {
                if (parentId == ancestorId)
                    return true;
            }

            return false;
        }

        private static NodeEntity Copy(NodeEntity node)
        {
            return node == null ? null : JsonSerializer.Deserialize<NodeEntity>(JsonSerializer.Serialize(node));
        }
    }

    public static class FileManagementServiceCollectionExtensions
    {
        public static IServiceCollection RegisterFileManagementComponents(this IServiceCollection services,
            IConfiguration configuration)
        {
            services.AddSingleton<INodeService, NodeService>();
            services.AddSingleton<IWorkContentRepository, WorkContentRepository>();
            services.AddScoped<IWorkContentService, WorkContentService>();
            return services;
        }
    }
}
