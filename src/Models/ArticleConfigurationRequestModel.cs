/*
 * Request and response shapes for an article's extra configuration, where the response adds the
 * Id.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Cầu hình khác cho content </summary>
public class ArticleConfigurationRequestModel : IPageContentEntity, IIsHotFixed
{
    /// <summary>
    /// Defaults to false, not null, when the caller leaves it out.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }

    /// <summary>
    /// Nullable here, unlike the int fields of ArticleConfigurationModel, so a request can leave
    /// them null instead of sending 0.
    /// </summary>
    public int? CommentAllowed { get; set; }
    public int? ReviewAllowed { get; set; }
    public System.Guid? PageContentId { get; set; }
    public string PageContentCode { get; set; }
    public string PageContentName { get; set; }
    public string PageContentUri { get; set; }
    public System.Guid? StorylineType { get; set; }
}

public class ArticleConfigurationResponseModel : ArticleConfigurationRequestModel, IIdEntity
{
    public System.Guid Id { get; set; }
}
