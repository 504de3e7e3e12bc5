/*
 * After an article is deleted, asks the relation repository to delete the category links held for
 * that article's id.
 */
namespace GALREVAN.NewsMng.Business.Interceptors;

using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Business.Models;

public class ArticleCaregoryRelationBuilderAfterDeletedInterceptor : IArticleAfterDeletedInterceptor
{
	private readonly IArticleCategoryRelationRepository _articleCategoryRelationRepo;

	/// <summary>
	/// Order defaults to 998 and is settable.
	/// </summary>
	public int Order { get; set; } = 998;

	public ArticleCaregoryRelationBuilderAfterDeletedInterceptor(IArticleCategoryRelationRepository articleCategoryRelationRepo)
	{
		_articleCategoryRelationRepo = articleCategoryRelationRepo;
	}

	public async Task Intercept(Guid applicationId, ArticleBaseModel deletedArticle, RequestUser actor)
	{
		// Only deletedArticle.Id is read, and the entities returned by the repository are
		// discarded.
		await _articleCategoryRelationRepo.DeleteByArticleAsync(applicationId, deletedArticle.Id);
	}
}
