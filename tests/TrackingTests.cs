/*
 * Checks the two page-view tracking services and work-content versioning against the shared host.
 * Page-view rows are queued on BetaAnalyticsDataClient.RecordedPageViews as (day, path, views).
 * The services read them, keep the rows whose path matches an article's SeoUri in the application,
 * and save one row per article for the requested day. Work-content versions get sort orders
 * counted per node.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.NewsMng.Business.ArticleTracking;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.NewsTracking;
using Google.Analytics.Data.V1Beta;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>Page-view tracking and work-content versions.</summary>
public class TrackingTests
{
    /// <summary>Stores two articles and records one day's views on them and on an unknown address.</summary>
    private static async Task<(Guid App, DateTime Day, ArticleResponseModel A, ArticleResponseModel B)> ArticlesViewedOn(
        IServiceScope scope, DateTime day)
    {
        // SeoUri carries the application id, so each test's addresses stay apart in the shared
        // queue.
        var app = Guid.NewGuid();
        var articles = scope.Get<IArticleService>();
        var a = await articles.SaveAsync(app, new ArticleUpdateRequestModel { Title = "A", SeoUri = $"a-{app:N}" }, false, TestHost.Actor);
        var b = await articles.SaveAsync(app, new ArticleUpdateRequestModel { Title = "B", SeoUri = $"b-{app:N}" }, false, TestHost.Actor);
        // The query string is ignored when matching, so this row counts for article A.
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day, $"/a-{app:N}?ref=home", 3));
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day, $"/b-{app:N}", 7));
        // No article has this address, so the row is left out of the saved results.
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day, $"/unknown-{app:N}", 9));
        // A row for the following day, outside the one-day range the tests request.
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day.AddDays(1), $"/b-{app:N}", 100));
        return (app, day, a, b);
    }

    [Fact]
    public async Task News_tracking_saves_known_addresses_and_lists_them_by_type_and_date()
    {
        using var scope = TestHost.Scope();
        var (app, day, a, b) = await ArticlesViewedOn(scope, new DateTime(2031, 1, 17));
        var svc = scope.Get<INewsTrackingService>();

        var saved = (await svc.SaveAsync(app, new NewsTrackingRequestModel { StartDate = day, EndDate = day }, TestHost.Actor)).ToList();

        var views = saved.ToDictionary(x => x.ObjectId, x => x.PageViews);
        Assert.Equal(2, views.Count);
        // ObjectId holds the article id as a string.
        Assert.Equal(3, views[a.Id.ToString()]);
        Assert.Equal(7, views[b.Id.ToString()]);
        // CreatedOnDate is the tracked day, not the time of the save.
        Assert.All(saved, x => Assert.Equal(day, x.CreatedOnDate));
        // ObjectCode holds the SeoUri without the leading slash.
        Assert.Equal($"b-{app:N}", saved.Single(x => x.PageViews == 7).ObjectCode);

        const string type = "news-article";
        Assert.All(saved, x => Assert.Equal(type, x.ObjectType));
        var page = await svc.GetAllAsync(app, new NewsTrackingQueryModel { ObjectType = type, CreatedOnDateFrom = day, CurrentPage = 2, PageSize = 1 });
        Assert.Equal(2, page.TotalRecords);
        Assert.Single(page.Content);
        // Nothing is stored for the next day, since only one day was requested, even though a
        // 100-view row was queued for it.
        Assert.Empty(await svc.ListAllAsync(app, new NewsTrackingQueryModel { ObjectType = type, CreatedOnDateFrom = day.AddDays(1) }));
    }

    [Fact]
    public async Task Article_tracking_saves_one_days_report_for_known_addresses()
    {
        using var scope = TestHost.Scope();
        var (app, day, a, b) = await ArticlesViewedOn(scope, new DateTime(2031, 2, 21));

        var saved = (await scope.Get<IArticleTrackingService>().SaveAsync(app, new ArticleTrackingRequestModel { DateTracking = day }, TestHost.Actor)).ToList();

        var views = saved.ToDictionary(x => x.ObjectId, x => x.PageViews);
        Assert.Equal(2, views.Count);
        Assert.Equal(3, views[a.Id.ToString()]);
        Assert.Equal(7, views[b.Id.ToString()]);
        Assert.All(saved, x => Assert.Equal(day, x.CreatedOnDate));

        // Two rows for one address on one day are added together, and int.MaxValue plus 1 must
        // raise OverflowException instead of wrapping.
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day.AddDays(2), $"/a-{app:N}", int.MaxValue));
        BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day.AddDays(2), $"/a-{app:N}", 1));
        await Assert.ThrowsAsync<OverflowException>(() => scope.Get<IArticleTrackingService>().SaveAsync(app, new ArticleTrackingRequestModel { DateTracking = day.AddDays(2) }, TestHost.Actor));
    }

    [Fact]
    public async Task Work_content_versions_take_the_next_sort_order_of_their_node()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IWorkContentService>();
        var app = Guid.NewGuid();
        var node = Guid.NewGuid();

        // Saves a single version and returns the one entity the service hands back.
        async Task<WorkContentEntity> Save(WorkContentEntity version) => (await svc.SaveAsync(app, new[] { version }, TestHost.Actor.UserId)).Single();

        var orders = new List<int>();
        WorkContentEntity latest = null;
        for (var i = 0; i < 3; i++)
        {
            latest = await Save(new WorkContentEntity { FkNodeId = node, Content = $"v{i}" });
            orders.Add(latest.SortOrder);
        }

        // Sort orders count up from 0 within a node.
        Assert.Equal(new[] { 0, 1, 2 }, orders);
        latest.Content = "v2 edited";
        // Saving an existing version again keeps its SortOrder instead of taking a new one.
        Assert.Equal(2, (await Save(latest)).SortOrder);
        // Returns the edited v2, the version with the highest sort order on the node.
        Assert.Equal("v2 edited", (await svc.FindLastestByNodeAsync(app, node)).Content);
        // A node with no versions starts at 0.
        Assert.Equal(0, (await Save(new WorkContentEntity { FkNodeId = Guid.NewGuid() })).SortOrder);
        var batch = await svc.SaveAsync(app, new[] { new WorkContentEntity { FkNodeId = node }, new WorkContentEntity { FkNodeId = node } }, TestHost.Actor.UserId);
        // Versions in one batch take consecutive numbers after the node's highest, here 3 and 4.
        Assert.Equal(new[] { 3, 4 }, batch.Select(x => x.SortOrder));
    }
}
