/*
 * Declares the storage contract for links between articles and categories. It covers reads by
 * article or by one or several categories, in paged or unpaged form, plus saves, deletes and a
 * count. Every member takes applicationId first, so each read and change is scoped to one
 * application. Save and delete come in single and batch forms: the single forms name a link by its
 * article and object Guids.
 */
namespace GALREVAN.NewsMng.Business;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.NewsMng.Entities;

public interface IArticleCategoryRelationRepository
{
	Task<IEnumerable<ArticleCategoryRelationEntity>> GetByArticleAsync(Guid applicationId, Guid articleId);
	/// <summary>
	/// The parameter is a categoryId even though the method name speaks of an object; the filters
	/// in queryModel apply on top of it.
	/// </summary>
	Task<Pagination<ArticleCategoryRelationEntity>> GetArticlesByObjectIdAsync(Guid applicationId, Guid categoryId, ArticleObjectRelationQueryModel queryModel);
	Task<Pagination<ArticleCategoryRelationEntity>> GetArticlesByObjectIdsAsync(Guid applicationId, IEnumerable<Guid> categoryIds, ArticleObjectRelationQueryModel queryModel);
	Task<Pagination<ArticleCategoryRelationEntity>> GetCategoriesByArticleAsync(Guid applicationId, Guid articleId, ArticleObjectRelationQueryModel queryModel);
	/// <summary>
	/// ListAllAsync returns the whole matching sequence, while GetAllAsync below takes the same
	/// query and returns a page.
	/// </summary>
	Task<IEnumerable<ArticleCategoryRelationEntity>> ListAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel);
	Task<Pagination<ArticleCategoryRelationEntity>> GetAllAsync(Guid applicationId, ArticleObjectRelationQueryModel queryModel);
	Task<ArticleCategoryRelationEntity> FindAsync(Guid applicationId, Guid articleId, Guid objectId);
	/// <summary>
	/// Takes only the actor's Guid; the service layer takes a full RequestUser instead.
	/// </summary>
	Task<ArticleCategoryRelationEntity> SaveAsync(Guid applicationId, ArticleCategoryRelationEntity relation, Guid actorId);
	Task<IEnumerable<ArticleCategoryRelationEntity>> SaveAsync(Guid applicationId, IEnumerable<ArticleCategoryRelationEntity> relations, Guid actorId);
	Task<ArticleCategoryRelationEntity> DeleteAsync(Guid applicationId, Guid articleId, Guid objectId);
	/// <summary>
	/// The batch delete names rows by integer ids, unlike the single delete above, which uses the
	/// article and object Guids.
	/// </summary>
	Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteAsync(Guid applicationId, IEnumerable<int> deleteIds);
	Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByCategoryAsync(Guid applicationId, Guid categoryId);
	Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByArticleAsync(Guid applicationId, Guid articleId);
	Task<IEnumerable<ArticleCategoryRelationEntity>> DeleteByArticlesAsync(Guid applicationId, IEnumerable<Guid> articleIds);
	/// <summary>
	/// Takes the same query model as the list reads, so a count can use the same filters as the
	/// list it describes.
	/// </summary>
	Task<int> CountAsync(Guid applicationId, ArticleObjectRelationQueryModel articleObjectRelationQueryModel);
}
