/*
 * Converts article-to-object relation data between the incoming request model, two entity types
 * and the outgoing response model. Three conversions copy properties by hand, while the two that
 * start from ArticleCategoryRelationEntity hand the work to AutoMapperUtils. The methods keep no
 * state and depend on no call order.
 */
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using GALREVAN.Framework.Common;

namespace GALREVAN.NewsMng.Business;

/// <summary>
/// Each method builds a new target object from its argument and leaves the argument unchanged.
/// </summary>
public class ArticleCategoryRelationModelFactory : IArticleCategoryRelationModelFactory
{
    /// <summary>
    /// Copies relation and publishing fields one by one, so a property added later to either type
    /// stays unset here until it is listed.
    /// </summary>
    public ArticleObjectRelationResponseModel ConvertToArticleArticleObjectRelationResponseModel(ArticleObjectRelation articleObjectRelation)
    {
        return new ArticleObjectRelationResponseModel()
        {
            ArticleId = articleObjectRelation.ArticleId,
            ObjectId = articleObjectRelation.ObjectId,
            ObjectCode = articleObjectRelation.ObjectCode,
            Description = articleObjectRelation.Description,
            RelationType = articleObjectRelation.RelationType,
            IsMainCategory = articleObjectRelation.IsMainCategory,
            Order = articleObjectRelation.Order,
            IsPublish = articleObjectRelation.IsPublish,
            PublishOnDate = articleObjectRelation.PublishOnDate,
            PublishEndDate = articleObjectRelation.PublishEndDate,
            PublishStartDate = articleObjectRelation.PublishStartDate,
            RelatedObj = articleObjectRelation.RelatedObj,
            RelatedObj2 = articleObjectRelation.RelatedObj2,
        };
    }

    /// <summary>
    /// Unlike the other hand-written conversions, this one carries Id and both the object and JSON
    /// forms of each related object.
    /// </summary>
    public ArticleCategoryRelationEntity ConvertToArticleCategoryRelationEntity(ArticleObjectRelationRequestModel model)
    {
        return new ArticleCategoryRelationEntity()
        {
            Id = model.Id,
            ArticleId = model.ArticleId,
            ObjectId = model.ObjectId,
            ObjectCode = model.ObjectCode,
            RelationType = model.RelationType,
            IsMainCategory = model.IsMainCategory,
            Order = model.Order,
            IsPublish = model.IsPublish,
            PublishEndDate = model.PublishEndDate,
            PublishOnDate = model.PublishOnDate,
            PublishStartDate = model.PublishStartDate,
            Description = model.Description,
            RelatedObj = model.RelatedObj,
            RelatedObjJson = model.RelatedObjJson,
            RelatedObj2Json = model.RelatedObj2Json,
            RelatedObj2=model.RelatedObj2
        };
    }

    /// <summary>
    /// Copies the response model back into the relation type field by field.
    /// </summary>
    public ArticleObjectRelation ConvertToArticleObjectRelationEntity(ArticleObjectRelationResponseModel model)
    {
        return new ArticleObjectRelation()
        {
            ArticleId = model.ArticleId,
            ObjectCode = model.ObjectCode,
            ObjectId = model.ObjectId,
            RelationType = model.RelationType,
            IsMainCategory = model.IsMainCategory,
            Order = model?.Order ?? 0,
            IsPublish = model.IsPublish,
            PublishEndDate = model.PublishEndDate,
            PublishOnDate = model.PublishOnDate,
            PublishStartDate = model.PublishStartDate,
            Description=model.Description,
            RelatedObj = model.RelatedObj,
            RelatedObj2 = model.RelatedObj2,
        };
    }

    /// <summary>
    /// The mapping for a single entity comes entirely from AutoMapperUtils.AutoMap.
    /// </summary>
    public ArticleObjectRelationResponseModel ConvertToArticleObjectRelationResponseModel(ArticleCategoryRelationEntity entity)
    {
        return AutoMapperUtils.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelationResponseModel>(entity);
    }

    public IEnumerable<ArticleObjectRelationResponseModel> ConvertToListArticleObjectRelationResponseModel(IEnumerable<ArticleCategoryRelationEntity> relationEntities)
    {
        // ToList reads the whole sequence before mapping, and a null sequence makes it throw
        // ArgumentNullException.
        return AutoMapperUtils.AutoMap<ArticleCategoryRelationEntity, ArticleObjectRelationResponseModel>(relationEntities.ToList());
    }


}
