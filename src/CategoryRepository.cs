/*
 * Serves categories as nodes of a node service. Each method converts a category query into a node
 * query where one is needed, calls the matching node service method, and turns the returned nodes
 * back into category models through the category model factory. The query conversion fills in
 * default node types and fixes some node options. It also rewrites the caller's sort string so it
 * always carries a direction. Batch delete calls the single delete once per id, in order.
 */
using LinqKit;
using GALREVAN.Framework.Common;
using GALREVAN.FileManagementService.Models;
using GALREVAN.NewsMng.Business.Models;
using System.Linq.Expressions;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.NodeMng.Business;

namespace GALREVAN.NewsMng.Business
{
    public class CategoryRepository : ICategoryRepository
    {
        /// <summary>
        /// Does the real reads, writes and deletes; this class only converts models around its
        /// calls.
        /// </summary>
        private readonly INodeService _nodeService;
        /// <summary>
        /// Injected and stored, but no method here calls it.
        /// </summary>
        private readonly IFlatNodeService _flatNodeService;
        /// <summary>
        /// Converts between category models and node entities in both directions.
        /// </summary>
        private readonly ICategoryModelFactory _categoryModelFactory;

        public CategoryRepository(INodeService nodeService, IFlatNodeService flatNodeService,
            ICategoryModelFactory categoryModelFactory)
        {
            _nodeService = nodeService;
            _flatNodeService = flatNodeService;
            _categoryModelFactory = categoryModelFactory;
        }

        /// <summary>
        /// Returns a page of category models built from the node page for the converted query.
        /// </summary>
        public virtual async Task<Pagination<CategoryBaseModel>> GetAllAsync(Guid applicationId,
            CategoryQueryModel queryModel)
        {
            var nodeQueryModel = ConvertCategoryQueryModelToNodeQueryModel(queryModel);
            var entities = await _nodeService.GetAllAsync(applicationId, nodeQueryModel);

            return _categoryModelFactory.ConvertToModel(entities);
        }

        /// <summary>
        /// Uses the same query conversion as GetAllAsync, so counts and pages apply the same
        /// filters.
        /// </summary>
        public virtual async Task<int> GetCountAsync(Guid applicationId, CategoryQueryModel queryModel)
        {
            var nodeQueryModel = ConvertCategoryQueryModelToNodeQueryModel(queryModel);
            return await _nodeService.GetCountAsync(applicationId, nodeQueryModel);
        }

        public virtual async Task<IEnumerable<CategoryBaseModel>> ListByIdsAsync(Guid applicationId,
            IEnumerable<Guid> ids)
        {
            var res = await _nodeService.ListByIdsAsync(applicationId, ids);

            return _categoryModelFactory.ConvertToModel(res);
        }

        public virtual async Task<IEnumerable<CategoryBaseModel>> ListAllAsync(Guid applicationId,
            CategoryQueryModel queryModel)
        {
            var nodeQueryModel = ConvertCategoryQueryModelToNodeQueryModel(queryModel);
            var res = await _nodeService.ListAllAsync(applicationId, nodeQueryModel);
            return _categoryModelFactory.ConvertToModel(res);
        }

        public virtual async Task<CategoryBaseModel?> FindAsync(Guid applicationId, Guid categoryId)
        {
            var res = await _nodeService.FindAsync(applicationId, categoryId);
            return _categoryModelFactory.ConvertToModel(res);
        }

        public virtual async Task<CategoryResponseModel?> FindByCodeAsync(Guid applicationId, string code)
        {
            // Converts to the base category model first, then AutoMaps that to the response model.
            var res = await _nodeService.FindByCodeAsync(applicationId, code);
            return _categoryModelFactory.ConvertToModel(res)
                .AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }

        public virtual async Task<IEnumerable<CategoryResponseModel>> SaveAsync(Guid applicationId,
            IEnumerable<CategoryUpdateRequestModel> categories, GALREVAN.Framework.Business.RequestUser actor)
        {
            var entities = _categoryModelFactory.ConvertToEntity(categories);
            // Sends all converted entities to the node service in one call, with false as its
            // third argument. It returns the saved nodes as models, materialized into a list.
            var res = await _nodeService.SaveAsync(applicationId, entities, false, actor);
            return _categoryModelFactory.ConvertToModel(res).ToList();
        }

        public virtual async Task<CategoryBaseModel> DeleteAsync(Guid applicationId, Guid id, GALREVAN.Framework.Business.RequestUser actor)
        {
            var res = await _nodeService.DeleteAsync(applicationId, id, actor);
            return _categoryModelFactory.ConvertToModel(res);
        }

        /// <summary>
        /// Deletes one id at a time and awaits each in turn. An exception stops the loop and leaves
        /// earlier deletes in place. Duplicate ids cause repeated delete calls, and an empty array
        /// returns an empty list.
        /// </summary>
        public virtual async Task<IEnumerable<CategoryBaseModel>> DeleteAsync(Guid applicationId, Guid[] deleteIds, GALREVAN.Framework.Business.RequestUser actor)
        {
            List<CategoryBaseModel> res = new List<CategoryBaseModel>();
            foreach (var id in deleteIds)
            {
                res.Add(await DeleteAsync(applicationId, id, actor));
            }

            return res;
        }

        /// <summary>
        /// Has a side effect: it can rewrite queryModel.Sort on the caller's object, so a reused
        /// query model keeps the normalized sort.
        /// </summary>
        protected NodeQueryModel ConvertCategoryQueryModelToNodeQueryModel(CategoryQueryModel queryModel)
        {
            // With no types given, only nodes of the query's Type (else "news-category") are queried,
            // and IncludeFile, CurrentParentIdOnly and UseSearchEngine are always fixed for category queries.
            var nodeQueryModel = new NodeQueryModel()
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                ParentId = queryModel.ParentId,
                Types = queryModel.Types != null && queryModel.Types.Count > 0
                    ? queryModel.Types
                    : new List<string>() { string.IsNullOrEmpty(queryModel.Type) ? "news-category" : queryModel.Type },
                Codes = queryModel.CategoryCodes,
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
                Status = queryModel.Status,
                Sort = queryModel.Sort
            };

            // A sort with no '+' or '-' anywhere is trimmed and given a '+' prefix, so " title "
            // becomes "+title" while "-title" is kept. A whitespace-only sort becomes "+".
            if (!string.IsNullOrEmpty(queryModel.Sort))
            {
                queryModel.Sort = !queryModel.Sort.Contains("+") && !queryModel.Sort.Contains("-")
                    ? "+" + queryModel.Sort.Trim()
                    : queryModel.Sort;
            }

            // Replaces the raw Sort copied in the initializer with the normalized value.
            nodeQueryModel.Sort = queryModel.Sort;
            return nodeQueryModel;
        }
    }
}
