/*
 * Adds interceptor pipelines and partial updates on top of the category repository. Reads go
 * straight to the repository and are mapped to response models. Saves run every before-saved
 * interceptor on each category, then save the whole batch in one repository call, then run every
 * after-saved interceptor on each saved result. Deletes run the after-deleted interceptors once
 * the repository has removed the category. A patch loads the current category, overlays only the
 * fields the patch supplies, and goes through the same save pipeline. Within each pipeline,
 * interceptors run one at a time in ascending Order.
 */
using LinqKit;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models;
using System.Linq.Expressions;
using GALREVAN.Framework.Business;

namespace GALREVAN.NewsMng.Business
{
    public class CategoryService : ICategoryService
    {
        private readonly ICategoryRepository _categoryRepository;

        /// <summary>
        /// Run on each category before it is saved; they receive the request model itself and can
        /// change it before it reaches the repository.
        /// </summary>
        private readonly IEnumerable<ICategoryBeforeSavedInterceptor>
            _categoryBeforeSavedInterceptors;

        /// <summary>
        /// Run on each category the repository returns after a save.
        /// </summary>
        private readonly IEnumerable<ICategoryAfterSavedInterceptor>
            _categoryAfterSavedInterceptors;

        /// <summary>
        /// Run on each deleted category model after the repository delete has finished.
        /// </summary>
        private readonly IEnumerable<ICategoryAfterDeletedInterceptor>
            _categoryAfterDeletedInterceptor;

        public CategoryService(ICategoryRepository categoryRepository,
            IEnumerable<ICategoryBeforeSavedInterceptor> categoryBeforeSavedInterceptors,
            IEnumerable<ICategoryAfterSavedInterceptor> categoryAfterSavedInterceptors,
            IEnumerable<ICategoryAfterDeletedInterceptor> categoryAfterDeletedInterceptor)
        {
            _categoryBeforeSavedInterceptors = categoryBeforeSavedInterceptors;
            _categoryAfterSavedInterceptors = categoryAfterSavedInterceptors;
            _categoryAfterDeletedInterceptor = categoryAfterDeletedInterceptor;
            _categoryRepository = categoryRepository;
        }

        public virtual async Task<Pagination<CategoryResponseModel>> GetAllAsync(Guid applicationId,
            CategoryQueryModel queryModel)
        {
            // Keeps the paging data and maps each item to the response model.
            return (await _categoryRepository.GetAllAsync(applicationId, queryModel))
                .AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }

        public virtual async Task<IEnumerable<CategoryResponseModel>> ListByIds(Guid applicationId,
            IEnumerable<Guid> categoryIds)
        {
            return (await _categoryRepository.ListByIdsAsync(applicationId, categoryIds)).ToList()
                .AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }

        public virtual async Task<CategoryResponseModel?> FindAsync(Guid applicationId, Guid categoryId)
        {
            return (await _categoryRepository.FindAsync(applicationId, categoryId))
                .AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }

        public virtual Task<CategoryResponseModel?> FindByCodeAsync(Guid applicationId, string code)
        {
            // The repository already returns the response model, so no mapping happens here.
            return _categoryRepository.FindByCodeAsync(applicationId, code);
        }

        public virtual async Task<CategoryResponseModel?> SaveAsync(Guid applicationId,
            CategoryUpdateRequestModel category, GALREVAN.Framework.Business.RequestUser actor)
        {
            // Wraps the single category in an array so it goes through the same interceptor
            // pipeline. Returns null if the repository returns nothing.
            return (await SaveAsync(applicationId, new[] { category }, actor)).FirstOrDefault();
        }

