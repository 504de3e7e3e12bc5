// Stand-in for the platform logging module (GALREVAN.Framework.Logging): audit events are kept in
// memory, in the order they were tracked.
using System.Collections.Concurrent;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.Framework.Logging.Models.Enums
{
    public enum ActionEvent
    {
        UPDATE,
        DELETE
    }
}

namespace GALREVAN.Framework.Logging
{
    public interface ILoggingService
    {
        Task TrackEventAsync(Guid applicationId, RequestUser actor, string logType, ActionEvent actionEvent,
            string objectType, string objectId, string content);
    }
}

namespace GALREVAN.Framework.Logging.Business
{
    public class TrackedEvent
    {
        public Guid ApplicationId { get; set; }
        public Guid? UserId { get; set; }
        public string LogType { get; set; }
        public ActionEvent ActionEvent { get; set; }
        public string ObjectType { get; set; }
        public string ObjectId { get; set; }
        public string Content { get; set; }
    }

    public class LoggingService : ILoggingService
    {
        public ConcurrentQueue<TrackedEvent> Events { get; } = new();

        public Task TrackEventAsync(Guid applicationId, RequestUser actor, string logType, ActionEvent actionEvent,
            string objectType, string objectId, string content)
        {
            Events.Enqueue(new TrackedEvent
            {
                ApplicationId = applicationId,
                UserId = actor?.UserId,
                LogType = logType,
                ActionEvent = actionEvent,
                ObjectType = objectType,
                ObjectId = objectId,
                Content = content
            });
            return Task.CompletedTask;
        }
    }
}
