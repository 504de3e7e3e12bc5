/*
 * Has the same shape as the relation entity, under its own type name.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using GALREVAN.Framework.Business;
using GALREVAN.NewsMng.Entities;

public class ArticleObjectRelationResponseModel : ArticleCategoryRelationEntity
{
}