        public virtual async Task<IEnumerable<CategoryResponseModel>> SaveAsync(Guid applicationId,
            IEnumerable<CategoryUpdateRequestModel> categories, GALREVAN.Framework.Business.RequestUser actor)
        {
            // Skips the copy when the input is already a List, so interceptor changes are made to
            // the caller's own objects.
            var categoryUpdateRequestModels = categories as List<CategoryUpdateRequestModel> ??
                                              categories.ToList();

            if (_categoryBeforeSavedInterceptors.Any())
            {
                // Loops over categories first, then interceptors. With categories A and B and
                // interceptors of Order 1 and 2, the calls run A1, A2, B1, B2. A null old model is
                // always passed, even for existing categories.
                foreach (var category in categoryUpdateRequestModels)
                    foreach (var interceptor in _categoryBeforeSavedInterceptors.OrderBy(x => x.Order))
                        await interceptor.Intercept(applicationId, null, category, actor);
            }

            // Saving happens only after every before-saved interceptor has finished for every
            // category. An exception before that point means nothing is saved.
            var entities = await _categoryRepository.SaveAsync(applicationId, categoryUpdateRequestModels, actor);

            List<CategoryResponseModel> categoryResponseModels = entities.ToList();
            foreach (var updated in categoryResponseModels)
            {
                // If an after-saved interceptor throws, the categories are already saved and the
                // exception goes to the caller.
                foreach (var interceptor in _categoryAfterSavedInterceptors.OrderBy(x => x.Order))
                    await interceptor.Intercept(applicationId, null, updated, actor);
            }

            return categoryResponseModels;
        }

        public virtual async Task<CategoryResponseModel?> PatchUpdateAsync(Guid applicationId,
            CategoryPatchRequestModel model, GALREVAN.Framework.Business.RequestUser actor)
        {
            // Loads the current state so that fields the patch leaves out keep their stored
            // values.
            var category = await FindAsync(applicationId, model.Id);
            // A category whose Type differs from the patch's Type is treated as not found, so a
            // patch cannot change a category's type.
            if (category == null || category.Type != model.Type)
                throw new ArgumentException("CategoryNotFound");
            // Copies every stored field, so the save writes a full model and not only the patched
            // fields.
            var updateRequestModel = new CategoryUpdateRequestModel()
            {
                Id = category.Id,
                Title = category.Title,
                ParentId = category.ParentId,
                Code = category.Code,
                Name = category.Name,
                DisplayName = category.DisplayName,
                Type = category.Type,
                Detail = category.Detail,
                CompleteCode = category.CompleteCode,
                CompleteName = category.CompleteName,
                CompletePath = category.CompletePath,
                ACLObject = category.ACLObject,
                Description = category.Description,
                Order = category.Order,
                IsActive = category.IsActive,
                LabelsObjs = category.LabelsObjs,
                ImageUrl = category.ImageUrl,
                MetaContentType = category.MetaContentType,
                StatusObj = category.StatusObj,
                IsPublish = category.IsPublish,
                PublishOnDate = category.PublishOnDate,
                PublishStartDate = category.PublishStartDate,
                PublishEndDate = category.PublishEndDate,
                SeoUri = category.SeoUri,
                SeoTitle = category.SeoTitle,
                SeoDescription = category.SeoDescription,
                SeoKeywords = category.SeoKeywords,
                PageContentId = category.PageContentId,
                PageContentCode = category.PageContentCode,
                PageContentName = category.PageContentName,
                PageContentUri = category.PageContentUri,
                IsSearchable = category.IsSearchable,
                MetadataContentObjs = category.MetadataContentObjs,
            };

            // Empty strings and nulls mean "not supplied", so a patch can never set a string field
            // to empty.
            if (!string.IsNullOrEmpty(model.Title))
                updateRequestModel.Title = model.Title;
            if (model.ParentId.HasValue)
                updateRequestModel.ParentId = model.ParentId.Value;
            if (!string.IsNullOrEmpty(model.Code))
                updateRequestModel.Code = model.Code;
            if (!string.IsNullOrEmpty(model.Name))
                updateRequestModel.Name = model.Name;
            if (!string.IsNullOrEmpty(model.ImageUrl))
                updateRequestModel.ImageUrl = model.ImageUrl;
            if (!string.IsNullOrEmpty(model.DisplayName))
                updateRequestModel.DisplayName = model.DisplayName;
            if (!string.IsNullOrEmpty(model.Detail))
                updateRequestModel.Detail = model.Detail;
            if (model.ACLObject != null)
                updateRequestModel.ACLObject = model.ACLObject;
            if (!string.IsNullOrEmpty(model.Description))
                updateRequestModel.Description = model.Description;
            if (model.Order.HasValue)
                updateRequestModel.Order = model.Order;
            if (model.IsActive.HasValue)
                updateRequestModel.IsActive = model.IsActive.Value;
            if (model.LabelsObjs != null)
                updateRequestModel.LabelsObjs = model.LabelsObjs;
            if (model.MetadataContentObjs != null)
                updateRequestModel.MetadataContentObjs = model.MetadataContentObjs;
            if (model.MetaContentType != null)
                updateRequestModel.MetaContentType = model.MetaContentType;
            if (model.StatusObj.HasValue)
                updateRequestModel.StatusObj = model.StatusObj.Value;
            if (model.IsPublish.HasValue)
                updateRequestModel.IsPublish = model.IsPublish.Value;
            if (model.PublishOnDate.HasValue)
                updateRequestModel.PublishOnDate = model.PublishOnDate.Value;
            if (model.PublishStartDate.HasValue)
                updateRequestModel.PublishStartDate = model.PublishStartDate.Value;
            if (model.PublishEndDate.HasValue)
                updateRequestModel.PublishEndDate = model.PublishEndDate.Value;
            if (!string.IsNullOrEmpty(model.SeoUri))
                updateRequestModel.SeoUri = model.SeoUri;
            if (!string.IsNullOrEmpty(model.SeoTitle))
                updateRequestModel.SeoTitle = model.SeoTitle;
            if (!string.IsNullOrEmpty(model.SeoDescription))
                updateRequestModel.SeoDescription = model.SeoDescription;
            if (!string.IsNullOrEmpty(model.SeoKeywords))
                updateRequestModel.SeoKeywords = model.SeoKeywords;
            if (model.PageContentId.HasValue)
                updateRequestModel.PageContentId = model.PageContentId.Value;
            // The text of Guid.Empty ("00000000-0000-0000-0000-000000000000") is a marker that
            // clears the page content field to null. Any other non-empty value replaces it.
            if (!string.IsNullOrEmpty(model.PageContentCode))
            {
                if (model.PageContentCode == Guid.Empty.ToString())
                    updateRequestModel.PageContentCode = null;
                else
                    updateRequestModel.PageContentCode = model.PageContentCode;
            }
            if (!string.IsNullOrEmpty(model.PageContentName))
            {
                if (model.PageContentName == Guid.Empty.ToString())
                    updateRequestModel.PageContentName = null;
                else
                    updateRequestModel.PageContentName = model.PageContentName;
            }
            if (!string.IsNullOrEmpty(model.PageContentUri))
            {
                if (model.PageContentUri == Guid.Empty.ToString())
                    updateRequestModel.PageContentUri = null;
                else
                    updateRequestModel.PageContentUri = model.PageContentUri;
            }
            // Goes through the full save pipeline, so the patched model also passes both
            // interceptor sets.
            return await SaveAsync(applicationId, updateRequestModel, actor);
        }

