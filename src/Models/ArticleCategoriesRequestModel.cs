/*
 * Request and response shapes for an article's related categories, where the response adds only
 * the Id.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Thuộc web content </summary>
public class ArticleCategoriesRequestModel : IArticleRelationEntity, IIsHotFixed
{
    /// <summary>
    /// The hot-fix flag starts as false rather than null unless the caller sets it.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }

    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations { get => RelatedCategories; set => RelatedCategories = value; }
    public IEnumerable<ArticleObjectRelation> RelatedCategories { get; set; }
}

public class ArticleCategoriesResponseModel : ArticleCategoriesRequestModel, IIdEntity
{
    public Guid Id { get; set; }
}
