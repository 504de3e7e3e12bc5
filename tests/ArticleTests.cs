/*
 * Drives the article service through the test host: saving, reading, patching, querying, deleting,
 * locking, royalty funds, page-view rollups and saving without relations. Each test gets a fresh
 * application id, so rows written by other tests never reach its counts or pages. Every service is
 * resolved through Get, which opens a new DI scope per call and keeps it until Dispose. Article
 * relations, including the main-category one, appear only after a background job has run, so any
 * test that counts relations polls first. The logging and search-index services are cast to their
 * concrete types so the tests can read the events and items they recorded.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Business;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.NewsMng.Business.Models;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using GALREVAN.Portal.Common;
using GALREVAN.SearchService.Business;
using GALREVAN.TrackingMng.Business;
using GALREVAN.TrackingMng.Entities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>IArticleService through the module as the host joins it.</summary>
public sealed class ArticleTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test gets its own
    /// application id and sees only its own data.
    /// </summary>
    private readonly Guid _app = Guid.NewGuid();
    /// <summary>
    /// Holds every scope opened by Get, so services resolved earlier in a test stay usable until
    /// Dispose releases them all at the end.
    /// </summary>
    private readonly List<IServiceScope> _scopes = new();

    /// <summary>Each call gets a scope of its own, as each request of the host does.</summary>
    private T Get<T>()
    {
        // The scope is stored before the service is resolved, so it outlives this call;
        // workContents in the create test, for example, is reused across later saves.
        _scopes.Add(TestHost.Scope());
        return _scopes[^1].Get<T>();
    }

    /// <summary>
    /// Each access resolves the service again from a new scope, so two uses in one expression do
    /// not share a service instance.
    /// </summary>
    private IArticleService Articles => Get<IArticleService>();

    public void Dispose() => _scopes.ForEach(x => x.Dispose());

    /// <summary>
    /// Saves a category node of type "news-category" whose code, name and display name are all the
    /// given code, which lets later calls look it up by that code as an alias.
    /// </summary>
    private Task<CategoryResponseModel> Category(string code) => Get<ICategoryService>().SaveAsync(_app,
        new CategoryUpdateRequestModel { Code = code, Name = code, DisplayName = code, Type = "news-category" }, TestHost.Actor);

    /// <summary>
    /// Builds a relation of the given type to id, and RelatedObj2 repeats the same id as a string
    /// with the code "code-" followed by that id.
    /// </summary>
    private static ArticleObjectRelation Link(string type, Guid id) => new()
    {
        ObjectId = id, RelationType = type, RelatedObj2 = new RelatedObj { ObjectId = id.ToString(), ObjectCode = "code-" + id }
    };

    private Task<ArticleResponseModel> Save(ArticleUpdateRequestModel article) => Articles.SaveAsync(_app, article, false, TestHost.Actor);

    /// <summary>
    /// Returns null for ids that are unknown or deleted, which the delete test relies on.
    /// </summary>
    private Task<ArticleResponseModel> Find(Guid id) => Articles.FindAsync(_app, id);

    /// <summary>Waits for the relation job: the main-category relation is written by it.</summary>
    private async Task<List<ArticleObjectRelation>> RelationsAfterJob(Guid id, int count)
    {
        ArticleResponseModel found = null;
        // found is assigned inside the predicate, so the poll result that met the count is
        // returned without another read.
        await TestHost.WaitUntil(async () => (found = await Find(id)).ObjectRelations.Count() == count);
        return found.ObjectRelations.ToList();
    }

    /// <summary>
    /// Filters the concrete LoggingService's recorded events to one object and one action, so tests
    /// can check how many events a save or delete wrote.
    /// </summary>
    private IEnumerable<TrackedEvent> Events(Guid id, ActionEvent action) =>
        ((LoggingService)Get<ILoggingService>()).Events.Where(x => x.ObjectId == id.ToString() && x.ActionEvent == action);

    [Fact]
    public async Task Create_read_update_and_batch_save()
    {
        var category = await Category("sport");
        // This article is saved first so the next one can point at it with an Article-Article
        // relation.
        var other = await Save(new ArticleUpdateRequestModel { Title = "Other", SeoUri = "other" });

        var created = await Save(new ArticleUpdateRequestModel
        {
            Title = "Hello", SeoUri = "hello", Lead = "Lead", ArticleContent = "<p>Body</p>", Source = "Agency",
            SeoTitle = "Seo", NumberOfLike = 3, WorkflowState = "draft", MainCategoryId = category.Id,
            ObjectRelations = new[] { Link("Article-Article", other.Id) }
        });

        // Two relations are expected: the Article-Article link from the request and the
        // Article-Category relation built from MainCategoryId, which is the one flagged
        // IsMainCategory.
        var relations = await RelationsAfterJob(created.Id, 2);
        Assert.True(relations.Single(x => x.RelationType == "Article-Category").IsMainCategory);
        Assert.Equal(other.Id, relations.Single(x => x.RelationType == "Article-Article").ObjectId);
        var found = await Find(created.Id);
        // MainCategoryAlias is expected to be the category's code, "sport".
        Assert.Equal(("Hello", "Lead", "<p>Body</p>", "Agency", "Seo", 3, category.Id, "sport"),
            (found.Title, found.Lead, found.ArticleContent, found.Source, found.SeoTitle, found.NumberOfLike, found.MainCategoryId, found.MainCategoryAlias));
        Assert.Equal(created.Id, (await Articles.FindByUriAsync(_app, "hello")).Id);
        // Creating the article is expected to write exactly one UPDATE event.
        Assert.Single(Events(created.Id, ActionEvent.UPDATE));
        var workContents = Get<IWorkContentService>();
        // The first stored version has SortOrder 0. The resave below adds a version with SortOrder
        // 1, and its Name carries the new title.
        Assert.Equal(0, (await workContents.FindLastestByNodeAsync(_app, created.Id)).SortOrder);

        await Save(new ArticleUpdateRequestModel { Id = created.Id, Title = "Hello again", SeoUri = "hello", WorkflowState = "review" });

        found = await Find(created.Id);
        Assert.Equal(("Hello again", "review"), (found.Title, found.WorkflowState));
        var version = await workContents.FindLastestByNodeAsync(_app, created.Id);
        Assert.Equal(("Hello again", 1), (version.Name, version.SortOrder));

        // The batch overload takes two flags, both false here. Titles are expected back as A then
        // B, the same order as the ids that are passed in.
        var batch = await Articles.SaveAsync(_app, new[]
        {
            new ArticleUpdateRequestModel { Title = "A", SeoUri = "a" }, new ArticleUpdateRequestModel { Title = "B", SeoUri = "b" }
        }, false, false, TestHost.Actor);
        Assert.Equal(new[] { "A", "B" }, (await Articles.GetArticlesByIds(_app, batch.Select(x => x.Id))).Select(x => x.Title));
    }

    [Fact]
    public async Task Royalty_fund_follows_the_publish_state()
    {
        var funds = Get<IRoyaltyFundService>();
        // Saving an article with Status Published and IsPublish true creates its royalty fund.
        var published = await Save(new ArticleUpdateRequestModel { Title = "Pub", SeoUri = "pub", Status = StatusEnum.Published, IsPublish = true });

        var fund = await funds.FindByArticleAsync(_app, published.Id);
        // The fund keeps its own status, WaitingForPublish. ArticleIsPublish and ArticleTitle are
        // copied from the article.
        Assert.Equal((true, StatusEnum.WaitingForPublish, "Pub"), (fund.ArticleIsPublish, fund.StatusObj, fund.ArticleTitle));
        await funds.SaveDetailAsync(_app, fund.Id, new RoyaltyFundDetailUpdateRequestModel { TotalAmount = 100 }, TestHost.Actor);
        // Resaving the published article must keep the TotalAmount of 100 that was set through the
        // fund detail.
        await Save(new ArticleUpdateRequestModel { Id = published.Id, Title = "Pub", SeoUri = "pub", Status = StatusEnum.Published, IsPublish = true });
        Assert.Equal(100, (await funds.FindByArticleAsync(_app, published.Id)).TotalAmount);

        // A draft save keeps the same fund but turns its ArticleIsPublish flag off. An article
        // that was never published gets no fund at all.
        await Save(new ArticleUpdateRequestModel { Id = published.Id, Title = "Pub", SeoUri = "pub", Status = StatusEnum.Draft });

        var cleared = await funds.FindByArticleAsync(_app, published.Id);
        Assert.Equal((fund.Id, false), (cleared.Id, cleared.ArticleIsPublish));
        var draft = await Save(new ArticleUpdateRequestModel { Title = "Draft", SeoUri = "draft" });
        Assert.Null(await funds.FindByArticleAsync(_app, draft.Id));
    }

    [Fact]
    public async Task Patch_keeps_other_fields_and_replaces_one_relation_group()
    {
        var category = await Category("news");
        var oldLink = Guid.NewGuid();
        var article = await Save(new ArticleUpdateRequestModel
        {
            Title = "Before", SeoUri = "patched", Lead = "Lead", Source = "Source", SeoKeywords = "k", ConstraintCount = 2,
            WorkflowStateColor = "red", MainCategoryId = category.Id, ObjectRelations = new[] { Link("Article-Link", oldLink) },
            IsSearchable = true, PublisherName = "Desk", MetadataContentObj = new List<MetaField> { new() { FieldName = "k", FieldValues = "v" } }
        });
        // The test waits for the link and the category relation before patching, so the patch
        // works on stored relations.
        await RelationsAfterJob(article.Id, 2);

        // This patch carries only Id and Title. The assertions below expect every other field, the
        // metadata and the main category to stay as they were.
        await Articles.PatchUpdateAsync(_app, new ArticlePatchRequestModel { Id = article.Id, Title = "After" }, TestHost.Actor);

        var found = await Find(article.Id);
        Assert.Equal(("After", "Lead", "Source", "k", 2, "red", category.Id),
            (found.Title, found.Lead, found.Source, found.SeoKeywords, found.ConstraintCount, found.WorkflowStateColor, found.MainCategoryId));
        Assert.Equal((true, "Desk", "v"), (found.IsSearchable, found.PublisherName, found.MetadataContentObj.Single().FieldValues));

        var newLink = Guid.NewGuid();
        // IsModifyRelatedLink with RelatedLinks replaces the Article-Link group only: the old link
        // is dropped and the category relation stays. The same patch sets HasAttachment and
        // replaces the metadata value with "w".
        await Articles.PatchUpdateAsync(_app, new ArticlePatchRequestModel
        {
            Id = article.Id, IsModifyRelatedLink = true, RelatedLinks = new[] { Link("Article-Link", newLink) },
            HasAttachment = 1, MetadataContentObj = new List<MetaField> { new() { FieldName = "k", FieldValues = "w" } }
        }, TestHost.Actor);

        // The test polls because the new relations are written by the job. It compares the sorted
        // object ids with the category id plus the new link.
        await TestHost.WaitUntil(async () => (await Find(article.Id)).ObjectRelations.Select(x => x.ObjectId).OrderBy(x => x)
            .SequenceEqual(new[] { category.Id, newLink }.OrderBy(x => x)));
        found = await Find(article.Id);
        Assert.Equal((1, "w"), (found.HasAttachment, found.MetadataContentObj.Single().FieldValues));
        // Patching an unknown id is expected to throw ArgumentException with the message
        // "ArticleNotFound".
        var error = await Assert.ThrowsAsync<ArgumentException>(() =>
            Articles.PatchUpdateAsync(_app, new ArticlePatchRequestModel { Id = Guid.NewGuid(), Title = "x" }, TestHost.Actor));
        Assert.Equal("ArticleNotFound", error.Message);
    }

    [Fact]
    public async Task Query_filters_paging_and_stripped_list_fields()
    {
        var alpha = await Save(new ArticleUpdateRequestModel
        {
            Title = "Alpha news", SeoUri = "alpha", IsPublish = true, ArticleContent = "body", ACLObject = new ACLObject(),
            LabelsObjs = new List<LabelsObj> { new() { Label = "hot" } }, ObjectRelations = new[] { Link("Article-Link", Guid.NewGuid()) }
        });
        var sport = await Category("sport");
        var beta = await Save(new ArticleUpdateRequestModel { Title = "Beta news", SeoUri = "beta", MainCategoryId = sport.Id });
        var gamma = await Save(new ArticleUpdateRequestModel { Title = "Gamma news", SeoUri = "gamma", IsPublish = true, MainCategoryId = sport.Id });
        var delta = await Save(new ArticleUpdateRequestModel { Title = "Delta", SeoUri = "delta", MainCategoryId = sport.Id });

        // Published articles containing "NEWS" are alpha and gamma, which shows the text match
        // ignores case. With PageSize 1 that gives 2 records on 2 pages, and page 2 holding gamma
        // means alpha sorts before it.
        var page = await Articles.GetAllAsync(_app, new ArticleQueryModel { IsPublish = true, FullTextSearch = "NEWS", PageSize = 1, CurrentPage = 2 });
        Assert.Equal((2, 2, gamma.Id), (page.TotalRecords, page.TotalPages, Assert.Single(page.Content).Id));
        // The count counts only published articles, alpha and gamma, so 2.
        Assert.Equal(2, await Articles.GetCountAsync(_app, new ArticleQueryModel { IsPublish = true }));
        // The MainCategoryId filter is checked only after each sport article's category relation
        // exists.
        foreach (var id in new[] { beta.Id, gamma.Id, delta.Id })
            await RelationsAfterJob(id, 1);
        // Three records with PageSize 2 leave one item on page 2. Which article lands there is not
        // fixed, so the test checks membership.
        var inSport = await Articles.GetAllAsync(_app, new ArticleQueryModel { MainCategoryId = sport.Id, PageSize = 2, CurrentPage = 2 });
        Assert.Equal(3, inSport.TotalRecords);
        Assert.Contains(Assert.Single(inSport.Content).Id, new[] { beta.Id, gamma.Id, delta.Id });
        Assert.Empty((await Articles.GetAllAsync(_app, new ArticleQueryModel { MainCategoryId = (await Category("none")).Id })).Content);

        // Only alpha has the label "hot". List results are expected to leave out ArticleContent,
        // LabelsObjs and ACLObject.
        var listed = Assert.Single(await Articles.ListAllAsync(_app, new ArticleQueryModel { Labels = new List<string> { "hot" } }));
        Assert.Equal((alpha.Id, null, null, null), (listed.Id, listed.ArticleContent, (object)listed.LabelsObjs, (object)listed.ACLObject));
        // The Get* flags bring labels, ACL and relations back into paged results, while
        // ArticleContent is still left out.
        var asked = Assert.Single((await Articles.GetAllAsync(_app, new ArticleQueryModel
        {
            ListId = new[] { alpha.Id }, GetLabelsObjs = true, GetAclObject = true, GetObjectRelations = true
        })).Content);
        Assert.Equal((null, "hot", 1), (asked.ArticleContent, asked.LabelsObjs.Single().Label, asked.ObjectRelations.Count()));
        Assert.NotNull(asked.ACLObject);

        // GetArticlesByIds returns full content. Ordered by title, alpha has "body" and beta has
        // none.
        var byIds = await Articles.GetArticlesByIds(_app, new[] { beta.Id, alpha.Id });
        Assert.Equal(new[] { "body", null }, byIds.OrderBy(x => x.Title).Select(x => x.ArticleContent));
    }

    [Fact]
    public async Task Uri_availability()
    {
        var article = await Save(new ArticleUpdateRequestModel { Title = "Taken", SeoUri = "taken" });

        // A uri is available when no article uses it, or when the article using it is the one
        // given. Guid.Empty counts as a new article, so a taken uri is refused for it.
        Assert.True(await Articles.IsUriAvailable(_app, "free", Guid.Empty));
        Assert.True(await Articles.IsUriAvailable(_app, "taken", article.Id));
        Assert.False(await Articles.IsUriAvailable(_app, "taken", Guid.NewGuid()));
        Assert.False(await Articles.IsUriAvailable(_app, "taken", Guid.Empty));
    }

    [Fact]
    public async Task Published_articles_only()
    {
        var draft = await Save(new ArticleUpdateRequestModel { Title = "Draft", SeoUri = "d" });
        var published = await Save(new ArticleUpdateRequestModel { Title = "Published", SeoUri = "p", IsPublish = true });

        // Only the published article is listed. On the concrete service, FindPublishedArticleAsync
        // returns null for drafts and for unknown ids.
        Assert.Equal(published.Id, Assert.Single((await Articles.GetPublishedArticlesAsync(_app, new PublishedArticleQueryModel())).Content).Id);
        var service = (ArticleService)Articles;
        Assert.Null(await service.FindPublishedArticleAsync(_app, draft.Id));
        Assert.Null(await service.FindPublishedArticleAsync(_app, Guid.NewGuid()));
        Assert.Equal(published.Id, (await service.FindPublishedArticleAsync(_app, published.Id)).Id);
    }

    [Fact]
    public async Task Articles_by_category_alias_and_news_event()
    {
        var category = await Category("tech");
        var empty = await Category("empty");
        var newsEvent = Guid.NewGuid();
        var published = await Save(new ArticleUpdateRequestModel
        {
            Title = "Published", SeoUri = "p", IsPublish = true, MainCategoryId = category.Id,
            ObjectRelations = new[] { Link("Article-Event", newsEvent) }
        });
        var draft = await Save(new ArticleUpdateRequestModel { Title = "Draft", SeoUri = "d", MainCategoryId = category.Id });
        var third = await Save(new ArticleUpdateRequestModel
        {
            Title = "Third", SeoUri = "t", MainCategoryId = category.Id, ObjectRelations = new[] { Link("Article-Event", newsEvent) }
        });
        // Expected counts: the published and third articles each have a category plus an event
        // relation, and the draft has only its category.
        await RelationsAfterJob(published.Id, 2);
        await RelationsAfterJob(draft.Id, 1);
        await RelationsAfterJob(third.Id, 2);
        var inCategory = new[] { published.Id, draft.Id, third.Id }.OrderBy(x => x);

        // The PublishedArticleQueryModel overload returns only the published article. The count
        // overload and the relation-query overloads, by id or by the alias "tech", return all
        // three articles, drafts included.
        Assert.Equal(published.Id, Assert.Single((await Articles.GetArticlesByCategoryAsync(_app, category.Id, new PublishedArticleQueryModel())).Content).Id);
        Assert.Equal(inCategory, (await Articles.GetArticlesByCategoryAsync(_app, category.Id, 10)).Content.Select(x => x.Id).OrderBy(x => x));
        Assert.Equal(inCategory, (await Articles.GetArticlesByCategoryAsync(_app, "tech", new ArticleObjectRelationQueryModel())).Content.Select(x => x.Id).OrderBy(x => x));
        Assert.Equal(inCategory, (await Articles.GetArticleIdsByCategoryAsync(_app, category.Id, new ArticleObjectRelationQueryModel())).OrderBy(x => x));
        // Both articles linked to the event are returned, whatever their publish state.
        Assert.Equal(new[] { published.Id, third.Id }.OrderBy(x => x), (await Articles.GetArticlesByNewsEventAsync(_app, newsEvent, new ArticleObjectRelationQueryModel())).Content.Select(x => x.Id).OrderBy(x => x));

        // Three records with PageSize 2 make 2 pages. Page 1 and page 2 together must hold each
        // article exactly once.
        var secondPage = await Articles.GetArticlesByCategoryAsync(_app, category.Id, new ArticleObjectRelationQueryModel { PageSize = 2, CurrentPage = 2 });
        var firstPage = await Articles.GetArticlesByCategoryAsync(_app, category.Id, new ArticleObjectRelationQueryModel { PageSize = 2, CurrentPage = 1 });
        Assert.Equal((2, 2, 3), (secondPage.CurrentPage, secondPage.TotalPages, secondPage.TotalRecords));
        Assert.Equal(inCategory, firstPage.Content.Concat(secondPage.Content).Select(x => x.Id).OrderBy(x => x));
        // Two event articles with PageSize 1 make 2 pages, with one item on page 2.
        var eventPage = await Articles.GetArticlesByNewsEventAsync(_app, newsEvent, new ArticleObjectRelationQueryModel { PageSize = 1, CurrentPage = 2 });
        Assert.Equal((2, 2, 2, 1), (eventPage.CurrentPage, eventPage.TotalPages, eventPage.TotalRecords, eventPage.Content.Count()));

        // A category with no articles gives empty content through the id, published and alias
        // overloads.
        Assert.Empty((await Articles.GetArticlesByCategoryAsync(_app, empty.Id, new ArticleObjectRelationQueryModel())).Content);
        Assert.Empty((await Articles.GetArticlesByCategoryAsync(_app, empty.Id, new PublishedArticleQueryModel())).Content);
        Assert.Empty((await Articles.GetArticlesByCategoryAsync(_app, "empty", new ArticleObjectRelationQueryModel())).Content);
    }

    [Fact]
    public async Task Delete_single_and_batch()
    {
        var category = await Category("gone");
        var first = await Save(new ArticleUpdateRequestModel { Title = "First", SeoUri = "first", MainCategoryId = category.Id });
        var second = await Save(new ArticleUpdateRequestModel { Title = "Second", SeoUri = "second" });
        var third = await Save(new ArticleUpdateRequestModel { Title = "Third", SeoUri = "third" });
        await RelationsAfterJob(first.Id, 1);

        // Delete returns the removed models. The batch delete returns them in the order of the ids
        // given.
        Assert.Equal("First", (await Articles.DeleteAsync(_app, first.Id, TestHost.Actor)).Title);
        Assert.Equal(new[] { "Second", "Third" }, (await Articles.DeleteAsync(_app, new[] { second.Id, third.Id }, TestHost.Actor)).Select(x => x.Title));

        // Each deleted article is expected to be gone from Find and to have exactly one DELETE
        // event.
        foreach (var id in new[] { first.Id, second.Id, third.Id })
        {
            Assert.Null(await Find(id));
            Assert.Single(Events(id, ActionEvent.DELETE));
        }

        // Deleting the article also removes its category relations.
        Assert.Empty(await Get<IArticleCategoryRelationService>().GetByArticleAsync(_app, first.Id));
    }

    [Fact]
    public async Task Lock_unlock_and_take_over_after_the_lock_time()
    {
        var article = await Save(new ArticleUpdateRequestModel { Title = "Locked", SeoUri = "locked" });
        var other = new RequestUser { UserId = Guid.NewGuid() };
        // Reports who holds the lock only while IsLocking is true, and null otherwise.
        async Task<Guid?> LockedBy() => (await Find(article.Id)) is { IsLocking: true } found ? found.LastLockedByUserID : null;

        // The first check by the actor reports IsLocking and records the actor as holder. The
        // record is awaited by polling.
        Assert.True((await Articles.CheckLockAsync(_app, article.Id, TestHost.Actor)).IsLocking);
        await TestHost.WaitUntil(async () => await LockedBy() == TestHost.Actor.UserId);

        // A second check by the same user reports false and clears the holder.
        Assert.False((await Articles.CheckLockAsync(_app, article.Id, TestHost.Actor)).IsLocking);
        Assert.Null(await LockedBy());

        await Articles.CheckLockAsync(_app, article.Id, TestHost.Actor);
        await TestHost.WaitUntil(async () => await LockedBy() == TestHost.Actor.UserId);
        // While the actor holds the lock, another user's check reports IsLocking true.
        Assert.True((await Articles.CheckLockAsync(_app, article.Id, other)).IsLocking);

        // After this delay, which the test's name ties to the lock time, the other user's check is
        // expected to make that user the holder.
        await Task.Delay(TimeSpan.FromSeconds(3.5));
        Assert.True((await Articles.CheckLockAsync(_app, article.Id, other)).IsLocking);
        await TestHost.WaitUntil(async () => await LockedBy() == other.UserId);
    }

    [Fact]
    public async Task Page_views_of_a_day_go_to_metadata_and_the_search_index()
    {
        var first = await Save(new ArticleUpdateRequestModel { Title = "First", SeoUri = "first" });
        var second = await Save(new ArticleUpdateRequestModel { Title = "Second", SeoUri = "second" });
        var day = new DateTime(2026, 3, 1);
        // Builds one tracking row per object per day, with an id made of the object id and the
        // date as yyyyMMdd.
        ObjectTrackingEntity Row(Guid id, DateTime date, int views) => new()
        {
            Id = $"{id}-{date:yyyyMMdd}", ObjectId = id.ToString(), ObjectType = "news-article", CreatedOnDate = date, PageViews = views
        };
        // The first article has 3 views on the day before and 5 on the day. The second has 7 on
        // the day.
        await Get<IObjectTrackingService>().SaveAsync(_app, new[] { Row(first.Id, day.AddDays(-1), 3), Row(first.Id, day, 5), Row(second.Id, day, 7) }, TestHost.Actor);

        var updated = await Articles.UpdatePageViewsAsync(_app, day, TestHost.Actor);

        // The first article is expected at 8, which is 3 plus 5, so its earlier row counts too.
        // The second stays at 7.
        Assert.Equal(new[] { (first.Id, (int?)8), (second.Id, 7) }, updated.Select(x => (x.Id, x.PageViews)).OrderByDescending(x => x.PageViews));
        Assert.Equal(8, (await Find(first.Id)).PageViews);
        // Reads the concrete index and keeps only items of this test's application.
        var index = (SearchObjectService<ArticleBaseModel>)Get<ISearchObjectService<ArticleBaseModel>>();
        Assert.Equal(new[] { ("First", (int?)8), ("Second", 7) },
            index.Indexed.Where(x => x.ApplicationId == _app).Select(x => (x.Item.Title, x.Item.PageViews)).OrderBy(x => x.Title));
    }

    [Fact]
    public async Task Save_without_relations_leaves_stored_relations()
    {
        var category = await Category("kept");
        var article = await Save(new ArticleUpdateRequestModel
        {
            Title = "Before", SeoUri = "kept", MainCategoryId = category.Id, ObjectRelations = new[] { Link("Article-Link", Guid.NewGuid()) }
        });
        var stored = (await RelationsAfterJob(article.Id, 2)).Select(x => x.ObjectId).OrderBy(x => x);

        // The request sends an empty relation list, yet the stored relations must stay as they
        // were.
        await ((ArticleService)Articles).SaveWithoutArticleRelationsAsync(_app, new ArticleUpdateRequestModel
        {
            Id = article.Id, Title = "After", SeoUri = "kept", WorkflowState = "review", ObjectRelations = new ArticleObjectRelation[0]
        }, TestHost.Actor);

        // A relation job, had one been started, has run by now.
        await Task.Delay(1000);
        var found = await Find(article.Id);
        Assert.Equal("After", found.Title);
        Assert.Equal(stored, found.ObjectRelations.Select(x => x.ObjectId).OrderBy(x => x));
        // The latest work-content version keeps the name "Before", so this save adds no new
        // version even though the title changed.
        Assert.Equal("Before", (await Get<IWorkContentService>().FindLastestByNodeAsync(_app, article.Id)).Name);
    }
}
