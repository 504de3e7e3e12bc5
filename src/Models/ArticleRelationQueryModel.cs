/*
 * Query options for article-category relation lookups, adding publish and id filters to the paging
 * inherited from PaginationRequest. Every filter is nullable, and CategoryArticleService passes a
 * fresh instance with none of them set.
 */
using GALREVAN.Framework.Common;
using System;
using System.Collections.Generic;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleRelationQueryModel : PaginationRequest
    {
        #region properties
        public bool? IsPublish { get; set; }
        /// <summary>
        /// From
        /// </summary>
        public DateTime? PublishStartDate { get; set; }
        /// <summary>
        /// To
        /// </summary>
        public DateTime? PublishEndDate { get; set; }
        public DateTime? PublishOnDate { get; set; }

        public IEnumerable<Guid>? ArticleIds { get; set; }
        public IEnumerable<Guid>? CategoryIds { get; set; }
        #endregion
    }
}
