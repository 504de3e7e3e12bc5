/*
 * Declares a news-event layout type adding nothing to CategoryLayoutModel's members.
 */
namespace GALREVAN.NewsMng.Business.Models
{
    public class NewsEventLayoutModel : CategoryLayoutModel
    {
    }
}
