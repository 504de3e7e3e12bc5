/*
 * Runs the news module end to end as a host would: it starts the host with a database file next to
 * the program, then saves a category and an article, patches the article, reads its royalty fund,
 * records and applies page views, locks it and deletes it. Every service call goes through Call,
 * which resolves the service from a fresh scope and disposes that scope once the result is back.
 * Results that come from background jobs are read with WaitFor. Any exception ends the run with
 * exit code 1.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.NewsMng.Business;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.NewsTracking;
using GALREVAN.NewsMng.Host;
using Google.Analytics.Data.V1Beta;
using Microsoft.Extensions.DependencyInjection;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;

// The host's part: start the module, then use its services, one scope per request.
try
{
    // The host is disposed when the try block ends; the only setting given is the connection
    // string, pointing at newsmng.db in the program's base directory.
    using var host = NewsHost.Start(new Dictionary<string, string>
    {
        ["NewsDBSettings:ConnectionString"] = $"Data Source={Path.Combine(AppContext.BaseDirectory, "newsmng.db")}"
    });
    // A new application id each run; every call below passes it, and the repositories filter their
    // rows by it.
    var app = Guid.NewGuid();
    var editor = new RequestUser { UserId = Guid.NewGuid() };

    // The scope lives only for one call, so services never share scoped state across steps; the
    // returned value outlives the scope.
    async Task<T> Call<TService, T>(Func<TService, Task<T>> call)
    {
        using var scope = host.CreateScope();
        return await call(scope.ServiceProvider.GetRequiredService<TService>());
    }

    // Reads up to 100 times with a 100 ms delay after each miss, so about 10 seconds in all before
    // the TimeoutException.
    async Task<T> WaitFor<T>(Func<Task<T>> read, Func<T, bool> done)
    {
        for (var i = 0; i < 100; i++, await Task.Delay(100))
        {
            var value = await read();
            if (done(value))
                return value;
        }

        throw new TimeoutException("A background job did not finish.");
    }

    var category = await Call<ICategoryService, CategoryResponseModel>(x => x.SaveAsync(app,
        new CategoryUpdateRequestModel { Code = "world", Name = "World", DisplayName = "World news", Type = "news-category" }, editor));
    Console.WriteLine($"Category saved: {category.Code} ({category.Name})");

    var article = await Call<IArticleService, ArticleResponseModel>(x => x.SaveAsync(app, new ArticleUpdateRequestModel
    {
        Title = "Elections announced", SeoUri = "elections-announced", Lead = "The vote is set.", MainCategoryId = category.Id,
        Status = StatusEnum.Published, IsPublish = true, PublishOnDate = DateTime.UtcNow
    }, false, editor));
    Console.WriteLine($"Article saved: \"{article.Title}\", status {article.Status}, published {article.IsPublish}");

    // The category listing is read until it holds at least one article, because the link from
    // article to category may not be there as soon as the save returns.
    var inCategory = await WaitFor(() => Call<IArticleService, GALREVAN.Framework.Common.Pagination<ArticleResponseModel>>(x =>
        x.GetArticlesByCategoryAsync(app, category.Id, new ArticleObjectRelationQueryModel { PageSize = 10, CurrentPage = 1 })), x => x.Content.Any());
    Console.WriteLine($"Articles in {category.Code}: {inCategory.Content.Count()} ({string.Join(", ", inCategory.Content.Select(x => x.Title))})");

    // Only Id and Title are set, so the printed lead shows whether the fields the patch left null
    // were kept.
    var patched = await Call<IArticleService, ArticleResponseModel>(x => x.PatchUpdateAsync(app,
        new ArticlePatchRequestModel { Id = article.Id, Title = "Elections announced for May" }, editor));
    Console.WriteLine($"Article patched: \"{patched.Title}\", lead kept: \"{patched.Lead}\"");

    var fund = await Call<IRoyaltyFundService, RoyaltyFundResponseModel>(x => x.FindByArticleAsync(app, article.Id));
    Console.WriteLine($"Royalty fund: for \"{fund.ArticleTitle}\", status {fund.StatusObj}, article published {fund.ArticleIsPublish}");

    // Yesterday in UTC, used as both start and end of the tracking range.
    var day = DateTime.UtcNow.Date.AddDays(-1);
    // Two page-view rows are queued on the client's static RecordedPageViews before the tracking
    // save runs.
    BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day, "/elections-announced", 120));
    BetaAnalyticsDataClient.RecordedPageViews.Enqueue((day, "/no-such-page", 5));
    var tracked = await Call<INewsTrackingService, IEnumerable<GALREVAN.TrackingMng.Entities.ObjectTrackingEntity>>(x =>
        x.SaveAsync(app, new NewsTrackingRequestModel { StartDate = day, EndDate = day }, editor));
    foreach (var row in tracked)
        Console.WriteLine($"Tracked {day:yyyy-MM-dd}: \"{row.ObjectName}\" {row.PageViews} page views");
    var updated = await Call<IArticleService, IEnumerable<ArticleResponseModel>>(x => x.UpdatePageViewsAsync(app, day, editor));
    // Single throws unless exactly one article comes back.
    Console.WriteLine($"Page views of the article: {updated.Single().PageViews}");

    var locked = await Call<IArticleService, ArticleResponseModel>(x => x.CheckLockAsync(app, article.Id, editor));
    // The lock state is polled through FindAsync until IsLocking is true before the second check.
    await WaitFor(() => Call<IArticleService, ArticleResponseModel>(x => x.FindAsync(app, article.Id)), x => x.IsLocking == true);
    Console.WriteLine($"Lock: locked {locked.IsLocking}");
    var unlocked = await Call<IArticleService, ArticleResponseModel>(x => x.CheckLockAsync(app, article.Id, editor));
    Console.WriteLine($"Lock again by the same editor: locked {unlocked.IsLocking}");

    var deleted = await Call<IArticleService, ArticleResponseModel>(x => x.DeleteAsync(app, article.Id, editor));
    var found = await Call<IArticleService, ArticleResponseModel>(x => x.FindAsync(app, article.Id));
    Console.WriteLine($"Article deleted: \"{deleted.Title}\", still found: {found != null}");
    return 0;
}
catch (Exception ex)
{
    Console.Error.WriteLine(ex);
    return 1;
}
