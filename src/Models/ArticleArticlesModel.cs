using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models
{
    /// <summary> Represents an object contains article ids and relations </summary>
    public class ArticleArticlesModel : IIdEntity, IArticleRelationEntity
    {
        /// <summary>
        /// Article id that the relations belong to.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Relations of the article; may be null.
        /// </summary>
        public IEnumerable<ArticleObjectRelation> ObjectRelations { get; set; }
    }
    
}
