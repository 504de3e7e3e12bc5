using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Host;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>
/// One host for the whole run, as Hangfire's storage is process-wide; each test works in an
/// application of its own.
/// </summary>
public static class TestHost
{
    private static readonly Lazy<NewsHost> Host = new(() =>
    {
        var host = NewsHost.Start(new Dictionary<string, string>
        {
            ["NewsDBSettings:ConnectionString"] = $"Data Source={Path.Combine(Path.GetTempPath(), $"newsmng-tests-{Guid.NewGuid():N}.db")}",
            ["SystemParameters:time-to-lock-article"] = "2"
        });
        AppDomain.CurrentDomain.ProcessExit += (_, _) => host.Dispose();
        return host;
    });

    public static RequestUser Actor { get; } = new() { UserId = Guid.NewGuid() };

    public static IServiceScope Scope() => Host.Value.CreateScope();

    public static T Get<T>(this IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// Polls until the check holds, for background jobs; fails after 20 seconds.
    /// </summary>
    public static async Task WaitUntil(Func<Task<bool>> check)
    {
        for (var i = 0; i < 200; i++)
        {
            if (await check())
                return;
            await Task.Delay(100);
        }

        var api = Hangfire.JobStorage.Current.GetMonitoringApi();
        var st = api.GetStatistics();
        var failed = api.FailedJobs(0, 10);
        var sch = api.ScheduledJobs(0, 10);
        var ok = api.SucceededJobs(0, 10);
        throw new TimeoutException($"The background job did not finish. e{st.Enqueued} p{st.Processing} s{st.Scheduled} ok{st.Succeeded} f{st.Failed} {string.Join(",", ok.Select(o => o.Value.Job?.Method.Name))}" + string.Join("\n", failed.Select(f => f.Value.ExceptionMessage + f.Value.ExceptionDetails)) + string.Join("\n", sch.SelectMany(f => api.JobDetails(f.Key).History.Select(h => h.Reason + string.Join(";", h.Data.Select(d => d.Key + "=" + d.Value))))));
    }
}
