/*
 * Checks categories and news events as stored nodes: saving one or many, lookup by id, code and id
 * list, filtered and sorted paging, patching, deleting, and the news-event factory's metadata
 * mapping. Each test opens its own scope and uses a fresh application id, so it sees only its own
 * data. Category builds requests whose name, display name and title all come from the code, which
 * lets expected values be written from codes alone.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NewsMng.Business.Models;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>Categories and news events through the services as the host joins them.</summary>
public class CategoryTests
{
    /// <summary>
    /// The name is the code plus " desk" and the title is "Title " plus the code. The type defaults
    /// to "news-category".
    /// </summary>
    private static CategoryUpdateRequestModel Category(string code, Guid? parentId = null, string type = "news-category", bool? publish = null) =>
        new() { Code = code, Name = code + " desk", DisplayName = code, Title = "Title " + code, Type = type, ParentId = parentId, IsPublish = publish };

    [Fact]
    public async Task Save_single_and_batch_then_find_by_id_code_and_ids()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<ICategoryService>();
        var app = Guid.NewGuid();
        var parent = Category("news");
        parent.SeoUri = "/news";
        parent.PageContentId = Guid.NewGuid();
        parent.IsActive = true;

        var savedParent = await svc.SaveAsync(app, parent, TestHost.Actor);
        // Batch save returns the saved models in request order, so batch[1] is "world".
        var batch = (await svc.SaveAsync(app, new[] { Category("sport", savedParent.Id), Category("world", savedParent.Id) }, TestHost.Actor)).ToList();

        var found = await svc.FindAsync(app, savedParent.Id);
        Assert.Equal(("Title news", "/news", parent.PageContentId, true, true), (found.Title, found.SeoUri, found.PageContentId, found.IsActive, savedParent.IsActive));
        // The category is stored as a node, and that node is not marked deleted.
        Assert.False((await scope.Get<INodeService>().FindAsync(app, savedParent.Id)).IsDeleted);
        Assert.Equal(batch[1].Id, (await svc.FindByCodeAsync(app, "world")).Id);
        // ListByIds returns the two known ids and silently skips the unknown one.
        Assert.Equal(new HashSet<Guid> { savedParent.Id, batch[1].Id }, (await svc.ListByIds(app, new[] { batch[1].Id, savedParent.Id, Guid.NewGuid() })).Select(x => x.Id).ToHashSet());
    }

    [Fact]
    public async Task Page_filters_by_type_parent_publish_and_title_and_sorts_without_direction()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<ICategoryService>();
        var app = Guid.NewGuid();
        var root = await svc.SaveAsync(app, Category("root"), TestHost.Actor);
        await svc.SaveAsync(app, new[] { Category("b-sport", root.Id, publish: true), Category("a-economy", root.Id), Category("other", type: "ArticleCategory") }, TestHost.Actor);

        async Task<string[]> Codes(CategoryQueryModel q) => (await svc.GetAllAsync(app, q)).Content.Select(x => x.Code).ToArray();

        // With no filter, only news-category types come back, in save order. "other" is of type
        // ArticleCategory and is left out.
        Assert.Equal(new[] { "root", "b-sport", "a-economy" }, await Codes(new CategoryQueryModel()));
        Assert.Equal(new[] { "other" }, await Codes(new CategoryQueryModel { Types = new() { "ArticleCategory" } }));
        // The sort text " name " has no direction. It is trimmed and given "+" in place on the
        // query model, so the sort is ascending by name and a-economy comes before b-sport.
        var sorted = new CategoryQueryModel { ParentId = root.Id, Sort = " name " };
        Assert.Equal(new[] { "a-economy", "b-sport" }, await Codes(sorted));
        Assert.Equal("+name", sorted.Sort);
        Assert.Equal(new[] { "b-sport" }, await Codes(new CategoryQueryModel { ParentId = root.Id, IsPublish = true }));
        // The title filter ignores case: "ECONOMY" finds a-economy.
        Assert.Equal(new[] { "a-economy" }, await Codes(new CategoryQueryModel { Title = "ECONOMY" }));
        // Three records with PageSize 2 leave the third in default order, a-economy, on page 2.
        var page = await svc.GetAllAsync(app, new CategoryQueryModel { PageSize = 2, CurrentPage = 2 });
        Assert.Equal((3, "a-economy"), (page.TotalRecords, page.Content.Single().Code));
    }

    [Fact]
    public async Task Patch_changes_given_fields_keeps_the_rest_and_rejects_other_type_or_unknown_id()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<ICategoryService>();
        var app = Guid.NewGuid();
        var category = Category("news");
        category.Order = 5;
        category.SeoUri = "/news";
        category.PageContentCode = "home";
        category.IsSearchable = true;
        category.MetadataContentObjs = new List<MetaField> { new() { FieldName = "k", FieldValues = "v" } };
        var saved = await svc.SaveAsync(app, category, TestHost.Actor);

        // Setting PageContentCode to the empty-guid string stores null. Fields the patch leaves
        // out, including the metadata, keep their values.
        var patched = await svc.PatchUpdateAsync(app, new CategoryPatchRequestModel
        {
            Id = saved.Id, Type = "news-category", Description = "changed", PageContentCode = Guid.Empty.ToString()
        }, TestHost.Actor);

        var stored = await svc.FindAsync(app, saved.Id);
        Assert.Equal("changed", patched.Description);
        Assert.Equal(("changed", "Title news", "news", 5, "/news"), (stored.Description, stored.Title, stored.Code, stored.Order, stored.SeoUri));
        Assert.Null(stored.PageContentCode);
        Assert.True(stored.IsSearchable);
        Assert.Equal("v", Assert.Single(stored.MetadataContentObjs).FieldValues);
        // Metadata sent in a patch replaces the stored value, here from "v" to "w".
        await svc.PatchUpdateAsync(app, new CategoryPatchRequestModel
        {
            Id = saved.Id, Type = "news-category", MetadataContentObjs = new List<MetaField> { new() { FieldName = "k", FieldValues = "w" } }
        }, TestHost.Actor);
        Assert.Equal("w", Assert.Single((await svc.FindAsync(app, saved.Id)).MetadataContentObjs).FieldValues);

        // A Type that does not match the stored category and an unknown id both throw
        // "CategoryNotFound".
        foreach (var bad in new[] { new CategoryPatchRequestModel { Id = saved.Id, Type = "ArticleCategory" }, new CategoryPatchRequestModel { Id = Guid.NewGuid(), Type = "news-category" } })
            Assert.Equal("CategoryNotFound", (await Assert.ThrowsAsync<ArgumentException>(() => svc.PatchUpdateAsync(app, bad, TestHost.Actor))).Message);
    }

    [Fact]
    public async Task Delete_single_and_batch()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<ICategoryService>();
        var app = Guid.NewGuid();
        var saved = (await svc.SaveAsync(app, new[] { Category("a"), Category("b"), Category("c") }, TestHost.Actor)).ToList();

        Assert.Equal("a", (await svc.DeleteAsync(app, saved[0].Id, TestHost.Actor)).Code);
        Assert.Equal(new[] { "b", "c" }, (await svc.DeleteAsync(app, new[] { saved[1].Id, saved[2].Id }, TestHost.Actor)).Select(x => x.Code));
        Assert.Empty(await svc.ListByIds(app, saved.Select(x => x.Id)));
        // Deleting an already deleted category returns null instead of throwing.
        Assert.Null(await svc.DeleteAsync(app, saved[0].Id, TestHost.Actor));
    }

    [Fact]
    public async Task News_event_save_find_page_and_delete()
    {
        using var scope = TestHost.Scope();
        var svc = scope.Get<INewsEventService>();
        var app = Guid.NewGuid();
        // A category is saved in the same application so the event listing can show that it
        // returns only the news event.
        await scope.Get<ICategoryService>().SaveAsync(app, Category("news"), TestHost.Actor);

        var saved = await svc.SaveAsync(app, new NewsEventUpdateRequestModel { Code = "election", Name = "Election", DisplayName = "Election", Title = "Vote" }, TestHost.Actor);

        // Saved events get the type "NewsEvent" and can be found by their code.
        Assert.Equal(("NewsEvent", "Vote"), ((await svc.FindAsync(app, saved.Id)).Type, (await svc.FindByCodeAsync(app, "election")).Title));
        Assert.Equal(saved.Id, (await svc.GetAllAsync(app, new NewsEventQueryModel())).Content.Single().Id);
        await svc.DeleteAsync(app, saved.Id, TestHost.Actor);
        Assert.Null(await svc.FindAsync(app, saved.Id));
    }

    [Fact]
    public async Task News_event_factory_puts_seo_and_page_content_in_metadata_and_reads_them_back()
    {
        using var scope = TestHost.Scope();
        var factory = scope.Get<INewsEventModelFactory>();
        var nodes = scope.Get<INodeService>();
        var app = Guid.NewGuid();
        var request = new NewsEventUpdateRequestModel
        {
            Id = Guid.NewGuid(), Code = "cup", Name = "Cup", Title = "World cup", SeoUri = "/cup", SeoTitle = "Cup 2026",
            PageContentId = Guid.NewGuid(), PageContentUri = "/pages/cup", Order = 3, IsActive = true
        };

        // The factory stores SeoUri and PageContentId as metadata fields on the node and leaves
        // IsDeleted false.
        var node = factory.ConvertToEntity(request);

        Assert.Equal(request.PageContentId.ToString(), node.MetadataObj.Single(x => x.FieldName == "PageContentId").FieldValues);
        Assert.Equal("/cup", node.MetadataObj.Single(x => x.FieldName == "SeoUri").FieldValues);
        Assert.False(node.IsDeleted);
        var savedNode = (await nodes.SaveAsync(app, new[] { node }, false, TestHost.Actor)).Single();
        // Converting the node returned by the save and converting a fresh lookup give the same
        // fields back.
        var fromFull = factory.ConvertToModel(savedNode);
        var model = factory.ConvertToModel(await nodes.FindAsync(app, request.Id));
        Assert.Equal((request.Id, "cup", "World cup", "Cup 2026", request.PageContentId, "/pages/cup", 3),
            (model.Id, model.Code, model.Title, model.SeoTitle, model.PageContentId, model.PageContentUri, model.Order));
        Assert.Equal((request.Id, "/cup", request.PageContentId, true, true), (fromFull.Id, fromFull.SeoUri, fromFull.PageContentId, fromFull.IsActive, model.IsActive));
        // Converting a null node, from an unknown id, gives a null model.
        Assert.Null(factory.ConvertToModel(await nodes.FindAsync(app, Guid.NewGuid())));
    }
}
