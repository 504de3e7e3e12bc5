/*
 * A request shape identical to ArticleCategoryRelationEntity, adding no members of its own.
 */
using GALREVAN.NewsMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleObjectRelationRequestModel : ArticleCategoryRelationEntity
    {
    }
}
