/*
 * Extends the generic content repository for articles with three extras: a read by URI, a save
 * from a full update model, and a partial patch.
 */
namespace GALREVAN.NewsMng.Business;

using System;
using System.Threading.Tasks;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using GALREVAN.Framework.Business;
using GALREVAN.FileManagementService.Entities;

public interface IArticleRepository : IContentBaseRepository<ArticleBaseModel, ArticleQueryModel>
{
	Task<ArticleResponseModel> FindByUriAsync(Guid applicationId, string uri);
	/// <summary>
	/// Unlike the patch form, a save takes the whole update model plus the
	/// createNewWorkContentVersion flag.
	/// </summary>
	Task<ArticleResponseModel> SaveAsync(Guid applicationId, ArticleUpdateRequestModel article, bool createNewWorkContentVersion, RequestUser actor);
	Task<ArticleResponseModel> PatchUpdateAsync(Guid applicationId, ArticlePatchRequestModel patch, RequestUser actor);
}
