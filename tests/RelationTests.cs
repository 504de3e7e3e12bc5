/*
 * Runs the article relation service against the module's database. Saving assigns ids and upserts
 * on article, object and relation type within one application. Listing, paging, counting and
 * finding read the relations back, deletes return what they removed, and every query filter is
 * checked on its own. Each test uses a new application and new article ids, so rows from other
 * tests stay out of its results.
 */
using GALREVAN.Framework.Entities;
using ArticleObjectRelationDeleteModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelationDeleteModel;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.Portal.Common;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>Article relations in the module's database.</summary>
public class RelationTests
{
    /// <summary>
    /// The order number also names the object, through ObjectCode and RelatedObj2.ObjectName, so
    /// assertions can pick a relation by its order; the title goes into RelatedObj.ObjectName.
    /// </summary>
    private static ArticleObjectRelationRequestModel Rel(Guid article, string type, int order, string title = "A title") => new()
    {
        ArticleId = article, ObjectId = Guid.NewGuid(), ObjectCode = "code-" + order, RelationType = type, Order = order,
        RelatedObj = new RelatedObj { ObjectName = title, ObjectContent = "Storm warnings" },
        RelatedObj2 = new RelatedObj { ObjectName = "Object " + order, ObjectCode = "code-" + order }
    };

    /// <summary>
    /// Gives the article, object and type triple that deletes match on; passing objectId builds a
    /// pair that was never saved.
    /// </summary>
    private static ArticleObjectRelation Pair(ArticleObjectRelationRequestModel x, Guid? objectId = null) =>
        new() { ArticleId = x.ArticleId, ObjectId = objectId ?? x.ObjectId, RelationType = x.RelationType };

    [Fact]
    public async Task Relations_of_an_article_are_saved_listed_paged_counted_found_and_deleted()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IArticleCategoryRelationService>();
        var app = Guid.NewGuid();
        var article = Guid.NewGuid();
        var category = Rel(article, "Article-Category", 2);
        var newsEvent = Rel(article, "Article-Event", 1);

        var saved = (await svc.SaveAsync(app, new[] { category, newsEvent }, TestHost.Actor)).ToList();

        Assert.All(saved, x => Assert.True(x.Id > 0));
        var byArticle = new ArticleObjectRelationQueryModel { ArticleIds = new[] { article } };
        // Listing sorts by Order ascending by default, so the event (order 1) precedes the
        // category (order 2) even though it was passed second.
        Assert.Equal(new[] { newsEvent.ObjectId, category.ObjectId }, (await svc.ListAllAsync(app, byArticle)).Select(x => x.ObjectId));
        Assert.Equal(2, (await svc.GetByArticleAsync(app, article)).Count());
        var page = await svc.GetAllAsync(app, new ArticleObjectRelationQueryModel { ArticleIds = new[] { article }, CurrentPage = 2, PageSize = 1 });
        // Page 2 of size 1 over two rows gives two records in total, two pages and one row on this
        // page: the category, which has the higher order.
        Assert.Equal((2, 2, 1), (page.TotalRecords, page.TotalPages, page.NumberOfRecords));
        Assert.Equal(category.ObjectId, Assert.Single(page.Content).ObjectId);
        Assert.Equal(2, await svc.GetCountAsync(app, byArticle));
        Assert.Equal("Object 1", (await svc.FindAsync(app, article, newsEvent.ObjectId)).RelatedObj2.ObjectName);

