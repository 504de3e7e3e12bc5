/*
 * Adds nothing to ArticleCategoryRelationEntity, so a request can be passed anywhere the entity is
 * expected.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GALREVAN.NewsMng.Entities;

public class ArticleObjectRelationRequestModel : ArticleCategoryRelationEntity
{
}
