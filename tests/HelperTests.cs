/*
 * Exercises the article-model helpers. The typed relation groups are views over one
 * ObjectRelations list: each filters by relation type, and setting one swaps out only its own
 * type. Media-file relations are built from file nodes stored through INodeService and resolved
 * back to them. The text helpers strip HTML, label node types for logging and draw six-digit
 * numbers. Only the media-file test needs the host, and it saves its node in an application of its
 * own.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.NewsMng.Business.Helpers;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>Relation groups on models, media-file relations, text helpers.</summary>
public class HelperTests
{
    /// <summary>
    /// Relation type strings such as "Article-Category" are the key that every group property
    /// filters on.
    /// </summary>
    private static ArticleObjectRelation Relation(string type) => new() { ObjectId = Guid.NewGuid(), RelationType = type };

    [Fact]
    public void Setting_a_relation_group_replaces_that_group_only()
    {
        var category = Relation("Article-Category");
        var oldLink = Relation("Article-Link");
        var patch = new ArticlePatchRequestModel { ObjectRelations = new[] { category, oldLink } };
        // Left without a type on purpose: the RelatedLinks setter must stamp "Article-Link" on it,
        // as checked below.
        var newLink = new ArticleObjectRelation { ObjectId = Guid.NewGuid() };

        // Replaces only the Article-Link entries, so oldLink drops out while category stays.
        patch.RelatedLinks = new[] { newLink };
        patch.RelatedEvents = new[] { new ArticleObjectRelation { ObjectId = Guid.NewGuid() } };

        Assert.Equal("Article-Link", newLink.RelationType);
        Assert.Equal(new[] { newLink }, patch.RelatedLinks);
        Assert.Equal(new[] { category }, patch.RelatedCategories);
        Assert.Single(patch.RelatedEvents);
        // Three entries remain: category, newLink and the new event.
        Assert.Equal(3, patch.ObjectRelations.Count());
    }

    [Fact]
    public void Main_category_filter_and_media_files_set_to_null_clears_them()
    {
        var main = Relation("Article-Category");
        main.IsMainCategory = true;
        var article = new ArticleBaseModel { ObjectRelations = new[] { main, Relation("Article-Category"), Relation("Article-MediaFile") } };

        // Passing true keeps only relations flagged as main category; without it both categories
        // come back.
        Assert.Equal(new[] { main }, article.GetRelatedCategories(true));
        Assert.Equal(2, article.GetRelatedCategories().Count());

        // Null clears the media-file group and leaves the two categories in place.
        article.SetRelatedMediaFiles(null);
        Assert.Empty(article.GetRelatedMediaFiles());
        Assert.Equal(2, article.ObjectRelations.Count());
    }

    [Fact]
    public async Task Media_file_relations_keep_only_stored_files_in_the_order_asked()
    {
        using var scope = TestHost.Scope();
        var nodes = scope.Get<INodeService>();
        var app = Guid.NewGuid();
        var file = new NodeEntity { Id = Guid.NewGuid(), Code = "photo.jpg", Name = "Photo", Type = "file", FileMetadataObject = new FileMetadata { AbsoluteUri = "https://cdn/photo.jpg" } };
        await nodes.SaveAsync(app, new[] { file }, false, TestHost.Actor);
        var articleId = Guid.NewGuid();

        // The id list holds the file twice and one unknown id; the unknown id is dropped and the
        // duplicate kept, giving two relations.
        var relations = (await ArticleModelHelpers.BuildMediaFilesRelations(app, articleId, new[] { file.Id, Guid.NewGuid(), file.Id }, nodes)).ToList();

        Assert.Equal(2, relations.Count);
        Assert.All(relations, x => Assert.Equal("Article-MediaFile", x.RelationType));
        // ObjectContent carries the stored node's AbsoluteUri.
        Assert.Equal("https://cdn/photo.jpg", relations[0].RelatedObj2.ObjectContent);
        Assert.Equal(articleId, relations[0].ArticleId);
        // When no requested id matches a stored node the result is null, not an empty sequence.
        Assert.Null(await ArticleModelHelpers.BuildMediaFilesRelations(app, articleId, new[] { Guid.NewGuid() }, nodes));

        var article = new ArticleBaseModel { ApplicationId = app, ObjectRelations = relations };
        // Two relations to the same file resolve to a single node.
        Assert.Equal("Photo", Assert.Single(await article.GetRelatedMediaFiles(nodes)).Name);
        Assert.Empty(await new ArticleBaseModel { ApplicationId = app }.GetRelatedMediaFiles(nodes));
    }

    [Fact]
    public void Text_helpers()
    {
        Assert.Equal("A & B", NewsHelper.StripHtml("  <b>A &amp; B</b> "));
        Assert.Equal("tin bài báo điện tử", NewsHelper.CheckNodeTypeLogging("news-article"));
        Assert.Null(NewsHelper.CheckNodeTypeLogging("news-category"));
        // The pattern demands exactly six digits, so leading zeros must be kept.
        Assert.Matches("^[0-9]{6}$", NewsHelper.GenerateRandomNumber());
    }
}
