/*
 * Extends the relation entity with two nullable title strings, one for the article and one for the
 * category.
 */
namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleCategoryRelationResponseModel : GALREVAN.NewsMng.Entities.ArticleCategoryRelationEntity
    {
        public string? ArticleTitle { get; set; }

        public string? CategoryTitle { get; set; }
    }
}
