/*
 * Filter criteria for listing article-to-object relations, with paging inherited from
 * PaginationRequest. The collection filters take several IDs or codes, and the nullable flags and
 * dates allow a criterion to be left unset. This type is distinct from the same-named query model
 * in the ArticleObjectRelations namespace.
 */
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;

namespace GALREVAN.NewsMng.Business.Models
{
    public class ArticleObjectRelationQueryModel : PaginationRequest
    {
        public IEnumerable<Guid> ArticleIds { get; set; }

        public IEnumerable<Guid> ObjectIds { get; set; }

        public IEnumerable<string> ObjectCodes { get; set; }

        public bool? IsPublish { get; set; }

        public DateTime? PublishOnDate { get; set; }

        public DateTime? PublishStartDate { get; set; }

        public DateTime? PublishEndDate { get; set; }
        public string RelationType { get; set; }
        public string ArticleTitle { get; set; }
    }
}
