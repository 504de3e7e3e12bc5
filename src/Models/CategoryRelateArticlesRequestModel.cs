/*
 * Pairs a list of ArticleIds with one shared set of order and publish settings; the nullable
 * fields may be left unset.
 */
namespace GALREVAN.NewsMng.Business.Models
{
    public class CategoryRelateArticlesRequestModel
    {
        public IEnumerable<Guid> ArticleIds { get; set; }

        public int? Order { get; set; }

        public bool? IsPublish { get; set; }

        public DateTime? PublishOnDate { get; set; }

        public DateTime? PublishStartDate { get; set; }

        public DateTime? PublishEndDate { get; set; }
    }
}