        // DeleteAsync returns the relation it removed; DeleteByArticleAsync below returns all that
        // remained, here only the category.
        Assert.Equal(newsEvent.ObjectId, (await svc.DeleteAsync(app, article, newsEvent.ObjectId)).ObjectId);
        Assert.Null(await svc.FindAsync(app, article, newsEvent.ObjectId));
        Assert.Equal(category.ObjectId, Assert.Single(await svc.DeleteByArticleAsync(app, article)).ObjectId);
        Assert.Equal(0, await svc.GetCountAsync(app, byArticle));
    }

    [Fact]
    public async Task Delete_model_stops_at_the_first_missing_pair_keeping_earlier_deletes()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IArticleCategoryRelationService>();
        var app = Guid.NewGuid();
        var article = Guid.NewGuid();
        var first = Rel(article, "Article-Category", 1);
        var last = Rel(article, "Article-Category", 2);
        await svc.SaveAsync(app, new[] { first, last }, TestHost.Actor);

        // Relation type is part of the key: the right article and object under another type count
        // as missing.
        var wrongType = new ArticleObjectRelationDeleteModel { ObjectRelations = new[] { new ArticleObjectRelation { ArticleId = article, ObjectId = last.ObjectId, RelationType = "Article-Event" } } };
        Assert.Contains("ArticleRelationNotFound", (await Assert.ThrowsAsync<Exception>(() => svc.DeleteAsync(app, wrongType))).Message);
        // Pairs are handled in turn: first is deleted, the second pair is unknown and throws, and
        // last is never reached, so it survives.
        var model = new ArticleObjectRelationDeleteModel { ObjectRelations = new[] { Pair(first), Pair(first, Guid.NewGuid()), Pair(last) } };
        var error = await Assert.ThrowsAsync<Exception>(() => svc.DeleteAsync(app, model));

        Assert.Contains("ArticleRelationNotFound", error.Message);
        Assert.Null(await svc.FindAsync(app, article, first.ObjectId));
        Assert.NotNull(await svc.FindAsync(app, article, last.ObjectId));
        Assert.Single(await svc.DeleteAsync(app, new ArticleObjectRelationDeleteModel { ObjectRelations = new[] { Pair(last) } }));
    }

    [Fact]
    public async Task Save_upserts_by_article_object_and_type_within_the_application()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IArticleCategoryRelationService>();
        var app = Guid.NewGuid();
        var article = Guid.NewGuid();
        var relation = Rel(article, "Article-Category", 1);
        var id = (await svc.SaveAsync(app, relation, TestHost.Actor)).Id;

        relation.Order = 7;
        // Same article, object and type, so the save updates the existing row, keeping its Id and
        // taking order 7.
        var updated = await svc.SaveAsync(app, relation, TestHost.Actor);
        var sameObjectOtherType = Rel(article, "Article-Highlight-Category", 1);
        sameObjectOtherType.ObjectId = relation.ObjectId;
        await svc.SaveAsync(app, sameObjectOtherType, TestHost.Actor);
        // The same relation under another application is stored apart and does not appear in this
        // application's list below.
        await svc.SaveAsync(Guid.NewGuid(), relation, TestHost.Actor);

        Assert.Equal((id, 7), (updated.Id, updated.Order));
        var stored = (await svc.GetByArticleAsync(app, article)).ToList();
        Assert.Equal(2, stored.Count);
        Assert.Equal(7, stored.Single(x => x.Id == id).Order);
    }

    [Fact]
    public async Task Query_applies_each_filter_it_is_given()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<IArticleCategoryRelationService>();
        var app = Guid.NewGuid();
        var article = Guid.NewGuid();
        // Item i gets PublishOnDate day+i, PublishStartDate now+(i-1) days and PublishEndDate
        // day+10+i. Item 1 is the only event and the only unpublished one, item 2 belongs to
        // another article, and only item 0 is titled "Storm in Hue".
        var day = new DateTime(2024, 3, 10, 8, 0, 0);
        var rels = Enumerable.Range(0, 3).Select(i =>
        {
            var x = Rel(i == 2 ? Guid.NewGuid() : article, i == 1 ? "Article-Event" : "Article-Category", i, i == 0 ? "Storm in Hue" : "Calm");
            (x.IsPublish, x.PublishOnDate, x.PublishStartDate, x.PublishEndDate) = (i != 1, day.AddDays(i), DateTime.UtcNow.AddDays(i - 1), day.AddDays(10 + i));
            return x;
        }).ToList();
        await svc.SaveAsync(app, rels, TestHost.Actor);
        // Reduces each result to its Order, with -1 for null, so both membership and sequence are
        // compared.
        async Task<int[]> Orders(ArticleObjectRelationQueryModel q) => (await svc.ListAllAsync(app, q)).Select(x => x.Order ?? -1).ToArray();

        // An empty ArticleIds array applies no article filter and returns all three.
        Assert.Equal(new[] { 0, 1, 2 }, await Orders(new ArticleObjectRelationQueryModel { ArticleIds = Array.Empty<Guid>() }));
        Assert.Equal(new[] { 0, 1 }, await Orders(new ArticleObjectRelationQueryModel { ArticleIds = new[] { article } }));
        Assert.Equal(new[] { 1, 2 }, await Orders(new ArticleObjectRelationQueryModel { ObjectIds = new[] { rels[1].ObjectId, rels[2].ObjectId } }));
        Assert.Equal(new[] { 2 }, await Orders(new ArticleObjectRelationQueryModel { ObjectCodes = new[] { "code-2" } }));
        Assert.Equal(new[] { 1 }, await Orders(new ArticleObjectRelationQueryModel { RelationType = "Article-Event" }));
        Assert.Equal(new[] { 0, 2 }, await Orders(new ArticleObjectRelationQueryModel { IsPublish = true }));
        // Keeps relations whose start date has come: item 0 started a day ago and item 1 at save
        // time, while item 2 starts tomorrow.
        Assert.Equal(new[] { 0, 1 }, await Orders(new ArticleObjectRelationQueryModel { IsGetPublishStartDate = true }));
        // Matched by calendar day: midnight of day+1 selects item 1, published at 08:00 on that
        // day.
        Assert.Equal(new[] { 1 }, await Orders(new ArticleObjectRelationQueryModel { PublishOnDate = day.Date.AddDays(1) }));
        // From and To bounds are inclusive: day+1 at 08:00 equals item 1's PublishOnDate, and both
        // filters keep it.
        Assert.Equal(new[] { 1, 2 }, await Orders(new ArticleObjectRelationQueryModel { PublishOnDateFrom = day.AddDays(1) }));
        Assert.Equal(new[] { 0, 1 }, await Orders(new ArticleObjectRelationQueryModel { PublishOnDateTo = day.AddDays(1) }));
        // Also matched by day, since item 2's start was set a moment before this query's now+1
        // day.
        Assert.Equal(new[] { 2 }, await Orders(new ArticleObjectRelationQueryModel { PublishStartDate = DateTime.UtcNow.AddDays(1) }));
        Assert.Equal(new[] { 1, 2 }, await Orders(new ArticleObjectRelationQueryModel { PublishStartDateFrom = DateTime.UtcNow.AddHours(-1) }));
        Assert.Equal(new[] { 0 }, await Orders(new ArticleObjectRelationQueryModel { PublishStartDateTo = DateTime.UtcNow.AddHours(-1) }));
        Assert.Equal(new[] { 0 }, await Orders(new ArticleObjectRelationQueryModel { PublishEndDate = day.Date.AddDays(10) }));
        Assert.Equal(new[] { 1, 2 }, await Orders(new ArticleObjectRelationQueryModel { PublishEndDateFrom = day.AddDays(11), PublishEndDateTo = day.AddDays(12) }));
        // Only item 0 matches even though every ObjectContent holds "Storm warnings", so the
        // filter reads the title, and the next line shows it ignores case.
        Assert.Equal(new[] { 0 }, await Orders(new ArticleObjectRelationQueryModel { ArticleTitle = "Storm" }));
        Assert.Equal(new[] { 0 }, await Orders(new ArticleObjectRelationQueryModel { ArticleTitle = "sTORM" }));
        // A leading minus sorts by Order descending.
        Assert.Equal(new[] { 2, 1, 0 }, await Orders(new ArticleObjectRelationQueryModel { Sort = "-Order" }));
    }
}
