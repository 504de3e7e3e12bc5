/*
 * Carries changes to one article-category link, named by both ids. The nullable order and publish
 * fields can be left unset, while an omitted Guid defaults to Guid.Empty.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using System;
using System.ComponentModel.DataAnnotations.Schema;

public class CategoryRelateArticleUpdateModel
{
	public int? Order { get; set; }
	public Guid ArticleId { get; set; }
	public Guid CategoryId { get; set; }
	public bool? IsPublish { get; set; }
	public DateTime? PublishOnDate { get; set; }
	public DateTime? PublishStartDate { get; set; }
	public DateTime? PublishEndDate { get; set; }
}
