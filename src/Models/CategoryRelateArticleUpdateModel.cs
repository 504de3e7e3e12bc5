/*
 * Fields to update on a category–article relation; nullable values let each field be left unset.
 */
namespace GALREVAN.NewsMng.Business.Models;

public class CategoryRelateArticleUpdateModel
{
    public int? Order { get; set; }

    public bool? IsPublish { get; set; }

    public DateTime? PublishOnDate { get; set; }

    public DateTime? PublishStartDate { get; set; }

    public DateTime? PublishEndDate { get; set; }
}
