/*
 * A news-specific name for CategoryPatchRequestModel, adding no members of its own.
 */
namespace GALREVAN.NewsMng.Business.Models.Category
{
    public class NewsCategoryPatchRequestModel : CategoryPatchRequestModel
    {
    }
}
