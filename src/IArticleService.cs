/*
 * Declares the article operations, each scoped by an application id. Reads come as pages, plain
 * sequences, counts or single nullable lookups, filtered by query models, category id or alias,
 * news event, or published state. Writes take the acting user and cover single and batch saves,
 * patches, deletes, and lock check, lock and unlock. The contract also checks whether a uri is
 * free and updates page views from a start date.
 */
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Business;

using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;

namespace GALREVAN.NewsMng.Business;

public interface IArticleService
{
    Task<Pagination<ArticleResponseModel>> GetAllAsync(Guid applicationId, ArticleQueryModel queryModel);
    /// <summary>
    /// Unlike the overload above, this one also takes the requesting user.
    /// </summary>
    Task<Pagination<ArticleResponseModel>> GetAllAsync(Guid applicationId, ArticleQueryModel queryModel, RequestUser actor);
    Task<IEnumerable<ArticleResponseModel>> ListAllAsync(Guid applicationId, ArticleQueryModel queryModel);
    Task<IEnumerable<ArticleResponseModel>> GetArticlesByIds(Guid applicationId, IEnumerable<Guid> articleIds);
    Task<int> GetCountAsync(Guid applicationId, ArticleQueryModel queryModel);
    /// <summary>
    /// Here the actor is nullable, while the matching GetAllAsync overload requires one.
    /// </summary>
    Task<int> GetCountAsync(Guid applicationId, ArticleQueryModel queryModel, RequestUser? actor);
    /// <summary>
    /// The category lookups differ by key and query shape: a category id with a published-article
    /// query, a number of articles, or a relation query, or else a category alias. The
    /// published-query and alias forms return base models rather than response models.
    /// </summary>
    Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, PublishedArticleQueryModel queryModel);
    Task<Pagination<ArticleResponseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, int numberOfArticles);
    Task<Pagination<ArticleResponseModel>> GetArticlesByCategoryAsync(Guid applicationId, Guid categoryId, ArticleObjectRelationQueryModel queryModel);
    /// <summary>
    /// Returns only the article ids for the same category and relation query, not the models.
    /// </summary>
    Task<IEnumerable<Guid>> GetArticleIdsByCategoryAsync(Guid applicationId, Guid categoryId, ArticleObjectRelationQueryModel queryModel);
    Task<Pagination<ArticleBaseModel>> GetArticlesByCategoryAsync(Guid applicationId, string categoryAlias, ArticleObjectRelationQueryModel queryModel);
    Task<Pagination<ArticleResponseModel>> GetArticlesByNewsEventAsync(Guid applicationId, Guid newsEventId, ArticleObjectRelationQueryModel queryModel);
    Task<Pagination<ArticleResponseModel>> GetPublishedArticlesAsync(Guid applicationId, PublishedArticleQueryModel queryModel);
    /// <summary>
    /// The result is null when no article has the given id.
    /// </summary>
    Task<ArticleResponseModel?> FindAsync(Guid applicationId, Guid articleId);
    Task<ArticleResponseModel?> FindByUriAsync(Guid applicationId, string uri);
    /// <summary>
    /// This save omits the createNewWorkContentVersion flag that the next overload adds; both flags
    /// are independent booleans.
    /// </summary>
    Task<ArticleResponseModel> SaveAsync(Guid applicationId, ArticleUpdateRequestModel article, bool replaceCurrentRelations, RequestUser actor);
    Task<ArticleResponseModel> SaveAsync(Guid applicationId, ArticleUpdateRequestModel article, bool createNewWorkContentVersion, bool replaceCurrentRelations, RequestUser actor);
    /// <summary>
    /// The batch save takes the same flags and actor for every article in the sequence.
    /// </summary>
    Task<IEnumerable<ArticleResponseModel>> SaveAsync(Guid applicationId, IEnumerable<ArticleUpdateRequestModel> articles, bool createNewWorkContentVersion, bool replaceCurrentRelations, RequestUser actor);
    Task<ArticleResponseModel> PatchUpdateAsync(Guid applicationId, ArticlePatchRequestModel patch, RequestUser actor);
    Task<ArticleResponseModel> DeleteAsync(Guid applicationId, Guid id, RequestUser actor);
    Task<IEnumerable<ArticleResponseModel>> DeleteAsync(Guid applicationId, Guid[] deleteIds, RequestUser actor);
    /// <summary>
    /// CheckLockAsync, LockAsync and UnLockAsync each take one article id and the actor, and return
    /// that article's model.
    /// </summary>
    Task<ArticleResponseModel> CheckLockAsync(Guid applicationId, Guid id, RequestUser actor);
    Task<ArticleResponseModel> LockAsync(Guid applicationId, Guid id, RequestUser actor);
    Task<ArticleResponseModel> UnLockAsync(Guid applicationId, Guid id, RequestUser actor);
    /// <summary>
    /// articleId is nullable, so the check can run without naming an article.
    /// </summary>
    Task<bool> IsUriAvailable(Guid applicationId, string uri, Guid? articleId);
    Task<IEnumerable<ArticleResponseModel>> UpdatePageViewsAsync(Guid applicationId, DateTime fromDate, RequestUser actor);
}
