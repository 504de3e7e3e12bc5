/*
 * Carries only a list of article object relations, with no id or hot-fix flag.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleObjectRelationDeleteModel : IArticleRelationEntity
{
    public IEnumerable<ArticleObjectRelation> ObjectRelations { get; set; }
}
