/*
 * Holds optional criteria for querying article–category relations, on top of the paging fields it
 * inherits from PaginationRequest.
 */
using GALREVAN.Framework.Common;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleCategoryRelationQueryModel : PaginationRequest
    {
        public IEnumerable<Guid>? ArticleIds { get; set; }

        public IEnumerable<Guid>? CategoryIds { get; set; }

        public bool? IsPublish { get; set; }

        /// <summary>
        /// Each criterion is nullable, so any of them can be left unset.
        /// </summary>
        public DateTime? PublishOnDate { get; set; }

        public DateTime? PublishStartDate { get; set; }

        public DateTime? PublishEndDate { get; set; }
    }
}
