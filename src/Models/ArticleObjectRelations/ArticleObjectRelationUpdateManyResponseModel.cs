/*
 * Splits the outcome of a batch relation change into failed and succeeded lists.
 */
namespace GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;

using System.Collections.Generic;

public class ArticleObjectRelationUpdateManyResponseModel
{
	/// <summary>
	/// Both lists start empty, so a reader will not find them null unless they are set so.
	/// </summary>
	public List<ArticleObjectRelationResponseModel> Failed { get; set; } = new List<ArticleObjectRelationResponseModel>();
	public List<ArticleObjectRelationResponseModel> Successed { get; set; } = new List<ArticleObjectRelationResponseModel>();
}
