/*
 * Reads and writes articles as nodes of the node service and converts both ways with the article
 * factory. Queries go through ConvertArticleQueryModelToNodeQueryModel, and the nodes that come
 * back are turned into article models, with relations only where a method or the query asks for
 * them. SaveAsync is the single write path: PatchUpdateAsync loads the stored article, lays the
 * patch over it and calls SaveAsync. A save can also store a copy of the node as a new
 * work-content version.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Constants;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Stores articles as "news-article" nodes through the node service, converts them with the
    /// article factory, and keeps work-content versions through the work-content service.
    /// </summary>
    public class ArticleRepository : IArticleRepository
    {
        private readonly INodeService _nodeService;
        private readonly IWorkContentService _workContentService;
        private readonly IArticleModelFactory _articleModelFactory;

        public ArticleRepository(INodeService nodeService, IWorkContentService workContentService,
            IArticleModelFactory articleModelFactory)
        {
            _nodeService = nodeService;
            _workContentService = workContentService;
            _articleModelFactory = articleModelFactory;
        }

        /// <summary>
        /// Relations are loaded only when the query asks for them.
        /// </summary>
        public virtual async Task<Pagination<ArticleBaseModel>> GetAllAsync(Guid applicationId, ArticleQueryModel queryModel)
        {
            var page = await _nodeService.GetAllAsync(applicationId, ConvertArticleQueryModelToNodeQueryModel(queryModel));
            // The node page's counts are carried over; only its content is converted.
            var res = new Pagination<ArticleBaseModel>(page.TotalRecords, page.CurrentPage, page.PageSize)
            {
                NumberOfRecords = page.NumberOfRecords
            };
            // A null GetObjectRelations counts as false.
            res.Content = (await _articleModelFactory.ConvertToModel(page.Content, queryModel.GetObjectRelations == true)).ToList();
            return res;
        }

        public virtual async Task<IEnumerable<ArticleBaseModel>> ListAllAsync(Guid applicationId, ArticleQueryModel queryModel)
        {
            var nodes = await _nodeService.ListAllAsync(applicationId, ConvertArticleQueryModelToNodeQueryModel(queryModel));
            return (await _articleModelFactory.ConvertToModel(nodes, queryModel.GetObjectRelations == true)).ToList();
        }

        public virtual Task<int> GetCountAsync(Guid applicationId, ArticleQueryModel queryModel)
        {
            return _nodeService.GetCountAsync(applicationId, ConvertArticleQueryModelToNodeQueryModel(queryModel));
        }

        public virtual async Task<IEnumerable<ArticleBaseModel>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids)
        {
            var nodes = await _nodeService.ListByIdsAsync(applicationId, ids);
            return (await _articleModelFactory.ConvertToModel(nodes, false)).ToList();
        }

        public virtual async Task<ArticleBaseModel?> FindAsync(Guid applicationId, Guid contentId)
        {
            // A single article is always loaded with its relations.
            return await _articleModelFactory.ConvertToModel(await _nodeService.FindAsync(applicationId, contentId), true);
        }

        /// <summary>
        /// The article whose node code is the uri, or null.
        /// </summary>
        public virtual async Task<ArticleResponseModel> FindByUriAsync(Guid applicationId, string uri)
        {
            var article = await _articleModelFactory.ConvertToModel(await _nodeService.FindByCodeAsync(applicationId, uri), true);
            return article.AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Saves the node, and a new work-content version of it when createNewWorkContentVersion is
        /// set. The result carries the relations that the article was saved with.
        /// </summary>
        public virtual async Task<ArticleResponseModel> SaveAsync(Guid applicationId, ArticleUpdateRequestModel article,
            bool createNewWorkContentVersion, RequestUser actor)
        {
            var node = await _articleModelFactory.ConvertToEntity(article);
            // A node with no type is stored as the news-article type.
            node.Type = string.IsNullOrEmpty(node.Type) ? ObjectTypeConstants.ArticleType : node.Type;
            var saved = (await _nodeService.SaveAsync(applicationId, new[] { node }, false, actor)).First();

            if (createNewWorkContentVersion)
            {
                // The version is copied from the node as submitted, gets a new id of its own, and
                // points at the id the node service gave back.
                var workContent = node.AutoMap<NodeEntity, WorkContentEntity>();
                workContent.Id = Guid.NewGuid();
                workContent.FkNodeId = saved.Id;
                await _workContentService.SaveAsync(applicationId, new[] { workContent }, actor.UserId);
            }

            // The model is built without loading relations; the relations from the request are
            // attached instead, so the result shows what was sent, not a fresh read.
            var res = (await _articleModelFactory.ConvertToModel(saved, false)).AutoMap<ArticleBaseModel, ArticleResponseModel>();
            res.ObjectRelations = article.ObjectRelations;
            return res;
        }

        /// <summary>
        /// Replaces the stored fields with every field the patch gives (not null), then saves.
        /// </summary>
        public virtual async Task<ArticleResponseModel> PatchUpdateAsync(Guid applicationId, ArticlePatchRequestModel patch,
            RequestUser actor)
        {
            // An unknown id ends the patch with an ArgumentException before anything is written.
            var article = await FindAsync(applicationId, patch.Id) ?? throw new ArgumentException("ArticleNotFound");
            // Starts from the stored article, so fields the patch leaves out keep their values.
            var updateModel = article.AutoMap<ArticleBaseModel, ArticleUpdateRequestModel>();
            // Properties are matched by name. A null patch value is skipped, so a patch cannot
            // clear a field; a non-nullable value type such as Id is never null, so it is copied
            // whenever a writable property of that name and type exists. Types are compared
            // without Nullable, so an int? value can fill an int. With Title "Elections announced
            // for May" and Lead null, only the title changes.
            foreach (var property in typeof(ArticlePatchRequestModel).GetProperties())
            {
                var target = typeof(ArticleUpdateRequestModel).GetProperty(property.Name);
                var value = property.GetValue(patch);
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value != null && target != null && target.CanWrite
                    && (Nullable.GetUnderlyingType(target.PropertyType) ?? target.PropertyType).IsAssignableFrom(type))
                {
                    target.SetValue(updateModel, value);
                }
            }

            // Saved without a new work-content version.
            return await SaveAsync(applicationId, updateModel, false, actor);
        }

        public virtual async Task<ArticleBaseModel?> DeleteAsync(Guid applicationId, Guid contentId, RequestUser actor)
        {
            return await _articleModelFactory.ConvertToModel(await _nodeService.DeleteAsync(applicationId, contentId, actor), false);
        }

        /// <summary>
        /// Deletes one id at a time, giving one model per id (null for an unknown id).
        /// </summary>
        public virtual async Task<IEnumerable<ArticleBaseModel?>> DeleteAsync(Guid applicationId, Guid[] deleteIds, RequestUser actor)
        {
            var res = new List<ArticleBaseModel?>();
            foreach (var id in deleteIds)
            {
                // Deletes run one after another, in the order of the ids.
                res.Add(await DeleteAsync(applicationId, id, actor));
            }

            return res;
        }

        /// <summary>
        /// With no types given, only nodes of the query's Type (else "news-article") are queried.
        /// </summary>
        protected NodeQueryModel ConvertArticleQueryModelToNodeQueryModel(ArticleQueryModel queryModel)
        {
            // Title is searched as the node name; files are not included, the search engine is not
            // used and only direct children of the parent are read, whatever the query says.
            return new NodeQueryModel()
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                ListId = queryModel.ListId,
                ParentId = queryModel.ParentId,
                Types = queryModel.Types != null && queryModel.Types.Count > 0
                    ? queryModel.Types
                    : new List<string>() { string.IsNullOrEmpty(queryModel.Type) ? ObjectTypeConstants.ArticleType : queryModel.Type },
                Codes = queryModel.Codes,
                IsPublish = queryModel.IsPublish,
                IncludeFile = false,
                Labels = queryModel.Labels,
                PublishDateFrom = queryModel.PublishDateFrom,
                PublishDateTo = queryModel.PublishDateTo,
                MetaDataQueries = queryModel.MetaDataQueries,
                FullTextSearch = queryModel.FullTextSearch,
                Name = queryModel.Title,
                ListTextSearch = queryModel.ListTextSearch,
                GetRecursive = queryModel.GetRecursive,
                CurrentParentIdOnly = true,
                UseSearchEngine = false,
                Status = queryModel.StatusObj,
                Sort = QueryUtils.FormatSortInput(queryModel.Sort)
            };
        }
    }
}
