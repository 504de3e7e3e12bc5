/*
 * Request and response shapes for an article's related news events, where the response adds only
 * the Id.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Thuộc web content </summary>
public class ArticleNewsEventRequestModel : IArticleRelationEntity, IIsHotFixed
{
    /// <summary>
    /// Defaults to false rather than null when the caller leaves it out.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }



    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations { get => RelatedEvents; set => RelatedEvents = value; }
    public IEnumerable<ArticleObjectRelation> RelatedEvents { get; set; }
}

public class ArticleNewsEventResponseModel : ArticleNewsEventRequestModel, IIdEntity
{
    public Guid Id { get; set; }
}
