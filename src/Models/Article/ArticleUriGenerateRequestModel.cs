/*
 * A request whose single Title property satisfies ITitleEntity.
 */
using GALREVAN.Framework.Entities.Interfaces;

namespace GALREVAN.NewsMng.Business.Models.Article
{
    public class ArticleUriGenerateRequestModel : ITitleEntity
    {
        public string Title { get; set; }
    }
}
