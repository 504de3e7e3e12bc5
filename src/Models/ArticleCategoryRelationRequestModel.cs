/*
 * Gives the relation entity's shape a request-model name and adds no members.
 */
using GALREVAN.NewsMng.Entities;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleCategoryRelationRequestModel : ArticleCategoryRelationEntity
    {
    }
}
