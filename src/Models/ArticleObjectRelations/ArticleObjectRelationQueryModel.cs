/*
 * Filter for relation queries, added to the base paging request: lists of article ids, object ids
 * and object codes, publish flags, a relation type, an article title and date bounds.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;

public class ArticleObjectRelationQueryModel : PaginationRequest
{
	public IEnumerable<Guid> ArticleIds { get; set; }
	public IEnumerable<Guid> ObjectIds { get; set; }
	public IEnumerable<string> ObjectCodes { get; set; }
	/// <summary>
	/// The flags and dates are nullable, so a caller can leave any of them unset.
	/// </summary>
	public bool? IsGetPublishStartDate { get; set; }
	public bool? IsPublish { get; set; }
	/// <summary>
	/// Each of the three publish dates comes as an exact value together with a From and To pair for
	/// range filters.
	/// </summary>
	public DateTime? PublishOnDate { get; set; }
	public DateTime? PublishOnDateFrom { get; set; }
	public DateTime? PublishOnDateTo { get; set; }
	public DateTime? PublishStartDate { get; set; }
	public DateTime? PublishStartDateFrom { get; set; }
	public DateTime? PublishStartDateTo { get; set; }
	public DateTime? PublishEndDate { get; set; }
	public DateTime? PublishEndDateFrom { get; set; }
	public DateTime? PublishEndDateTo { get; set; }
	public string RelationType { get; set; }
	public string ArticleTitle { get; set; }
}