        public virtual async Task<CategoryResponseModel?> DeleteAsync(Guid applicationId, Guid categoryId, GALREVAN.Framework.Business.RequestUser actor)
        {
            // The repository delete runs before the interceptors, so an interceptor exception does
            // not undo the delete. Interceptors get the base model, while the caller gets the
            // mapped response model.
            var res = await _categoryRepository.DeleteAsync(applicationId, categoryId, actor);
            foreach (var interceptor in _categoryAfterDeletedInterceptor.OrderBy(x => x.Order))
            {
                await interceptor.Intercept(applicationId, res, actor);
            }

            return res.AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }

        public virtual async Task<IEnumerable<CategoryResponseModel>> DeleteAsync(Guid applicationId, Guid[] deleteIds, GALREVAN.Framework.Business.RequestUser actor)
        {
            // Every id is deleted before any interceptor runs. Interceptors then run per deleted
            // category, each in Order, in the order of the ids.
            var res = await _categoryRepository.DeleteAsync(applicationId, deleteIds, actor);

            foreach (var deleted in res)
            {
                foreach (var interceptor in _categoryAfterDeletedInterceptor.OrderBy(x => x.Order))
                {
                    await interceptor.Intercept(applicationId, deleted, actor);
                }
            }

            return res.ToList().AutoMap<CategoryBaseModel, CategoryResponseModel>();
        }
    }
}
