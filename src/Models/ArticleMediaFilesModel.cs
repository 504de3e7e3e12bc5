/*
 * Media files of an article: the response lists full file nodes, while an update sends only file
 * ids plus the hot-fix flag.
 */
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Entities.Interfaces;

namespace GALREVAN.NewsMng.Business.Models;

/// <summary> Tham chiếu đến các file </summary>
public class ArticleMediaFilesResponseModel : IIdEntity
{
    public Guid Id { get; set; }

    public IEnumerable<NodeFullResponseModel> MediaFiles { get; set; }
}

public class ArticleMediaFilesUpdateModel : IIsHotFixed
{
    /// <summary>
    /// Defaults to false, not null.
    /// </summary>
    bool? _isHotFixed = false;
    public bool? IsHotFixed { get => _isHotFixed; set => _isHotFixed = value; }

    public IEnumerable<Guid> MediaFileIds { get; set; }
}
