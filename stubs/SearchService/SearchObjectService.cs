// Stand-in for the search module (GALREVAN.SearchService.Business): an in-memory index that keeps
// the objects it was given, in order.
using System.Collections.Concurrent;

namespace GALREVAN.SearchService.Business
{
    public interface ISearchObjectService<T>
    {
        Task IndexAsync(Guid applicationId, T item);
    }

    public class SearchObjectService<T> : ISearchObjectService<T>
    {
        public ConcurrentQueue<(Guid ApplicationId, T Item)> Indexed { get; } = new();

        public Task IndexAsync(Guid applicationId, T item)
        {
            Indexed.Enqueue((applicationId, item));
            return Task.CompletedTask;
        }
    }
}
