/*
 * Looks up the requested media files through the node service and turns each one found into an
 * article-to-media-file relation that carries a copy of the file's id, code, name and URL. Ids
 * with no matching file are skipped, and the relations follow the order of the requested ids.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.Portal.Common;
using GALREVAN.Framework.Entities;

namespace GALREVAN.NewsMng.Business
{
    public class ArticleModelHelpers
    {
        /// <summary>
        /// Creates article media files relations.
        /// </summary>
        /// <param name="applicationId">The presented application.</param>
        /// <param name="articleId">The presented articleId.</param>
        /// <param name="mediaFileIds">The presented mediaFileIds.</param>
        /// <param name="nodeService">The service used to query media file details.</param>
        public static async Task<IEnumerable<ArticleObjectRelation>> BuildMediaFilesRelations(
            Guid applicationId,
            Guid articleId,
            IEnumerable<Guid> mediaFileIds,
            INodeService nodeService)
        {
            // ToList reads the service result once, so the per-id lookups below search an
            // in-memory list.
            var existedMediaFiles = (await nodeService.ListByIdsAsync(applicationId, mediaFileIds)).ToList();

            // When no id matches, this returns null rather than an empty list;
            // SetRelatedMediaFiles turns a null argument into an empty list.
            if (!existedMediaFiles.Any())
            {
                return null;
            }

            var relations = new List<ArticleObjectRelation>();
            // Loops over the requested ids, not the found files, so ids [A, B, A] with only A
            // existing give two relations for A.
            foreach (var fileId in mediaFileIds)
            {
                var existedMediaFile = existedMediaFiles.FirstOrDefault(x => x.Id == fileId);
                if (existedMediaFile != null)
                {
                    // ObjectContent stays null when the file has no metadata object.
                    var mediaFileRelation = new ArticleObjectRelation()
                    {
                        ArticleId = articleId,
                        ObjectId = fileId,
                        RelationType = "Article-MediaFile",
                        RelatedObj2 = new RelatedObj()
                        {
                            ObjectId = existedMediaFile.Id.ToString(),
                            ObjectCode = existedMediaFile.Code,
                            ObjectName = existedMediaFile.Name,
                            ObjectContent = existedMediaFile.FileMetadataObject?.AbsoluteUri, // media url
                            ObjectType = "MediaFile"
                        }
                    };

                    relations.Add(mediaFileRelation);
                }
            }

            return relations;
        }
    }
}
