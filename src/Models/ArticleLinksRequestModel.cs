/*
 * Request and response shapes for an article's related links, where the response adds only the Id.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Tham chiếu đến 1 link </summary>
public class ArticleLinksRequestModel : IArticleRelationEntity, IIsHotFixed
{
    /// <summary>
    /// Defaults to false rather than null when the caller leaves it out.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }

    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations { get => RelatedLinks; set => RelatedLinks = value; }
    public IEnumerable<ArticleObjectRelation> RelatedLinks { get; set; }

}

public class ArticleLinksResponseModel : ArticleLinksRequestModel, IIdEntity
{
    public Guid Id { get; set; }
}
