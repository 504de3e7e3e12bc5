/*
 * Declares the service layer over article relations. It works in request and response models
 * rather than entities, except GetByArticleAsync, which hands back entities. It also exposes
 * message keys as interface constants for callers to match against.
 */
namespace GALREVAN.NewsMng.Business;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using ArticleObjectRelationRequestModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationRequestModel;
using ArticleObjectRelationResponseModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationResponseModel;
using GALREVAN.NewsMng.Entities;

public interface IArticleCategoryRelationService
{
    /// <summary>
    /// Constants in an interface are public and static, so callers read them as
    /// IArticleCategoryRelationService.Message_RelationNotFound.
    /// </summary>
    const string Message_RelationNotFound = "RelationNotFound";
    /// <summary>
    /// The field name spells "is" in lower case but its value is "ArticleIsNotPublish"; matching is
    /// done on the value.
    /// </summary>
    const string Message_ArticleisNotPublish = "ArticleIsNotPublish";
    Task<IEnumerable<ArticleObjectRelationResponseModel>> ListAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel);
	Task<Pagination<ArticleObjectRelationResponseModel>> GetAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel);
	Task<IEnumerable<ArticleCategoryRelationEntity>> GetByArticleAsync(Guid applicationId, Guid articleId);
	/// <summary>
	/// Named GetCountAsync here, while the repository calls it CountAsync; both take the same query
	/// model.
	/// </summary>
	Task<int> GetCountAsync(Guid applicationId, ArticleObjectRelationQueryModel articleObjectRelationQueryModel);
	Task<ArticleObjectRelationResponseModel> FindAsync(Guid applicationId, Guid articleId, Guid objectId);
	/// <summary>
	/// Takes a RequestUser actor, whereas the repository save takes only a Guid actorId.
	/// </summary>
	Task<ArticleObjectRelationResponseModel> SaveAsync(Guid applicationId, ArticleObjectRelationRequestModel articleObjectRelation, RequestUser actor);
	Task<IEnumerable<ArticleObjectRelationResponseModel>> SaveAsync(Guid applicationId, IEnumerable<ArticleObjectRelationRequestModel> articleObjectRelations, RequestUser actor);
	Task<ArticleObjectRelationResponseModel> DeleteAsync(Guid applicationId, Guid articleId, Guid objectId);
	/// <summary>
	/// Deletes by a delete model rather than by one article and object pair, and returns a List
	/// instead of an IEnumerable.
	/// </summary>
	Task<List<ArticleObjectRelationResponseModel>> DeleteAsync(Guid applicationId, ArticleObjectRelationDeleteModel articleObjectRelationDeleteModel);
	/// <summary>
	/// Removes the links for one article by its id and returns them as response models.
	/// </summary>
	Task<List<ArticleObjectRelationResponseModel>> DeleteByArticleAsync(Guid applicationId, Guid articleId);
}
