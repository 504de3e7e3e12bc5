/*
 * Runs the royalty-fund service against the module's database. Funds upsert on their article and
 * can be found, filtered, paged, patched and deleted. Details added to a fund keep its totals of
 * coefficient and amount in step, and only the user who created a detail may change or delete it.
 * Detail calls on an unknown fund throw ArgumentException with the message RoyaltyFundNotFound.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.NewsMng.Business.Models;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>Royalty funds and their details in the module's database.</summary>
public class RoyaltyFundTests
{
    /// <summary>
    /// Each call gets a new ArticleId, so every Fund is a different article unless the test reuses
    /// the request.
    /// </summary>
    private static RoyaltyFundUpdateRequestModel Fund(string title, StatusEnum status, int month, int day) => new()
    {
        ArticleId = Guid.NewGuid(), ArticleTitle = title, StatusObj = status, ArticlePublishOnDate = new DateTime(2024, month, day),
        ArticleMainCategoryName = "Society", TotalAmount = 0
    };

    [Fact]
    public async Task Funds_are_saved_found_listed_paged_patched_and_deleted()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IRoyaltyFundService>();
        var app = Guid.NewGuid();
        var request = Fund("Flood in Hue", StatusEnum.Published, 5, 10);
        var first = await svc.SaveAsync(app, request, TestHost.Actor);
        // Clearing Id and saving the same ArticleId again updates the first fund instead of adding
        // one, as the equal ids below show.
        request.Id = Guid.Empty;
        request.ArticleTitle = "Flood in Hue, updated";
        var again = await svc.SaveAsync(app, request, TestHost.Actor);
        await svc.SaveAsync(app, Fund("Flood in Da Nang", StatusEnum.Draft, 5, 12), TestHost.Actor);
        await svc.SaveAsync(app, Fund("Football", StatusEnum.Published, 6, 1), TestHost.Actor);

        Assert.NotEqual(Guid.Empty, first.Id);
        Assert.Equal(first.Id, again.Id);
        Assert.Equal("Flood in Hue, updated", (await svc.FindAsync(app, first.Id)).ArticleTitle);
        Assert.Equal(first.Id, (await svc.FindByArticleAsync(app, request.ArticleId)).Id);
        // Only the Hue fund passes all four filters: the Da Nang fund is a draft and the Football
        // one falls outside the date range.
        var filtered = await svc.GetAllAsync(app, new RoyaltyFundQueryModel
        {
            FullTextSearch = "Flood", StatusObj = StatusEnum.Published, PublishStartDate = new DateTime(2024, 5, 1), PublishEndDate = new DateTime(2024, 5, 31)
        });
        Assert.Equal(first.Id, Assert.Single(filtered.Content).Id);
        // Full-text search ignores case.
        Assert.Equal(2, (await svc.GetAllAsync(app, new RoyaltyFundQueryModel { FullTextSearch = "flood" })).TotalRecords);
        // A fund that matches any one of the listed terms is returned.
        Assert.Equal(2, (await svc.ListAllAsync(app, new RoyaltyFundQueryModel { ListTextSearch = new() { "Hue", "Nang" } })).Count());
        var page = await svc.GetAllAsync(app, new RoyaltyFundQueryModel { PageSize = 2 });
        // Without CurrentPage the first page comes back: three funds, two pages, with Football and
        // Da Nang on this page and the Hue fund left for page 2.
        Assert.Equal((3, 2, 1), (page.TotalRecords, page.TotalPages, page.CurrentPage));
        Assert.Equal(new[] { "Football", "Flood in Da Nang" }, page.Content.Select(x => x.ArticleTitle));

        // The patch sets only the category name; title, status and publish date keep their stored
        // values.
        var patched = await svc.PatchUpdateAsync(app, new RoyaltyFundPatchUpdateRequest { Id = first.Id, ArticleMainCategoryName = "Weather" }, TestHost.Actor);
        Assert.Equal(("Weather", "Flood in Hue, updated", StatusEnum.Published), (patched.ArticleMainCategoryName, patched.ArticleTitle, patched.StatusObj));
        var stored = await svc.FindAsync(app, first.Id);
        Assert.Equal(("Weather", new DateTime(2024, 5, 10)), (stored.ArticleMainCategoryName, stored.ArticlePublishOnDate));

        // Deleting goes through the repository, using the acting user's id.
        await scope.Get<IRoyaltyFundRepository>().DeleteAsync(app, first.Id, TestHost.Actor.UserId);
        Assert.Null(await svc.FindAsync(app, first.Id));
    }

    [Fact]
    public async Task Details_keep_the_totals_and_only_their_creator_may_update_them()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IRoyaltyFundService>();
        var app = Guid.NewGuid();
        var fund = await svc.SaveAsync(app, Fund("Storm", StatusEnum.Published, 7, 1), TestHost.Actor);

        // Totals are sums over the details: 1.5 + 2.5 = 4.0 and 100 + 300 = 400.
        await svc.SaveDetailAsync(app, fund.Id, new RoyaltyFundDetailUpdateRequestModel { RoyaltyCoefficient = 1.5, TotalAmount = 100 }, TestHost.Actor);
        var details = (await svc.SaveDetailAsync(app, fund.Id, new RoyaltyFundDetailUpdateRequestModel { RoyaltyCoefficient = 2.5, TotalAmount = 300 }, TestHost.Actor)).ToList();
        var stored = await svc.FindAsync(app, fund.Id);
        Assert.Equal((4.0, 400.0), (stored.TotalRoyaltyCoefficient, stored.TotalAmount));

        // details[0] is the first detail saved (1.5, 100); replacing it with (2, 150) moves the
        // totals to 2 + 2.5 = 4.5 and 150 + 300 = 450.
        var update = new RoyaltyFundDetailUpdateRequestModel { Id = details[0].Id, RoyaltyCoefficient = 2, TotalAmount = 150, Description = "fixed" };
        await svc.SaveDetailAsync(app, fund.Id, update, TestHost.Actor);
        var other = new RequestUser { UserId = Guid.NewGuid() };
        update.TotalAmount = 1;
        // Another user's update is refused, and the amount of 1 set just before it is not stored,
        // as the detail read next still holds 150.
        Assert.Equal("NotPermitUpdateRoyaltyFundDetail", (await Assert.ThrowsAsync<ArgumentException>(() => svc.SaveDetailAsync(app, fund.Id, update, other))).Message);
        var detail = await svc.GetDetailAsync(app, fund.Id, details[0].Id);
        Assert.Equal((150.0, "fixed"), (detail.TotalAmount, detail.Description));
        stored = await svc.FindAsync(app, fund.Id);
        Assert.Equal((4.5, 450.0), (stored.TotalRoyaltyCoefficient, stored.TotalAmount));
        // With GetDetails set, both details come back; the paged query below, without it, returns
        // an empty collection rather than null.
        Assert.Equal(2, (await svc.ListAllAsync(app, new RoyaltyFundQueryModel { GetDetails = true })).Single().RoyaltyFundDetails.Count);
        Assert.Empty((await svc.GetAllAsync(app, new RoyaltyFundQueryModel())).Content.Single().RoyaltyFundDetails);

        Assert.Equal("NotPermitUpdateRoyaltyFundDetail", (await Assert.ThrowsAsync<ArgumentException>(() => svc.DeleteDetailAsync(app, fund.Id, details[1].Id, other))).Message);
        Assert.Single(await svc.DeleteDetailAsync(app, fund.Id, details[1].Id, TestHost.Actor));
        stored = await svc.FindAsync(app, fund.Id);
        // Deleting the second detail (2.5, 300) drops the totals back to the first detail's 2.0
        // and 150.
        Assert.Equal((2.0, 150.0), (stored.TotalRoyaltyCoefficient, stored.TotalAmount));

        var unknown = Guid.NewGuid();
        // Each detail call on an unknown fund must fail the same way, whatever detail id is
        // passed.
        foreach (var call in new Func<Task>[]
                 {
                     () => svc.SaveDetailAsync(app, unknown, update, TestHost.Actor), () => svc.GetDetailAsync(app, unknown, details[0].Id),
                     () => svc.DeleteDetailAsync(app, unknown, details[0].Id, TestHost.Actor)
                 })
            Assert.Equal("RoyaltyFundNotFound", (await Assert.ThrowsAsync<ArgumentException>(call)).Message);
    }
}
