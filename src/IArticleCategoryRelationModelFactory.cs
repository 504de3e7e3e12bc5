/*
 * Declares conversions between article relation entities and their request and response models,
 * either for one object or for a whole list.
 */
namespace GALREVAN.NewsMng.Business;

using System.Collections.Generic;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;

public interface IArticleCategoryRelationModelFactory
{
	/// <summary>
	/// This pair works with ArticleObjectRelation, which is a different type from the
	/// ArticleCategoryRelationEntity used by the other three members; the request and response
	/// models both derive from the latter.
	/// </summary>
	ArticleObjectRelation ConvertToArticleObjectRelationEntity(ArticleObjectRelationResponseModel articleObjectRelationResponseModel);
	ArticleObjectRelationResponseModel ConvertToArticleArticleObjectRelationResponseModel(ArticleObjectRelation articleObjectRelation);
	ArticleCategoryRelationEntity ConvertToArticleCategoryRelationEntity(ArticleObjectRelationRequestModel articleObjectRelationRequestModel);
    ArticleObjectRelationResponseModel ConvertToArticleObjectRelationResponseModel(ArticleCategoryRelationEntity entity);
	IEnumerable<ArticleObjectRelationResponseModel> ConvertToListArticleObjectRelationResponseModel(IEnumerable<ArticleCategoryRelationEntity> list);
}
