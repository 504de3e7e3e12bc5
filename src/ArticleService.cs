/*
 * Serves news articles for one application. Reads first turn an optional MainCategoryId into a
 * list of article ids, then query the repository, and list results are trimmed of heavy fields
 * before they are mapped to response models. Saves load the current versions, run the ordered
 * before-save interceptors, decide whether the work-content store gets a new version, queue a
 * background job that rewrites the article's object relations, save through the repository and run
 * the after-save interceptors. Partial updates copy the stored article and overlay only the fields
 * supplied. Locking toggles per user, with a timed takeover read from a system parameter, and the
 * paging figures of the last category relation lookup are kept on the instance for the category
 * listing to read back.
 */
#region USING

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Hangfire;
using Hangfire.Storage;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using GALREVAN.NewsMng.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.Entities.Metadata.Enums;
using GALREVAN.TrackingMng.Business;
using GALREVAN.TrackingMng.Business.Models;
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.Dictionary.Entities;
using GALREVAN.TrackingMng.Entities;
using GALREVAN.SearchService.Business;
using GALREVAN.Portal.Common;

#endregion

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Holds only injected dependencies and the three public paging properties below; each method's
    /// result depends on no other state.
    /// </summary>
    public class ArticleService : IArticleService
    {
        /// <summary>
        /// Search index for articles; written only by UpdatePageViewsAsync, after the page-view
        /// count is refreshed.
        /// </summary>
        private readonly ISearchObjectService<ArticleBaseModel> _searchObjectArticleService;
        /// <summary>
        /// Metadata store; only the PageViews field is written, and only in UpdatePageViewsAsync.
        /// </summary>
        private readonly IMetadataService _metadataService;
        private readonly IArticleRepository _articleRepository;
        /// <summary>
        /// Tracking data read by UpdatePageViewsAsync: which articles were tracked and their
        /// page-view totals.
        /// </summary>
        private readonly IObjectTrackingService _objectTrackingService;
        /// <summary>
        /// Turns a stored work content into an article model so IsCreateNewWorkContentVersion can
        /// compare it field by field.
        /// </summary>
        private readonly IArticleModelFactory _articleModelFactory;
        /// <summary>
        /// System parameters; read only for the key time-to-lock-article in CheckLockAsync.
        /// </summary>
        private readonly ISysParamService _sysParamService;
        /// <summary>
        /// Holds every relation type used here, including Article-Event, Article-Link and
        /// Article-Category. The listings read it, and SaveArticleRelations rewrites it.
        /// </summary>
        private readonly IArticleCategoryRelationRepository _categoryRelationRepository;
        /// <summary>
        /// Work-content versions; the latest one for an article decides whether a save creates a
        /// new version.
        /// </summary>
        private readonly IWorkContentService _workContentService;
        /// <summary>
        /// Each sequence here may be empty, which the Any checks skip. Interceptors are sorted by
        /// Order, ascending, each time they are used.
        /// </summary>
        private readonly IEnumerable<IArticleBeforeSavedInterceptor> _articleBeforeSavedInterceptors;
        private readonly IEnumerable<IArticleAfterSavedInterceptor> _articleAfterSavedInterceptors;
        private readonly IEnumerable<IArticleAfterDeletedInterceptor> _articleAfterDeletedInterceptors;

        /// <summary>
        /// Paging figures from the most recent GetArticleIdsByCategoryAsync call, shared by the
        /// whole instance. GetArticlesByCategoryAsync with a Guid and a relation query reads them
        /// right after that call. Any GetAllAsync, ListAllAsync or GetCountAsync with a
        /// MainCategoryId also overwrites them, through BuildArticleQueryModel.
        /// </summary>
        public int TmpTotalPages { get; set; }
        public int TmpTotalRecords { get; set; }
        public int TmCurentPage { get; set; }
        
        /// <summary>
        /// Only stores the dependencies. The interceptor sequences are kept as given and sorted at
        /// each use.
        /// </summary>
        public ArticleService(
            IArticleRepository articleRepository,
            IArticleModelFactory articleModelFactory,
            IArticleCategoryRelationRepository categoryRelationRepository,
            IWorkContentService workContentService,
            ISysParamService sysParamService,
            IObjectTrackingService objectTrackingService,
            IEnumerable<IArticleBeforeSavedInterceptor> articleBeforeSavedInterceptors,
            IEnumerable<IArticleAfterSavedInterceptor> articleAfterSavedInterceptors,
            IEnumerable<IArticleAfterDeletedInterceptor> articleAfterDeletedInterceptors,
            IMetadataService metadataService,
            
            ISearchObjectService<ArticleBaseModel> searchObjectArticleService
        )
        {
            _articleRepository = articleRepository;
            _articleModelFactory = articleModelFactory;
            _categoryRelationRepository = categoryRelationRepository;
            _workContentService = workContentService;
            _objectTrackingService = objectTrackingService;
            _articleBeforeSavedInterceptors = articleBeforeSavedInterceptors;
            _articleAfterSavedInterceptors = articleAfterSavedInterceptors;
            _articleAfterDeletedInterceptors = articleAfterDeletedInterceptors;
            _metadataService = metadataService;
            _sysParamService = sysParamService;
            _searchObjectArticleService = searchObjectArticleService;
        }

        /// <summary>
        /// The actor takes no part in the query; the call goes on to the overload without it.
        /// </summary>
        public virtual async Task<Pagination<ArticleResponseModel>> GetAllAsync(Guid applicationId,
            ArticleQueryModel queryModel, RequestUser actor)
        {
            return await GetAllAsync(applicationId, queryModel);
        }

        /// <summary>
        /// Lấy toàn bộ danh sách phân trang
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<Pagination<ArticleResponseModel>> GetAllAsync(Guid applicationId, ArticleQueryModel queryModel)
        {
            // A MainCategoryId filter becomes article ids here. A null result means that category
            // has no articles, so an empty page is returned without an article query.
            queryModel = await BuildArticleQueryModel(applicationId, queryModel);
            if (queryModel == null)
            {
                return new Pagination<ArticleResponseModel>() { Content = new List<ArticleResponseModel>() };
            }

            var data = await _articleRepository.GetAllAsync(applicationId, queryModel);

            // Trims the page content in place before the mapping below copies it: the body and ACL
            // always, and labels, the ACL object and relations unless they are asked for.
            TransformListArticleResponse(data?.Content, queryModel);
            
            return data.AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Lấy toàn bộ danh sách không phân trang
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<ArticleResponseModel>> ListAllAsync(Guid applicationId,
            ArticleQueryModel queryModel)
        {
            // Same category step as in GetAllAsync. This path has no paging, so every matching
            // article is loaded.
            queryModel = await BuildArticleQueryModel(applicationId, queryModel);
            if (queryModel == null)
            {
                return new List<ArticleResponseModel>();
            }

            var data = await _articleRepository.ListAllAsync(applicationId, queryModel);
            TransformListArticleResponse(data, queryModel);
            return data.ToList().AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// The actor is unused; the count does not depend on who asks.
        /// </summary>
        public virtual Task<int> GetCountAsync(Guid applicationId, ArticleQueryModel queryModel, RequestUser actor)
        {
            return GetCountAsync(applicationId, queryModel);
        }

        public virtual async Task<int> GetCountAsync(Guid applicationId, ArticleQueryModel queryModel)
        {
            queryModel = await BuildArticleQueryModel(applicationId, queryModel);
            // A category with no articles counts as 0 without a repository call.
            return queryModel == null ? 0 : await _articleRepository.GetCountAsync(applicationId, queryModel);
        }
        //query  từ listID,response =list tương ứng
        //Mục đích: lấy danh sách bài viết theo ds Id

        public virtual async Task<IEnumerable<ArticleResponseModel>> GetArticlesByIds(Guid applicationId, IEnumerable<Guid> articleIds)
        {
            // No trimming is applied here, unlike in the list methods, so content, ACL and
            // relations come back as the repository returns them.
            var articles = await _articleRepository.ListByIdsAsync(applicationId, articleIds);
            return articles.ToList().AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Lấy chi tiết bài viết theo Id
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public virtual async Task<ArticleResponseModel> FindAsync(Guid applicationId, Guid articleId)
        {
            var article = await _articleRepository.FindAsync(applicationId, articleId);
            // The full article is returned; nothing is trimmed.
            return article.AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Lấy chi tiết bài viết theo link
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public virtual Task<ArticleResponseModel> FindByUriAsync(Guid applicationId, string uri)
        {
            // The repository already returns the response model, so no mapping step is needed.
            return _articleRepository.FindByUriAsync(applicationId, uri);
        }

        /// <summary>
        /// Lấy chi tiết bài viết đã được xuất bản theo Id
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<ArticleResponseModel> FindPublishedArticleAsync(Guid applicationId, Guid id)
        {
            var data = await FindAsync(applicationId, id);

            // Only an explicit true counts as published. Null or false, or no such article, gives
            // null.
            if (data != null && data.IsPublish.HasValue)
            {
                if (data.IsPublish.Value)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Lấy danh sách bài viết thuộc về Category
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync
        (
            Guid applicationId,
            Guid categoryId,
            PublishedArticleQueryModel queryModel)
        {
            // The category's published articles, a page of them; no linked ids gives an empty page.
            var articlesByCategory =         
                (await _categoryRelationRepository     
                    .GetArticlesByObjectIdsAsync
                        (applicationId, new List<Guid>{categoryId},
                            new ArticleObjectRelationQueryModel()))
                .Content.Select(x
                    => x
                        .ArticleId);

            // The relation lookup above uses a fresh ArticleObjectRelationQueryModel, so the
            // caller's page settings do not limit it; only the article query below is paged.
            if (!articlesByCategory.Any())
            {
                return new Pagination<ArticleBaseModel>() { Content = new List<ArticleBaseModel>() };
            }

            // Three filters narrow the result together: the category id as text in CategoryCodes,
            // published articles only, and the ids just found. The page is mapped back to the base
            // model.
            return (await GetAllAsync(applicationId, new ArticleQueryModel
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                CategoryCodes = new[] { categoryId.ToString() },
                IsPublish = true,
                ListId = articlesByCategory
            })).AutoMap<ArticleResponseModel, ArticleBaseModel>();
        }

        /// <summary>
        /// The articles linked to the category whose code is categoryAlias, a page of them; no
        /// linked article gives an empty page.
        /// </summary>
        public virtual async Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, string categoryAlias, ArticleObjectRelationQueryModel queryModel)
        {
            // The caller's queryModel is changed in place. Its RelationType and ObjectCodes are
            // overwritten, so these values stay on it after the call.
            queryModel.RelationType = "Article-Category";
            queryModel.ObjectCodes = new[] { categoryAlias };
            // ListAllAsync returns every matching relation, unpaged. The caller's page settings
            // apply only to the articles, so the result keeps the article query's own page
            // figures.
            var articleIds = (await _categoryRelationRepository.ListAllAsync(applicationId, queryModel)).Select(x => x.ArticleId).ToList();

            if (!articleIds.Any())
            {
                return new Pagination<ArticleBaseModel>() { Content = new List<ArticleBaseModel>() };
            }

            return (await GetAllAsync(applicationId, new ArticleQueryModel()
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                FullTextSearch = queryModel.FullTextSearch,
                ListId = articleIds
            })).AutoMap<ArticleResponseModel, ArticleBaseModel>();
        }

        /// <summary>
        /// Lấy danh sách bài viết theo Category Id
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="numberOfArticles"></param>
        /// <returns></returns>
        public Task<Pagination<ArticleResponseModel>> GetArticlesByCategoryAsync(Guid applicationId,
            Guid categoryId, int numberOfArticles)
        {
            // Takes the first numberOfArticles relations of the category; for example, 5 gives
            // page 1 with a page size of 5.
            return GetArticlesByCategoryAsync(applicationId, categoryId,
                new ArticleObjectRelationQueryModel { PageSize = numberOfArticles, CurrentPage = 1 });
        }

        public virtual async Task<Pagination<ArticleResponseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, ArticleObjectRelationQueryModel queryModel)
        {
            // This call also sets TmpTotalPages, TmpTotalRecords and TmCurentPage, which are read
            // below to overwrite the page figures.
            var articleIds = await GetArticleIdsByCategoryAsync(applicationId, categoryId, queryModel);

            if (articleIds.Any())
            {
                // Page 1 is asked for because articleIds already hold just the requested page of
                // relations, and asking for the caller's page again would skip past them. For
                // example, page 3 with a size of 10 yields 10 ids, all of which sit on page 1 of
                // the article query.
                var articles = await GetAllAsync(applicationId, new ArticleQueryModel()
                {
                    PageSize = queryModel.PageSize,
                    CurrentPage = 1,
                    FullTextSearch = queryModel.FullTextSearch,
                    ListId = articleIds
                });
                // The relations are paged once; the page carries their figures.
                articles.CurrentPage = TmCurentPage;
                articles.TotalPages = TmpTotalPages;
                articles.TotalRecords = TmpTotalRecords;
                return articles;
            }

            return new Pagination<ArticleResponseModel>() { Content = new List<ArticleResponseModel>() };
        }

        /// <summary>
        /// Lấy danh sách Id bài viết thuộc 1 nhóm
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="categoryId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<Guid>> GetArticleIdsByCategoryAsync(Guid applicationId, Guid categoryId, ArticleObjectRelationQueryModel queryModel)
        {
            // The caller's queryModel is modified: RelationType is forced to Article-Category, so
            // any other type set there is lost.
            queryModel.RelationType = "Article-Category";
            var relations = await _categoryRelationRepository.GetArticlesByObjectIdsAsync(applicationId, new List<Guid>() { categoryId }, queryModel);
            var articleIds = relations.Content.Select(x => x.ArticleId).ToList();
            // Kept on the instance so GetArticlesByCategoryAsync can copy these figures onto the
            // article page.
            TmpTotalPages = relations.TotalPages;
            TmpTotalRecords = relations.TotalRecords;
            TmCurentPage = relations.CurrentPage;
            return articleIds;
        }

        /// <summary>
        /// Lấy danh sách bài viết thuộc 1 sự kiện
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="newsEventId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<Pagination<ArticleResponseModel>> GetArticlesByNewsEventAsync(Guid applicationId, Guid newsEventId, ArticleObjectRelationQueryModel queryModel)
        {
            // The caller's queryModel is changed in the same way, here to Article-Event. Page
            // figures are read from the local relations result rather than from the instance
            // properties.
            queryModel.RelationType = "Article-Event";
            var relations = await _categoryRelationRepository.GetArticlesByObjectIdsAsync(applicationId, new List<Guid>() { newsEventId }, queryModel);
            var articleIdsOfNewsEvent = relations.Content.Select(x => x.ArticleId);

            if (articleIdsOfNewsEvent.Any())
            {
                // Page 1, for the same reason as in the category listing: the ids already form one
                // page of relations.
                var articles = await GetAllAsync(applicationId, new ArticleQueryModel()
                {
                    PageSize = queryModel.PageSize,
                    CurrentPage = 1,
                    FullTextSearch = queryModel.FullTextSearch,
                    ListId = articleIdsOfNewsEvent
                });
                articles.CurrentPage = relations.CurrentPage;
                articles.TotalPages = relations.TotalPages;
                articles.TotalRecords = relations.TotalRecords;
                return articles;
            }

            return new Pagination<ArticleResponseModel>() { Content = new List<ArticleResponseModel>() };
        }

        /// <summary>
        /// Lấy danh sách bài viết đã được xuất bản
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        public virtual async Task<Pagination<ArticleResponseModel>> GetPublishedArticlesAsync(Guid applicationId,
            PublishedArticleQueryModel queryModel)
        {
            // Only paging is taken from queryModel, and the query is limited to published
            // articles.
            var query = new ArticleQueryModel()
            {
                PageSize = queryModel.PageSize,
                CurrentPage = queryModel.CurrentPage,
                IsPublish = true
            };

            return await GetAllAsync(applicationId, query);
        }

        /// <summary>
        /// Thêm mới hoặc cập nhật bài viết
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="article"></param>
        /// <param name="actor"></param>
        /// <returns></returns>
        public virtual async Task<ArticleResponseModel> SaveAsync(Guid applicationId,
            ArticleUpdateRequestModel article, RequestUser actor)
        {
            // Relations are added or updated, but stored relations that were not sent are kept,
            // because replaceCurrentRelations is false.
            return await SaveAsync(applicationId, article, false, actor);
        }

        public virtual async Task<ArticleResponseModel> SaveAsync(Guid applicationId,
            ArticleUpdateRequestModel article,bool replaceCurrentRelations, RequestUser actor)
        {
            bool createNewWorkContentVersion = false;
            WorkContentEntity existWorkContent = null;

            // Only an existing article can have work content. For a new one, existWorkContent
            // stays null, which makes the check below ask for a new version.
            if (article.Id != Guid.Empty)
            {
                var lastWorkContent = await _workContentService.FindLastestByNodeAsync(applicationId, article.Id);

                if (lastWorkContent != null)
                {
                    // The latest entry is reloaded by its own application id and id, giving the
                    // full entity that IsCreateNewWorkContentVersion compares.
                    existWorkContent = await _workContentService.FindAsync(lastWorkContent.ApplicationId, lastWorkContent.Id);
                }
            }

            createNewWorkContentVersion = await IsCreateNewWorkContentVersion(existWorkContent, article);

            // An IsCreateWorkContent of true forces a new version, whatever the comparison found;
            // false or null leaves the result as it is.
            if (article.IsCreateWorkContent.HasValue && article.IsCreateWorkContent.Value)
            {
                createNewWorkContentVersion = true;
            }

            return await SaveAsync(applicationId, article, createNewWorkContentVersion, replaceCurrentRelations, actor);
        }

        public virtual async Task<ArticleResponseModel> SaveAsync(Guid applicationId,
            ArticleUpdateRequestModel article, bool createNewWorkContentVersion, bool replaceCurrentRelations, RequestUser actor)
        {
            // Wraps the single article in a one-element batch and returns its only result.
            return (await SaveAsync(applicationId, new ArticleUpdateRequestModel[] { article }, createNewWorkContentVersion,replaceCurrentRelations, actor)).FirstOrDefault();
        }

        public virtual async Task<IEnumerable<ArticleResponseModel>> SaveAsync(Guid applicationId,
            IEnumerable<ArticleUpdateRequestModel> articles, bool createNewWorkContentVersion, bool replaceCurrentRelations, RequestUser actor)
        {
            // Old versions are collected first so interceptors can compare old and new. An id with
            // no stored article adds null, which the lookups below pass over through x?.Id.
            var oldArticles = new List<ArticleResponseModel>();
            var articlesList = articles.ToList();

            foreach (var article in articlesList)
            {
                if (article.Id != Guid.Empty)
                {
                    oldArticles.Add(await this.FindAsync(applicationId, article.Id));
                }
                else
                {
                    // A new article gets its id before interceptors and relations see it. The
                    // input string includes a fresh Guid, so the string differs on every call,
                    // even for the same SeoUri.
                    article.Id = GuidUtils.GenerateGuidFromString($"{applicationId.ToString()}-{article.SeoUri}-{Guid.NewGuid()}");
                }

                // An article without its own ApplicationId takes the one passed to this call.
                if (article.ApplicationId == Guid.Empty)
                {
                    article.ApplicationId = applicationId;
                }
            }

            // Every before-save interceptor runs for every article before any article is saved.
            // For one article they run in ascending Order, each awaited, and all receive the same
            // request object, so a later interceptor sees what an earlier one changed.
            if (_articleBeforeSavedInterceptors.Any())
            {
                foreach (var article in articlesList)
                {
                    foreach (var interceptor in _articleBeforeSavedInterceptors.OrderBy(x => x.Order))
                    {
                        await interceptor.Intercept(applicationId, oldArticles?.FirstOrDefault(x => x?.Id == article?.Id), article, actor);
                    }
                }
            }

            // Relations are queued and articles saved one at a time; see SaveArticlesNodes.
            var result = await SaveArticlesNodes(applicationId, articlesList, createNewWorkContentVersion, replaceCurrentRelations, actor);

            // After-save interceptors get the saved result and the old version found above, which
            // is null for a new article.
            if (_articleAfterSavedInterceptors.Any())
            {
                foreach (var item in result)
                {
                    foreach (var interceptor in _articleAfterSavedInterceptors.OrderBy(x => x.Order))
                    {
                        await interceptor.Intercept(applicationId, oldArticles?.FirstOrDefault(x => x?.Id == item?.Id), item, actor);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps the article as a one-element batch and returns the only result.
        /// </summary>
        public virtual async Task<ArticleResponseModel> SaveWithoutArticleRelationsAsync(Guid applicationId, ArticleUpdateRequestModel article, RequestUser actor)
        {
            return (await SaveWithoutArticleRelationsAsync(applicationId, new ArticleUpdateRequestModel[] { article }, actor)).FirstOrDefault();
        }

        /// <summary>
        /// Same flow as the batch SaveAsync, but HandleSaveArticleRelations is never called, so the
        /// stored relations and the MainCategoryId derived from them are left as they are.
        /// </summary>
        public virtual async Task<IEnumerable<ArticleResponseModel>> SaveWithoutArticleRelationsAsync(Guid applicationId, IEnumerable<ArticleUpdateRequestModel> articles, RequestUser actor)
        {
            var oldArticles = new List<ArticleResponseModel>();
            var articlesList = articles.ToList();

            foreach (var article in articlesList)
            {
                if (article.Id != Guid.Empty)
                {
                    oldArticles.Add(await this.FindAsync(applicationId, article.Id));
                }
                else
                {
                    article.Id = GuidUtils.GenerateGuidFromString($"{applicationId.ToString()}-{article.SeoUri}-{Guid.NewGuid()}");
                }

                if (article.ApplicationId == Guid.Empty)
                {
                    article.ApplicationId = applicationId;
                }
            }

            if (_articleBeforeSavedInterceptors.Any())
            {
                foreach (var article in articlesList)
                {
                    foreach (var interceptor in _articleBeforeSavedInterceptors.OrderBy(x => x.Order))
                    {
                        await interceptor.Intercept(applicationId, oldArticles?.FirstOrDefault(x => x?.Id == article?.Id), article, actor);
                    }
                }
            }

            var result = new List<ArticleResponseModel>();

            foreach (var article in articlesList)
            {
                // The repository is always told not to create a new work-content version here.
                result.Add(await this._articleRepository.SaveAsync(applicationId, article, createNewWorkContentVersion: false, actor));
            }

            if (_articleAfterSavedInterceptors.Any())
            {
                foreach (var item in result)
                {
                    foreach (var interceptor in _articleAfterSavedInterceptors.OrderBy(x => x.Order))
                    {
                        await interceptor.Intercept(applicationId, oldArticles?.FirstOrDefault(x => x?.Id == item?.Id), item, actor);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Per article, relations come first and the article row second. HandleSaveArticleRelations
        /// sets MainCategoryId from the relation flagged as main, and that value must be on the
        /// request before the repository saves it.
        /// </summary>
        public virtual async Task<IEnumerable<ArticleResponseModel>> SaveArticlesNodes(
            Guid applicationId,
            List<ArticleUpdateRequestModel> articlesList,
            bool createNewWorkContentVersion, bool replaceCurrentRelations, RequestUser actor)
        {
            var result = new List<ArticleResponseModel>();

            foreach (var article in articlesList)
            {
                await HandleSaveArticleRelations(applicationId, article,replaceCurrentRelations, actor);
                var savedResult = await _articleRepository.SaveAsync(applicationId, article, createNewWorkContentVersion, actor);

                // IsHotFixed is added to the returned metadata after saving, as the text of the
                // bool. It shows in the response and in the after-save interceptors, but this save
                // does not store it.
                if (article.IsHotFixed != null && article.IsHotFixed.Value)
                {
                    if (savedResult.MetadataContentObj == null)
                    {
                        // The saved metadata list may be null; it is created so the field can be
                        // added.
                        savedResult.MetadataContentObj = new List<MetaField>();
                    }

                    savedResult.MetadataContentObj.Add(new MetaField
                    {
                        FieldName = "IsHotFixed",
                        FieldValues = article.IsHotFixed.Value.ToString()
                    });
                }

                result.Add(savedResult);
            }

            return result;
        }
        
        /// <summary>
        /// Cập nhật lượt truy cập
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ArticleResponseModel>> UpdatePageViewsAsync(Guid applicationId, DateTime fromDate, RequestUser actor)
        {
            var result = new List<ArticleResponseModel>();

            // From and to are both fromDate, so the filter covers that single value; the tracking
            // service decides what it matches.
            var trackings = await this._objectTrackingService.ListAllAsync(applicationId, new ObjectTrackingQueryModel()
            {
                ObjectType = "news-article",
                CreatedOnDateFrom = fromDate,
                CreatedOnDateTo = fromDate
            });

            if (trackings.Any())
            {
                // An article with several trackings is handled once per tracking and appears that
                // many times in the result.
                foreach (var tracking in trackings)
                {
                    // Tracking object ids that are not Guids are skipped, as are ids that match no
                    // article.
                    if (Guid.TryParse(tracking.ObjectId, out var articleId))
                    {
                        var article = await this.FindAsync(applicationId, articleId);

                        if (article != null)
                        {
                            // The total is asked for by application and article id only, with no
                            // date filter. A null total counts as 0.
                            var pageViews = await _objectTrackingService.GetPageViewsByObjectAsync(applicationId, articleId);
                            article.PageViews = pageViews.TotalPageViews ?? 0;

                            // Stored as a Double metadata field named PageViews, both as a number
                            // and as text.
                            await _metadataService.AddAsync(applicationId, articleId, new MetadataEntity
                            {
                                MetaFieldName = "PageViews",
                                DoubleValue = Convert.ToDouble(pageViews.TotalPageViews ?? 0),
                                FieldValueTexts = pageViews?.TotalPageViews.ToString(),
                                FieldType = MetafieldTypeEnum.Double
                            }, actor);

                            // The article, now carrying the new PageViews, is indexed again so
                            // search results show the count.
                            await _searchObjectArticleService.IndexAsync(applicationId, article);
                            
                            // Only the id and the count are returned for each handled tracking.
                            result.Add(new ArticleResponseModel()
                            {
                                Id = articleId,
                                PageViews = pageViews.TotalPageViews ?? 0
                            });
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Partial update. The stored article is copied into a full update request, each field the
        /// patch supplies overrides the copy, and the whole request is saved with relation
        /// replacement on.
        /// </summary>
        public async Task<ArticleResponseModel> PatchUpdateAsync(Guid applicationId, ArticlePatchRequestModel model, RequestUser actor)
        {
            var article = await this.FindAsync(applicationId, model.Id);

            if (article == null)
            {
                // No article has model.Id, so nothing is saved.
                throw new ArgumentException("ArticleNotFound");
            }

            //build update requestmodel 
            var updateModel = new ArticleUpdateRequestModel()
            {
                CreatedByUserId = article.CreatedByUserId,
                LastModifiedByUserId = article.LastModifiedByUserId,
                LastModifiedOnDate = article.LastModifiedOnDate,
                CreatedOnDate = article.CreatedOnDate,
                Id = article.Id,
                StorylineType = article.StorylineType,
                StorylineTypeName = article.StorylineTypeName,
                Title = article.Title,
                TitleWithoutVietnameseCharacter = article.TitleWithoutVietnameseCharacter,
                SubTitle = article.SubTitle,
                Lead = article.Lead,
                ImageUrl = article.ImageUrl,
                ImageTitle = article.ImageTitle,
                ImageTitleWithoutVietnameseCharacter = article.ImageTitleWithoutVietnameseCharacter,
                ImageTitleDescription = article.ImageTitleDescription,
                ArticleContent = article.ArticleContent,
                ACLObject = article.ACLObject,
                ContentTypeObj = article.ContentTypeObj,

                IsLiveShow = article.IsLiveShow,
                HasImage = article.HasImage,
                HasVideo = article.HasVideo,
                HasTimer = article.HasTimer,
                HasAttachment = article.HasAttachment,
                NumberOfLike = article.NumberOfLike,
                NumberOfComment = article.NumberOfComment,
                CommentAllowed = article.CommentAllowed,
                ReviewAllowed = article.ReviewAllowed,

                Authors = article.Authors,
                Source = article.Source,
                SourceUrl = article.SourceUrl,
                NumberOfVisited = article.NumberOfVisited,
                NumberOfDownload = article.NumberOfDownload,
                Language = article.Language,

                IsPublish = article.IsPublish,
                IsShowImageTopInPortalView = article.IsShowImageTopInPortalView,
                IsLocking = article.IsLocking,
                PublishOnDate = article.PublishOnDate,
                PublishStartDate = article.PublishStartDate,
                PublishEndDate = article.PublishEndDate,
                Status = article.Status,
                MigrationId = article.MigrationId,
                LockStatus = article.LockStatus,
                LastLockedByUserID = article.LastLockedByUserID,
                LastLockedOnDate = article.LastLockedOnDate,
                LayoutRenderType = article.LayoutRenderType,
                PageViews = article.PageViews,

                WordCount = article.WordCount,
                ImageCount = article.ImageCount,
                VideoCount = article.VideoCount,
                AlbumCount = article.AlbumCount,
                PlaylistCount = article.PlaylistCount,
                NumberOfMobileVisited = article.NumberOfMobileVisited,
                Audio = article.Audio,
                HasAudio = article.HasAudio,
                LabelsObjs = article.LabelsObjs,
                PriorityObj = article.PriorityObj,
                MainCategoryId = article.MainCategoryId,
                MainCategoryAlias = article.MainCategoryAlias,
                MainCategoryName = article.MainCategoryName,

                SeoUri = article.SeoUri,
                SeoTitle = article.SeoTitle,
                SeoKeywords = article.SeoKeywords,
                SeoDescription = article.SeoDescription,
                Order = article.Order,

                Type = article.Type,
                WorkflowCode = article.WorkflowCode,
                WorkflowState = article.WorkflowState,
                WorkflowStatus = article.WorkflowStatus,
                WorkflowStateCode = article.WorkflowStateCode,
                WorkflowStateColor = article.WorkflowStateColor,
                ConstraintCount = article.ConstraintCount,
                IsSearchable = article.IsSearchable,
                MetadataContentObj = article.MetadataContentObj,
                PublisherId = article.PublisherId,
                PublisherName = article.PublisherName,
                CreatedByUserName = article.CreatedByUserName,
                LastModifiedName = article.LastModifiedName,

                RelatedObjs = article.RelatedObjs,
                ObjectRelations = article.ObjectRelations,

                PageContentId = article.PageContentId,
                PageContentCode = article.PageContentCode,
                PageContentName = article.PageContentName,
                PageContentUri = article.PageContentUri,
                Ref = article.Ref,
                IsBuildRelationForParent = article.IsBuildRelationForParent,
            };

            // Overlay rules below: nullable values and lists count when they are not null. Most
            // strings count only when neither null nor empty, so a patch cannot clear them.
            // SubTitle, Lead, ImageUrl, ArticleContent and the Seo fields only need to be not
            // null, so an empty string does clear them.
            if (model.StorylineType != null)
            {
                updateModel.StorylineType = model.StorylineType.Value;
            }

            if (!string.IsNullOrEmpty(model.StorylineTypeName))
            {
                updateModel.StorylineTypeName = model.StorylineTypeName;
            }

            // IsHotFixed and IsCreateWorkContent are taken only when true. Neither is copied from
            // the stored article, so otherwise they stay unset.
            if (model.IsHotFixed != null && model.IsHotFixed.Value)
            {
                updateModel.IsHotFixed = model.IsHotFixed.Value;
            }

            if (model.IsCreateWorkContent != null && model.IsCreateWorkContent.Value)
            {
                updateModel.IsCreateWorkContent = model.IsCreateWorkContent.Value;
            }

            if (!string.IsNullOrEmpty(model.Title))
            {
                updateModel.Title = model.Title;
            }

            if (!string.IsNullOrEmpty(model.TitleWithoutVietnameseCharacter))
            {
                updateModel.TitleWithoutVietnameseCharacter = model.TitleWithoutVietnameseCharacter;
            }

            if (model.SubTitle != null)
            {
                updateModel.SubTitle = model.SubTitle;
            }

            if (model.Lead != null)
            {
                updateModel.Lead = model.Lead;
            }

            if (model.ImageUrl != null)
            {
                updateModel.ImageUrl = model.ImageUrl;
            }

            if (!string.IsNullOrEmpty(model.ImageTitle))
            {
                updateModel.ImageTitle = model.ImageTitle;
            }

            if (!string.IsNullOrEmpty(model.ImageTitleWithoutVietnameseCharacter))
            {
                updateModel.ImageTitleWithoutVietnameseCharacter = model.ImageTitleWithoutVietnameseCharacter;
            }

            if (!string.IsNullOrEmpty(model.ImageTitleDescription))
            {
                updateModel.ImageTitleDescription = model.ImageTitleDescription;
            }

            if (model.ArticleContent != null)
            {
                updateModel.ArticleContent = model.ArticleContent;
            }

            if (model.ContentTypeObj != null)
            {
                updateModel.ContentTypeObj = model.ContentTypeObj.Value;
            }

            if (model.IsLiveShow != null)
            {
                updateModel.IsLiveShow = model.IsLiveShow.Value;
            }

            if (model.HasImage != null)
            {
                updateModel.HasImage = model.HasImage.Value;
            }

            if (model.HasVideo != null)
            {
                updateModel.HasVideo = model.HasVideo.Value;
            }

            if (model.HasTimer != null)
            {
                updateModel.HasTimer = model.HasTimer.Value;
            }

            if (model.HasAttachment != null)
            {
                updateModel.HasAttachment = model.HasAttachment.Value;
            }

            if (model.MetadataContentObj != null)
            {
                updateModel.MetadataContentObj = model.MetadataContentObj;
            }

            if (model.NumberOfLike != null)
            {
                updateModel.NumberOfLike = model.NumberOfLike.Value;
            }

            if (model.NumberOfComment != null)
            {
                updateModel.NumberOfComment = model.NumberOfComment.Value;
            }

            if (model.CommentAllowed != null)
            {
                updateModel.CommentAllowed = model.CommentAllowed.Value;
            }

            if (model.ReviewAllowed != null)
            {
                updateModel.ReviewAllowed = model.ReviewAllowed.Value;
            }

            if (model.Authors != null)
            {
                updateModel.Authors = model.Authors;
            }

            if (!string.IsNullOrEmpty(model.Source))
            {
                updateModel.Source = model.Source;
            }

            if (!string.IsNullOrEmpty(model.SourceUrl))
            {
                updateModel.SourceUrl = model.SourceUrl;
            }

            if (!string.IsNullOrEmpty(model.Type))
            {
                updateModel.Type = model.Type;
            }

            if (model.NumberOfVisited != null)
            {
                updateModel.NumberOfVisited = model.NumberOfVisited.Value;
            }

            if (model.NumberOfDownload != null)
            {
                updateModel.NumberOfDownload = model.NumberOfDownload.Value;
            }

            if (!string.IsNullOrEmpty(model.Language))
            {
                updateModel.Language = model.Language;
            }

            if (model.IsPublish != null)
            {
                updateModel.IsPublish = model.IsPublish.Value;
            }

            if (model.IsShowImageTopInPortalView != null)
            {
                updateModel.IsShowImageTopInPortalView = model.IsShowImageTopInPortalView.Value;
            }

            if (model.IsLocking != null)
            {
                updateModel.IsLocking = model.IsLocking.Value;
            }

            if (model.IsBuildRelationForParent != null)
            {
                updateModel.IsBuildRelationForParent = model.IsBuildRelationForParent.Value;
            }

            // DateTime.MinValue means clear: it stores null, while any other date is kept. For
            // example, a PublishOnDate of DateTime.MinValue removes the publish date.
            if (model.PublishOnDate != null)
            {
                updateModel.PublishOnDate = model.PublishOnDate.Value == DateTime.MinValue ? null : model.PublishOnDate.Value;
            }

            if (model.PublishStartDate != null)
            {
                updateModel.PublishStartDate = model.PublishStartDate.Value == DateTime.MinValue ? null : model.PublishStartDate.Value;
            }

            if (model.PublishEndDate != null)
            {
                updateModel.PublishEndDate = model.PublishEndDate.Value == DateTime.MinValue ? null : model.PublishEndDate.Value;
            }

            if (model.Status != null)
            {
                updateModel.Status = model.Status.Value;
            }

            if (!string.IsNullOrEmpty(model.MigrationId))
            {
                updateModel.MigrationId = model.MigrationId;
            }

            if (model.LayoutRenderType != null)
            {
               updateModel.LayoutRenderType = model.LayoutRenderType.Value;
            }

            if (model.LockStatus != null)
            {
                updateModel.LockStatus = model.LockStatus.Value;
            }

            if (model.LastLockedByUserID != null)
            {
                updateModel.LastLockedByUserID = model.LastLockedByUserID.Value;
            }

            if (model.LastLockedOnDate != null)
            {
                updateModel.LastLockedOnDate = model.LastLockedOnDate.Value;
            }

            if (model.PageViews != null)
            {
                updateModel.PageViews = model.PageViews.Value;
            }

            if (model.WordCount != null)
            {
                updateModel.WordCount = model.WordCount.Value;
            }

            if (model.ImageCount != null)
            {
                updateModel.ImageCount = model.ImageCount.Value;
            }

            if (model.VideoCount != null)
            {
                updateModel.VideoCount = model.VideoCount.Value;
            }

            if (model.AlbumCount != null)
            {
                updateModel.AlbumCount = model.AlbumCount.Value;
            }

            if (model.PlaylistCount != null)
            {
                updateModel.PlaylistCount = model.PlaylistCount.Value;
            }

            if (model.NumberOfMobileVisited != null)
            {
                updateModel.NumberOfMobileVisited = model.NumberOfMobileVisited.Value;
            }

            if (!string.IsNullOrEmpty(model.Audio))
            {
                updateModel.Audio = model.Audio;
            }

            if (model.HasAudio != null)
            {
                updateModel.HasAudio = model.HasAudio.Value;
            }

            if (model.ConstraintCount != null)
            {
                updateModel.ConstraintCount = model.ConstraintCount.Value;
            }

            if (model.LabelsObjs != null)
            {
                updateModel.LabelsObjs = model.LabelsObjs;
            }

            if (model.PriorityObj != null)
            {
                updateModel.PriorityObj = model.PriorityObj.Value;
            }

            if (model.RelatedObjs != null)
            {
                updateModel.RelatedObjs = model.RelatedObjs;
            }

            if (model.ACLObject != null)
            {
                updateModel.ACLObject = model.ACLObject;
            }

            if (model.MainCategoryId != null)
            {
                updateModel.MainCategoryId = model.MainCategoryId;
            }

            if (!string.IsNullOrEmpty(model.MainCategoryAlias))
            {
                updateModel.MainCategoryAlias = model.MainCategoryAlias;
            }

            if (!string.IsNullOrEmpty(model.MainCategoryName))
            {
                updateModel.MainCategoryName = model.MainCategoryName;
            }

            if (model.SeoUri != null)
            {
                updateModel.SeoUri = model.SeoUri;
            }

            if (model.SeoTitle != null)
            {
                updateModel.SeoTitle = model.SeoTitle;
            }

            if (model.SeoDescription != null)
            {
                updateModel.SeoDescription = model.SeoDescription;
            }

            if (model.SeoKeywords != null)
            {
                updateModel.SeoKeywords = model.SeoKeywords;
            }

            if (model.Order != null)
            {
                updateModel.Order = model.Order;
            }

            if (!string.IsNullOrEmpty(model.WorkflowCode))
            {
                updateModel.WorkflowCode = model.WorkflowCode;
            }

            if (!string.IsNullOrEmpty(model.WorkflowState))
            {
                updateModel.WorkflowState = model.WorkflowState;
            }

            if (!string.IsNullOrEmpty(model.WorkflowStateCode))
            {
                updateModel.WorkflowStateCode = model.WorkflowStateCode;
            }

            if (!string.IsNullOrEmpty(model.WorkflowStateColor))
            {
                updateModel.WorkflowStateColor = model.WorkflowStateColor;
            }

            if (!string.IsNullOrEmpty(model.WorkflowStatus))
            {
                updateModel.WorkflowStatus = model.WorkflowStatus;
            }

            if (model.PageContentId != null)
            {
                updateModel.PageContentId = model.PageContentId.Value;
            }

            if (!string.IsNullOrEmpty(model.PageContentCode))
            {
                updateModel.PageContentCode = model.PageContentCode;
            }

            if (!string.IsNullOrEmpty(model.PageContentName))
            {
                updateModel.PageContentName = model.PageContentName;
            }

            if (!string.IsNullOrEmpty(model.PageContentUri))
            {
                updateModel.PageContentUri = model.PageContentUri;
            }

            if (!string.IsNullOrEmpty(model.Ref))
            {
                updateModel.Ref = model.Ref;
            }

            // Each relation kind is replaced only when its list is given and its IsModify flag is
            // set. Relations of that type are removed and the new ones appended, and other types
            // are kept. For example, stored category A and link L, patched with RelatedCategories
            // [B], give [L, B].
            if (model.RelatedLinks != null && model.IsModifyRelatedLink)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-Link");

                foreach (var relation in model.RelatedLinks)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            if (model.RelatedEvents != null && model.IsModifyRelatedEvents)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-Event");

                foreach (var relation in model.RelatedEvents)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            if (model.RelatedMediaFiles != null && model.IsModifyRelatedMediaFiles)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-MediaFile");

                foreach (var relation in model.RelatedMediaFiles)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            if (model.RelatedVideoLinks != null && model.IsModifyRelatedVideoLinks)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-VideoLink");

                foreach (var relation in model.RelatedVideoLinks)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            if (model.RelatedArticles != null && model.IsModifyRelatedArticles)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-Article");

                foreach (var relation in model.RelatedArticles)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            if (model.RelatedCategories != null && model.IsModifyRelatedCategories)
            {
                updateModel.ObjectRelations = updateModel.ObjectRelations.Where(x => x.RelationType != "Article-Category");

                foreach (var relation in model.RelatedCategories)
                {
                    updateModel.ObjectRelations = updateModel.ObjectRelations.Append(relation);
                }
            }

            // replaceCurrentRelations is true, so the background relation job deletes stored
            // relations whose ObjectId is not in the new list; in the example above, A is removed.
            // Whether a new work-content version is created is decided by the SaveAsync overload
            // this calls.
            return await this.SaveAsync(applicationId, updateModel, true, actor);
            
        }

        public virtual async Task<ArticleResponseModel> DeleteAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            // The repository deletes first. Interceptors then get the deleted entity, in ascending
            // Order.
            var deletedResult = await this._articleRepository.DeleteAsync(applicationId, id, actor);

            foreach (var interceptor in _articleAfterDeletedInterceptors.OrderBy(x => x.Order))
            {
                await interceptor.Intercept(applicationId, deletedResult, actor);
            }

            return deletedResult.AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        public virtual async Task<IEnumerable<ArticleResponseModel>> DeleteAsync(Guid applicationId, Guid[] deleteIds, RequestUser actor)
        {
            // Interceptors run for each deleted article, in the order the repository returns them.
            var deletedList = await this._articleRepository.DeleteAsync(applicationId, deleteIds, actor);

            foreach (var deletedArticle in deletedList)
            {
                foreach (var interceptor in _articleAfterDeletedInterceptors.OrderBy(x => x.Order))
                {
                    await interceptor.Intercept(applicationId, deletedArticle, actor);
                }
            }

            return deletedList.ToList().AutoMap<ArticleBaseModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Acts as a toggle. An unlocked article is locked for the actor, and the actor's own lock
        /// is released. Another user's lock is kept unless it is older than the
        /// time-to-lock-article parameter, read as seconds.
        /// </summary>
        public virtual async Task<ArticleResponseModel> CheckLockAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            var exist = await FindAsync(applicationId, id);

            if (exist == null)
            {
                throw new ArgumentException("ArticleNotFound");
            }

            // A null IsLocking counts as unlocked.
            if (exist.IsLocking == null || exist.IsLocking == false)
            {
                return await LockAsync(applicationId, id, actor);
            }

            // Reached only when the article is locked. The holder's unlock runs at once, unlike a
            // lock.
            if (exist.LastLockedByUserID != null && exist.LastLockedByUserID == actor.UserId)
            {
                return await UnLockAsync(applicationId, id, actor);
            }

            var timeToLockArticle = await _sysParamService.FindByKeyAsync(applicationId, "time-to-lock-article");

            // A missing parameter, or text that is not a number, leaves 0, which turns off the
            // takeover below.
            double.TryParse(timeToLockArticle?.Value, out var timeToLockArticleSeconds);

            if (timeToLockArticle != null && timeToLockArticleSeconds > 0)
            {
                if (exist.LastLockedOnDate != null)
                {
                    // Compared with UtcNow, so LastLockedOnDate is expected in UTC, as LockAsync
                    // writes it. Example: with the parameter at 300 and a lock taken 360 seconds
                    // ago, 360 > 300 and the actor takes the lock; at 200 seconds the article is
                    // returned still held by the other user.
                    var diff = DateTime.UtcNow - exist.LastLockedOnDate;

                    if (diff?.TotalSeconds > timeToLockArticleSeconds)
                    {
                        // The actor takes the lock. The stored row is updated by the enqueued
                        // LockAsync job.
                        return await LockAsync(applicationId, id, actor);
                    }
                }
            }

            // Locked by someone else and not expired: the stored article is returned unchanged,
            // showing who holds the lock.
            return exist;
        }

        /// <summary>
        /// The patch runs later as a Hangfire background job, so the stored article is not yet
        /// locked when this returns. The result is mapped from the patch request itself, which sets
        /// only the id and the lock fields.
        /// </summary>
        public virtual async Task<ArticleResponseModel> LockAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            var item = new ArticlePatchRequestModel()
            {
                Id = id,
                IsLocking = true,
                LastLockedByUserID = actor.UserId,
                LastLockedOnDate = DateTime.UtcNow
            };

            // Hangfire stores the call with its arguments and runs PatchUpdateAsync on a worker.
            // Because Enqueue returns at once, a failure there does not reach this caller.
            BackgroundJob.Enqueue(() => this.PatchUpdateAsync(applicationId, item, actor));
            return item.AutoMap<ArticlePatchRequestModel, ArticleResponseModel>();
        }

        /// <summary>
        /// Runs the patch at once, unlike LockAsync. Only IsLocking is set; LastLockedByUserID and
        /// LastLockedOnDate keep their stored values, because the patch ignores null fields.
        /// </summary>
        public virtual async Task<ArticleResponseModel> UnLockAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            var item = new ArticlePatchRequestModel()
            {
                Id = id,
                IsLocking = false
            };

            return await PatchUpdateAsync(applicationId, item, actor);
        }

        /// <summary>
        /// True when no article uses uri, or when the one that does is articleId itself. Guid.Empty
        /// stands for a new article, so any taken uri is refused. A null articleId also gives false
        /// when the uri is taken, since the ids cannot match.
        /// </summary>
        public virtual async Task<bool> IsUriAvailable(Guid applicationId, string uri, Guid? articleId)
        {
            var articleNode = await this.FindByUriAsync(applicationId, uri);

            if (articleNode == null)
            {
                return true;
            }

            if (articleId.HasValue && articleId == Guid.Empty)
            {
                return false;
            }

            return articleNode.Id == articleId;
        }

        /// <summary>
        /// Builds relation entities from the article's ObjectRelations, stamps them with the
        /// article's publish state and dates, then queues SaveArticleRelations as a background job.
        /// </summary>
        public virtual async Task HandleSaveArticleRelations(Guid applicationId, ArticleBaseModel updatedArticleEntity, bool replaceCurrentRelations, RequestUser actor)
        {
            var articleObjectRelations = new List<ArticleCategoryRelationEntity>();

            if (updatedArticleEntity.ObjectRelations != null && updatedArticleEntity.ObjectRelations.Any())
            {
                // This also sets MainCategoryId on the article from the relation flagged as main.
                articleObjectRelations.AddRange(await BuildObjectRelations(applicationId, updatedArticleEntity));
            }

            if (articleObjectRelations.Any())
            {
                foreach (var articleObjectRelation in articleObjectRelations)
                {
                    // The article's publish flag and dates override those that BuildRelationEntity
                    // copied from each relation.
                    articleObjectRelation.IsPublish = updatedArticleEntity.IsPublish;
                    articleObjectRelation.CreatedOnDate = updatedArticleEntity.CreatedOnDate;
                    articleObjectRelation.LastModifiedOnDate = updatedArticleEntity.LastModifiedOnDate;
                    articleObjectRelation.PublishEndDate = updatedArticleEntity.PublishEndDate;
                    articleObjectRelation.PublishStartDate = updatedArticleEntity.PublishStartDate;
                    articleObjectRelation.PublishOnDate = updatedArticleEntity.PublishOnDate;
                }
            }

            // Queued even with no relations, so replacement can still delete stored ones. Relation
            // writes happen after this method returns, apart from the article save that follows.
            BackgroundJob.Enqueue(() => SaveArticleRelations(applicationId, updatedArticleEntity, replaceCurrentRelations, articleObjectRelations, actor));
        }

        /// <summary>
        /// Background part of relation saving. With replaceCurrentRelations, stored relations of
        /// the article whose ObjectId is not among the article's ObjectRelations are deleted. Then
        /// the given entities are saved, and their saved forms are set back on the article model
        /// passed in.
        /// </summary>
        public virtual async Task SaveArticleRelations(Guid applicationId, ArticleBaseModel updatedArticleEntity, bool replaceCurrentRelations,List<ArticleCategoryRelationEntity> articleObjectRelations, RequestUser actor)
        {
            var articleIds = new List<Guid>() { updatedArticleEntity.Id };

            if (replaceCurrentRelations)
            {
                var articleCategoryRelations = (await _categoryRelationRepository.ListAllAsync(applicationId, new ArticleObjectRelationQueryModel()
                {
                    ArticleIds = articleIds
                })).ToList();
                
                if (articleCategoryRelations.Any())
                {
                    // Matching is by ObjectId only, across relation types. A stored relation with
                    // the same ObjectId survives even if its type differs.
                    var updateIds = updatedArticleEntity.ObjectRelations.Select(x => x.ObjectId);
                    articleCategoryRelations = articleCategoryRelations.Where(x => !updateIds.Contains(x.ObjectId)).ToList();
                }
                
                if (articleCategoryRelations.Any())
                {
                    // Deleted by relation row id.
                    await _categoryRelationRepository.DeleteAsync(applicationId, articleCategoryRelations.Select(x => x.Id));
                }
            }

            if (articleObjectRelations.Any())
            {
                // The repository receives the actor's user id with the save.
                var saveResult = await _categoryRelationRepository.SaveAsync(applicationId, articleObjectRelations, actor.UserId);
                updatedArticleEntity.ObjectRelations = saveResult.Select(x => x.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelation>());
            }
        }

        /// <summary>
        /// When several relations are flagged as main, the first one wins; with none,
        /// MainCategoryId keeps its value. The work is synchronous and returned as a completed
        /// task.
        /// </summary>
        protected virtual Task<List<ArticleCategoryRelationEntity>> BuildObjectRelations(Guid applicationId, ArticleBaseModel article)
        {
            var mainCategoryRelation =  article.ObjectRelations.FirstOrDefault(x => x.IsMainCategory != null && x.IsMainCategory.Value);

            if (mainCategoryRelation != null)
            {
                article.MainCategoryId = mainCategoryRelation.ObjectId;
            }

            return Task.FromResult(
                    article.ObjectRelations
                        .Select(relation => BuildRelationEntity(article, relation))
                        .ToList());
        }

        /// <summary>
        /// Returns the query with ids added for MainCategoryId, the query unchanged when no main
        /// category is set, or null when that category has no articles. Every caller here checks
        /// for null.
        /// </summary>
        protected virtual async Task<ArticleQueryModel> BuildArticleQueryModel(Guid applicationId,
            ArticleQueryModel queryModel)
        {
            //MainCategoryId xu ly rieng
            if (queryModel.MainCategoryId.HasValue && queryModel.MainCategoryId.Value != Guid.Empty)
            {
                // Up to 9999 ids on page 1 are fetched; the articles are paged after. The ids are
                // appended to any existing ListId, so no intersection is taken.
                var categoryArticleIds = await GetArticleIdsByCategoryAsync(applicationId,
                    queryModel.MainCategoryId.Value, new ArticleObjectRelationQueryModel()
                    {
                        CurrentPage = 1,
                        PageSize = 9999,
                        Sort = queryModel.Sort,
                        IsPublish = queryModel.IsPublish,
                        ObjectCodes = queryModel.MainCategoryCodes
                    });
                
                // The lookup above also overwrites the Tmp paging properties. For example, ListId
                // [a] with category ids [b, c] gives [a, b, c].
                if (categoryArticleIds != null && categoryArticleIds.Any())
                {
                    queryModel.ListId = queryModel.ListId == null ? categoryArticleIds : queryModel.ListId.Concat(categoryArticleIds);
                }
                else
                {
                    // A category with no articles gives none: null tells the callers so.
                    return null;
                }
            }

            return queryModel;
        }

        /// <summary>
        /// Changes the models in place and needs a non-null sequence. Body and ACL are always
        /// removed. Labels, the ACL object and relations are kept only when their Get flag is true,
        /// and null counts as false.
        /// </summary>
        protected void TransformListArticleResponse(IEnumerable<ArticleBaseModel> articles, ArticleQueryModel queryModel)
        {
            foreach (var article in articles)
            {
                article.ArticleContent = null;
                article.ACL = null;

                if (queryModel.GetLabelsObjs == null || !queryModel.GetLabelsObjs.Value)
                {
                    article.LabelsObjs = null;
                }

                if (queryModel.GetAclObject == null || !queryModel.GetAclObject.Value)
                {
                    article.ACLObject = null;
                }

                if (!queryModel.GetObjectRelations.HasValue || !queryModel.GetObjectRelations.Value)
                {
                    article.ObjectRelations = null;
                }
            }
        }

        // N <=> N
        private ArticleCategoryRelationEntity BuildRelationEntity(ArticleBaseModel article, ArticleObjectRelation relation)
        {
            // The article side is written as RelatedObj with type news-article, built from the
            // article's id, SeoUri, title, lead and unaccented title. The far side is a copy of
            // relation.RelatedObj2, whose ObjectCode also fills ObjectCode, so every relation must
            // carry RelatedObj2. A null IsMainCategory becomes false.
            return new ArticleCategoryRelationEntity()
            {
                ObjectId = relation.ObjectId,
                ObjectCode = relation.RelatedObj2.ObjectCode,
                RelationType = relation.RelationType,
                ArticleId = article.Id,
                IsMainCategory = relation.IsMainCategory ?? false,
                Order = relation.Order,
                Description = relation.Description,
                PublishOnDate = relation.PublishOnDate,
                IsPublish = relation.IsPublish,
                PublishStartDate = relation.PublishStartDate,
                PublishEndDate = relation.PublishEndDate,
                RelatedObj = new RelatedObj()
                {
                    ObjectId = article.Id.ToString(),
                    ObjectContent = article.Lead,
                    ObjectCode = article.SeoUri,
                    ObjectName = article.Title,
                    ObjectType = "news-article",
                    ObjectKeyword = article.TitleWithoutVietnameseCharacter
                },
                RelatedObj2 = new RelatedObj()
                {
                    ObjectId = relation.RelatedObj2.ObjectId,
                    ObjectContent = relation.RelatedObj2.ObjectContent,
                    ObjectCode = relation.RelatedObj2.ObjectCode,
                    ObjectName = relation.RelatedObj2.ObjectName,
                    ObjectType = relation.RelatedObj2.ObjectType,
                    ObjectKeyword = relation.RelatedObj2.ObjectKeyword
                }
            };
        }

        /// <summary>
        /// Yes when no work content exists. No when the request has no workflow state, or keeps the
        /// stored entity's state. Only when the state changes are the content fields compared, and
        /// any difference gives yes. For example, draft to draft with a new title gives no.
        /// </summary>
        private async Task<bool> IsCreateNewWorkContentVersion(WorkContentEntity oldWorkContent,
            ArticleUpdateRequestModel newArticle)
        {
            if (oldWorkContent == null)
            {
                return true;
            }

            if (string.IsNullOrEmpty(newArticle.WorkflowState))
            {
                return false;
            }

            if (oldWorkContent.WorkflowState == newArticle.WorkflowState)
            {
                return false;
            }

            // Converted to the article model so the fields can be compared one by one.
            var contentModel = await this._articleModelFactory.ConvertToModel(oldWorkContent);

            if (contentModel.Title != newArticle.Title)
            {
                return true;
            }

            if (contentModel.SubTitle != newArticle.SubTitle)
            {
                return true;
            }

            if (contentModel.Lead != newArticle.Lead)
            {
                return true;
            }

            if (contentModel.StorylineType != newArticle.StorylineType)
            {
                return true;
            }

            if (contentModel.ArticleContent != newArticle.ArticleContent)
            {
                return true;
            }

            if (contentModel.ImageUrl != newArticle.ImageUrl)
            {
                return true;
            }

            if (contentModel.ContentTypeObj != newArticle.ContentTypeObj)
            {
                return true;
            }

            // The static object.Equals handles null on either side and otherwise uses the type's
            // own equality.
            if (!Equals(contentModel.Authors, newArticle.Authors))
            {
                return true;
            }

            if (contentModel.Status != newArticle.Status)
            {
                return true;
            }

            if (contentModel.PublishOnDate != newArticle.PublishOnDate)
            {
                return true;
            }

            if (contentModel.PublishStartDate != newArticle.PublishStartDate)
            {
                return true;
            }

            if (contentModel.PublishEndDate != newArticle.PublishEndDate)
            {
                return true;
            }

            if (contentModel.Source != newArticle.Source)
            {
                return true;
            }

            if (contentModel.SourceUrl != newArticle.SourceUrl)
            {
                return true;
            }

            if (contentModel.LabelsObjs != newArticle.LabelsObjs)
            {
                return true;
            }

            if (contentModel.SeoUri != newArticle.SeoUri)
            {
                return true;
            }

            if (contentModel.MainCategoryId != newArticle.MainCategoryId)
            {
                return true;
            }

            if (contentModel.MainCategoryAlias != newArticle.MainCategoryAlias)
            {
                return true;
            }

            if (contentModel.MainCategoryName != newArticle.MainCategoryName)
            {
                return true;
            }

            // The converted model's state is compared with the request here, after the entity's
            // own state was found to differ above.
            if (contentModel.WorkflowState != newArticle.WorkflowState)
            {
                return true;
            }

            return false;
        }
    }
}
