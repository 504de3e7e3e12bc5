using GALREVAN.FileManagementService.Business;
using LinqKit;
using GALREVAN.FileManagementService.Models;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using GALREVAN.Framework.Common;

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Provides extension methods for <see cref="IArticleRelationEntity"/> and <see cref="ArticleBaseModel"/> to retrieve or update related object information.
    /// </summary>
    public static class ArticleModelExtensions
    {
        /// <summary>
        /// Gets all category relations (including main categories) of the specified article model.
        /// </summary>
        /// <param name="currentArticle">The article model containing relationship data.</param>
        /// <returns>An enumerable collection of <see cref="ArticleObjectRelation"/> representing category associations.</returns>
        public static IEnumerable<ArticleObjectRelation> GetRelatedCategories(
            this IArticleRelationEntity currentArticle)
        {
            // Delegates with false, so both main and non-main category relations are returned, not
            // only main ones.
            return currentArticle.GetRelatedCategories(false);
        }

        /// <summary>
        /// Gets all high light category relations of the specified article model.
        /// </summary>
        /// <param name="currentArticle">The article model containing relationship data.</param>
        /// <returns>An enumerable collection of <see cref="ArticleObjectRelation"/> representing category associations.</returns>
        public static IEnumerable<ArticleObjectRelation> GetRelatedHighLightCategories(
            this IArticleRelationEntity currentArticle)
        {
            // Returns null, not an empty sequence, when ObjectRelations is null. The filter is
            // deferred, so it reads the relations at enumeration time.
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-Highlight-Category");
        }

        /// <summary>
        /// Updates the current article’s related category highlights with a new list of <see cref="ArticleObjectRelation"/> objects.
        /// If no ObjectRelations exist, it will automatically create a new relation list.
        /// </summary>
        /// <param name="currentArticle">The article model containing relationship data.</param>
        /// <param name="categoryRelations">A collection of <see cref="ArticleObjectRelation"/> to be included.</param>
        public static void SetRelatedHighLightCategories(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> categoryRelations)
        {
            // Stamps the type onto the caller's objects in place. The input must not be null, and
            // it is enumerated here and again when added below.
            categoryRelations.ForEach(x => x.RelationType = "Article-Highlight-Category");

            // Keeps every relation of other types and drops all existing highlight ones, so the
            // call replaces that type and does not merge. ToList materializes the result before
            // ObjectRelations is reassigned.
            var currentObjRelations = currentArticle.ObjectRelations?
                .Where(x => x.RelationType != "Article-Highlight-Category")
                .ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(categoryRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                // With no existing relations, the caller's sequence itself becomes ObjectRelations
                // and is not copied, so later changes to it show through.
                currentArticle.ObjectRelations = categoryRelations;
            }

        }

        /// <summary>
        /// Gets related categories in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetRelatedCategories(
            this IArticleRelationEntity currentArticle, bool isGetOnlyMainCategory)
        {
            // Relations whose RelationType is "Article-Highlight-Category" are a separate type and
            // are not included here.
            var categoryRelations = currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-Category");

            if (isGetOnlyMainCategory)
            {
                // A null IsMainCategory counts as not main.
                return categoryRelations?.Where(x => x.IsMainCategory ?? false);
            }

            return categoryRelations;
        }

        /// <summary>
        /// Updates current bundle lead article related categories with a new set of ArticleObjectRelation objects.
        /// If the related objects list doest not exists, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which need to be update.</param>
        /// <param name="categoryRelations">ArticleObjectRelations to be add.</param>
        public static void SetRelatedCategories(this IArticleRelationEntity currentArticle,
           IEnumerable<ArticleObjectRelation> categoryRelations)
        {
            // The input must not be null; this overload, unlike SetRelatedMediaFiles, does not
            // substitute an empty list. Replacing with an empty sequence removes every category
            // relation.
            categoryRelations.ForEach(x => x.RelationType = "Article-Category");

            // The filter runs on the current list before it is replaced, so existing category
            // relations are discarded even when the new set is empty.
            var currentObjRelations = currentArticle.ObjectRelations?.Where(x => x.RelationType != "Article-Category").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(categoryRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                // The incoming sequence is stored as is, without ToList, when the article had no
                // relations yet.
                currentArticle.ObjectRelations = categoryRelations;
            }
        }

        /// <summary>
        /// Gets related events info in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetRelatedEvents(
            this IArticleRelationEntity currentArticle)
        {
            // Returns null when ObjectRelations is null, so callers need to check for null before
            // enumerating.
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-Event");
        }

        /// <summary>
        /// Updates current bundle lead article related events with a new set of ArticleObjectRelation objects.
        /// If the list of related objects of current article does not exist, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which need to be update.</param>
        /// <param name="eventRelations">ArticleObjectRelations to be add.</param>
        public static void SetRelatedEvents(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> eventRelations)
        {
            // Mutates the passed relations. The same objects end up in ObjectRelations, not
            // copies.
            eventRelations.ForEach(x => x.RelationType = "Article-Event");

            // Removes all existing event relations; other relation types keep their order, and the
            // new events go after them.
            var currentObjRelations = currentArticle.ObjectRelations?.Where(x => x.RelationType != "Article-Event").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(eventRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                currentArticle.ObjectRelations = eventRelations;
            }

        }

        /// <summary>
        /// Gets related media files in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetRelatedMediaFiles(
            this IArticleRelationEntity currentArticle)
        {
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-MediaFile");
        }

        /// <summary>
        /// Updates current bundle lead article related media files with a new set of ArticleObjectRelation objects.
        /// If the list of related objects of current article does not exists, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which need to be update.</param>
        /// <param name="mediaFileRelations">ArticleObjectRelation to be update.</param>
        public static void SetRelatedMediaFiles(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> mediaFileRelations)
        {
            // Only this setter treats a null input as empty, which clears all media file
            // relations.
            mediaFileRelations ??= new List<ArticleObjectRelation>();

            // This must match the type filtered on by GetRelatedMediaFiles and set by
            // BuildMediaFilesRelations, "Article-MediaFile".
            mediaFileRelations.ForEach(x => x.RelationType = "Article-MediaFile");

            // Existing media file relations are dropped, so a null or empty input leaves the
            // article with none.
            var currentObjRelations = currentArticle.ObjectRelations?.Where(x => x.RelationType != "Article-MediaFile").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(mediaFileRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                // When ObjectRelations was null, this stores the substituted empty list or the
                // caller's sequence directly.
                currentArticle.ObjectRelations = mediaFileRelations;
            }
        }

        /// <summary>
        /// Gets video link in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetVideoLinks(
            this IArticleRelationEntity currentArticle)
        {
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-VideoLink");
        }

        /// <summary>
        /// Updates current bundle lead article related video links with a new set of ArticleObjectRelation objects.
        /// If the list of related objects of current article does not exist, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which needs to be updated.</param>
        /// <param name="videoLinkRelations">ArticleObjectRelations to be added.</param>
        public static void SetVideoLinks(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> videoLinkRelations)
        {
            // The input must not be null, and it is enumerated again by AddRange or stored
            // directly below.
            videoLinkRelations.ForEach(x => x.RelationType = "Article-VideoLink");

            // Replaces all video link relations; relations of other types are kept.
            var currentObjRelations = currentArticle.ObjectRelations?
                .Where(x => x.RelationType != "Article-VideoLink").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(videoLinkRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                currentArticle.ObjectRelations = videoLinkRelations;
            }
        }

        /// <summary>
        /// Gets related links in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetRelatedLinks(
            this IArticleRelationEntity currentArticle)
        {
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-Link");
        }

        /// <summary>
        /// Updates current bundle lead article related links with a new set of ArticleObjectRelation objects.
        /// If the list of related objects of current article does not exist, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which needs to be updated.</param>
        /// <param name="linkRelations">ArticleObjectRelations to be added.</param>
        public static void SetRelatedLinks(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> linkRelations)
        {
            // The input must not be null. The type is overwritten even if the relations carried
            // another type before.
            linkRelations.ForEach(x => x.RelationType = "Article-Link");

            // Replaces all link relations; relations of other types are kept.
            var currentObjRelations = currentArticle.ObjectRelations?
                .Where(x => x.RelationType != "Article-Link").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(linkRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                currentArticle.ObjectRelations = linkRelations;
            }
        }

        /// <summary>
        /// Gets related articles in ArticleObjectRelation objects from the current bundle lead article.
        /// </summary>
        /// <param name="currentArticle">The current bundle lead article.</param>
        public static IEnumerable<ArticleObjectRelation> GetRelatedArticles(
            this IArticleRelationEntity currentArticle)
        {
            return currentArticle.ObjectRelations?.Where(x => x.RelationType == "Article-Article");
        }

        /// <summary>
        /// Updates current bundle lead article related articles with Related ArticleObjectRelations
        /// If the list of related objects of current article does not exist, it will create a new one for you.
        /// </summary>
        /// <param name="currentArticle">The bundle lead article which needs to be updated.</param>
        /// <param name="articleRelations">ArticleObjectRelations to be added.</param>
        public static void SetRelatedArticles(
            this IArticleRelationEntity currentArticle,
            IEnumerable<ArticleObjectRelation> articleRelations)
        {
            // The input must not be null. These are the relations the async GetRelatedArticles
            // reads by ObjectId.
            articleRelations.ForEach(x => x.RelationType = "Article-Article");

            // Replaces all related-article relations; relations of other types are kept.
            var currentObjRelations = currentArticle.ObjectRelations?
                .Where(x => x.RelationType != "Article-Article").ToList();

            if (currentObjRelations != null)
            {
                currentObjRelations.AddRange(articleRelations);
                currentArticle.ObjectRelations = currentObjRelations;
            }
            else
            {
                currentArticle.ObjectRelations = articleRelations;
            }
        }

        /// <summary>
        /// Gets a list of <see cref="ArticleBaseModel"/> related articles of the specified article model.
        /// </summary>
        /// <param name="currentArticle">The article model containing relationship data.</param>
        /// <param name="articleService">The service used to query article details.</param>
        /// <returns>A list of <see cref="ArticleBaseModel"/> representing related articles.</returns>
        public static async Task<IEnumerable<ArticleBaseModel>> GetRelatedArticles(
            this ArticleBaseModel currentArticle,
            IArticleService articleService)
        {
            // Null when the article has no relations, and empty when it has no article relations.
            // Either value is passed straight to the service.
            var relatedArticleIds = currentArticle.ObjectRelations?
                .Where(x => x.RelationType == "Article-Article")
                .Select(x => x.ObjectId);

            // The article's own ApplicationId scopes the lookup. The order and count of the
            // results depend on GetArticlesByIds.
            return await articleService.GetArticlesByIds(currentArticle.ApplicationId, relatedArticleIds);
        }

        /// <summary>
        /// Gets a list of <see cref="NodeFullResponseModel"/> media files of the specified article model.
        /// </summary>
        /// <param name="currentArticle">The article model containing relationship data.</param>
        /// <param name="nodeService">The service used to query media file details.</param>
        /// <returns>A list of <see cref="NodeFullResponseModel"/> representing media files.</returns>
        public static async Task<IEnumerable<NodeFullResponseModel>> GetRelatedMediaFiles(
            this ArticleBaseModel currentArticle,
            INodeService nodeService)
        {
            // Null when ObjectRelations is null. The projection is deferred and is enumerated by
            // both the service call and Any below.
            var fileIds = currentArticle.GetRelatedMediaFiles()?
                .Select(x => x.ObjectId);

            // The service is called before the empty check, so it also receives null or empty ID
            // lists, and its result is ignored in that case.
            var nodes = await nodeService.ListByIdsAsync(currentArticle.ApplicationId, fileIds);
            // A null or empty set of IDs returns an empty sequence, never null.
            if (fileIds == null || !fileIds.Any())
            {
                return Enumerable.Empty<NodeFullResponseModel>();
            }

            // Maps the node entities to response models. Only IDs that the service finds produce
            // results.
            return nodes.ToList().AutoMap<FileManagementService.Entities.NodeEntity, NodeFullResponseModel>();
        }
    }
}
