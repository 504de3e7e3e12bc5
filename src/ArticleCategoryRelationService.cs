/*
 * Maps article-to-category relations between request or response models and repository entities,
 * and runs ordered interceptors after batch saves and batch deletes. Read methods pass the
 * application id and query straight to the repository and convert the entities through the model
 * factory. Saves convert each request to an entity, persist them with the actor's user id, then
 * hand the converted results to the after-saved interceptors. The batch delete checks that each
 * relation exists before deleting it, then calls the after-delete interceptors once with
 * everything removed. The single-relation delete and DeleteByArticleAsync do not run interceptors.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Interceptors;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using ArticleObjectRelationRequestModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationRequestModel;
using ArticleObjectRelationResponseModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationResponseModel;
using GALREVAN.NewsMng.Entities;
using System.Data;
using System.Linq;

namespace GALREVAN.NewsMng.Business
{
    public class ArticleCategoryRelationService : IArticleCategoryRelationService
    {
        private readonly IArticleCategoryRelationModelFactory _articleCategoryRelationModelFactory;
        private readonly IArticleCategoryRelationRepository _relationRepository;
        /// <summary>
        /// Both interceptor collections are sorted by ascending Order on each call; when a
        /// collection is empty its loop simply does nothing.
        /// </summary>
        private readonly IEnumerable<IArticleCategoryRelationAfterSavedInterceptor> _articleCategoryRelationAfterSaveds;
        private readonly IEnumerable<IArticleCategoryRelationAfterDeleteInterceptor> _articleCategoryRelationAfterDeletes;

        public ArticleCategoryRelationService(IArticleCategoryRelationModelFactory articleCategoryRelationModelFactory, IArticleCategoryRelationRepository relationRepository, IEnumerable<IArticleCategoryRelationAfterSavedInterceptor> articleCategoryRelationAfterSaveds, IEnumerable<IArticleCategoryRelationAfterDeleteInterceptor> articleCategoryRelationAfterDeletes)
        {
            _articleCategoryRelationModelFactory = articleCategoryRelationModelFactory;
            _relationRepository = relationRepository;
            _articleCategoryRelationAfterSaveds = articleCategoryRelationAfterSaveds;
            _articleCategoryRelationAfterDeletes = articleCategoryRelationAfterDeletes;
        }

        public async Task<IEnumerable<ArticleObjectRelationResponseModel>> ListAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel)
        {
            var data = await _relationRepository.ListAllAsync(applicationId, queryModel);

            return _articleCategoryRelationModelFactory.ConvertToListArticleObjectRelationResponseModel(data);
        }

        /// <summary>
        /// The repository's paging figures are copied unchanged, and only Content is converted, so
        /// page counts describe entities rather than converted models.
        /// </summary>
        public async Task<Pagination<ArticleObjectRelationResponseModel>> GetAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel)
        {
            var pagedata = await _relationRepository.GetAllAsync(applicationId, queryModel);

            var models = _articleCategoryRelationModelFactory.ConvertToListArticleObjectRelationResponseModel(pagedata.Content);

            return new Pagination<ArticleObjectRelationResponseModel>
            {
                CurrentPage = pagedata.CurrentPage,
                PageSize = pagedata.PageSize,
                TotalPages = pagedata.TotalPages,
                NumberOfRecords = pagedata.NumberOfRecords,
                TotalRecords = pagedata.TotalRecords,
                Content = models
            };
        }

        public async Task<int> GetCountAsync(Guid applicationId, ArticleObjectRelationQueryModel articleObjectRelationQueryModel)
        {
            return await _relationRepository.CountAsync(applicationId, articleObjectRelationQueryModel);
        }


        public async Task<IEnumerable<ArticleCategoryRelationEntity>> GetByArticleAsync(Guid applicationId, Guid articleId)
        {
            return await _relationRepository.GetByArticleAsync(applicationId, articleId);
        }


        public async Task<ArticleObjectRelationResponseModel> FindAsync(Guid applicationId, Guid articleId, Guid objectId)
        {
            var data = await _relationRepository.FindAsync(applicationId, articleId, objectId);

            return _articleCategoryRelationModelFactory.ConvertToArticleObjectRelationResponseModel(data);
        }



        /// <summary>
        /// The single request is wrapped in a one-element array so it takes the same path as a
        /// batch, including the interceptors; FirstOrDefault yields null if the repository returns
        /// nothing.
        /// </summary>
        public async Task<ArticleObjectRelationResponseModel> SaveAsync(Guid applicationId, ArticleObjectRelationRequestModel articleObjectRelation, RequestUser actor)
        {
            return (await SaveAsync(applicationId, new[] { articleObjectRelation }, actor)).FirstOrDefault();
        }

        public async Task<IEnumerable<ArticleObjectRelationResponseModel>> SaveAsync(Guid applicationId, IEnumerable<ArticleObjectRelationRequestModel> articleObjectRelation, RequestUser actor)
        {
            // Select is lazy, so each request is converted only when the repository enumerates the
            // sequence.
            var articleObjectRelations = articleObjectRelation.Select(x => _articleCategoryRelationModelFactory.ConvertToArticleCategoryRelationEntity(x));
            var data = await _relationRepository.SaveAsync(applicationId, articleObjectRelations, actor.UserId);
            var result = _articleCategoryRelationModelFactory.ConvertToListArticleObjectRelationResponseModel(data);

            // Interceptors are awaited one at a time, so if one throws, the later ones do not run,
            // even though the repository save has already returned.
            foreach (var interceptor in _articleCategoryRelationAfterSaveds.OrderBy(x => x.Order))
            {
                // The second argument is passed as null and the converted results go in the third
                // position.
                await interceptor.Intercept(applicationId, null, result, actor);
            }

            return result;
        }



        /// <summary>
        /// Removes one relation by article and object id without running after-delete interceptors.
        /// </summary>
        public async Task<ArticleObjectRelationResponseModel> DeleteAsync(Guid applicationId, Guid articleId, Guid objectId)
        {
            var data = await _relationRepository.DeleteAsync(applicationId, articleId, objectId);

            return _articleCategoryRelationModelFactory.ConvertToArticleObjectRelationResponseModel(data);
        }

        /// <summary>
        /// Items are processed in order and deleted as they go; with two items where only the first
        /// exists, the first is removed, the second throws, and the interceptors never run for the
        /// first.
        /// </summary>
        public async Task<List<ArticleObjectRelationResponseModel>> DeleteAsync(Guid appId, ArticleObjectRelationDeleteModel deleteModel)
        {
            var res = new List<ArticleObjectRelationResponseModel>();
            foreach (var item in deleteModel.ObjectRelations)
            {
                // Throw if the relation does not exist
                var relations = await GetByArticleAsync(appId, item.ArticleId);
                // A relation counts as existing only when both ObjectId and RelationType match
                // among the article's relations; otherwise the exception message names the
                // ObjectId.
                if (!relations.ToList().Any(x => x.ObjectId == item.ObjectId && x.RelationType == item.RelationType))
                {
                    throw new Exception(string.Format("ObjectId: {0} " + "ArticleRelationNotFound", item.ObjectId));
                }

                try
                {
                    res.Add(await DeleteAsync(appId, item.ArticleId, item.ObjectId));
                }
                catch (Exception ex)
                {
                    // The caught exception is rethrown with the same message and kept as the inner
                    // exception.
                    throw new Exception(ex.Message, ex);
                }
            }

            // Interceptors run once after the loop, receiving the full list of deleted relations
            // and null as the third argument.
            foreach (var interceptor in _articleCategoryRelationAfterDeletes.OrderBy(x => x.Order))
            {
                await interceptor.Intercept(appId, res, null);
            }

            return res;
        }
        /// <summary>
        /// Deletes every relation of the article in one repository call; the converted results are
        /// materialized into a list, and no interceptors are called.
        /// </summary>
        public async Task<List<ArticleObjectRelationResponseModel>> DeleteByArticleAsync(Guid applicationId, Guid articleId)
        {
            var data = await _relationRepository.DeleteByArticleAsync(applicationId, articleId);

            return _articleCategoryRelationModelFactory.ConvertToListArticleObjectRelationResponseModel(data).ToList();
        }
    }
}
