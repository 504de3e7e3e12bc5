/*
 * A response shape that reuses ArticleCategoryRelationEntity unchanged, adding no members.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.NewsMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleObjectRelationResponseModel : ArticleCategoryRelationEntity
    {
    }
}
