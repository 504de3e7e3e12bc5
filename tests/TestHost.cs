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
            ["SystemParameters:time-to-lock-article"] = "3"
        });
        AppDomain.CurrentDomain.ProcessExit += (_, _) => host.Dispose();
        return host;
    });

    public static RequestUser Actor { get; } = new() { UserId = Guid.NewGuid() };

    public static IServiceScope Scope() => Host.Value.CreateScope();

    public static Microsoft.Extensions.Configuration.IConfiguration Configuration => Host.Value.Configuration;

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

        throw new TimeoutException("The background job did not finish.");
    }
}
