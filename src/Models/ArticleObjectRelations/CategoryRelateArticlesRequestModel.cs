/*
 * Holds a list of article ids beside a single relation type, order and set of publish values, so
 * several articles can be linked in one request.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

public class CategoryRelateArticlesRequestModel
{
	public IEnumerable<Guid> ArticleIds { get; set; }
	public string RelationType { get; set; }
	public int? Order { get; set; }
	public bool? IsPublish { get; set; }
	public DateTime? PublishOnDate { get; set; }
	public DateTime? PublishStartDate { get; set; }
	public DateTime? PublishEndDate { get; set; }
}
