/*
 * Pairs an article Id with the id, code, name and URI of a page content record, and holds no
 * logic.
 */
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleLayoutModel : IIdEntity
{
    public Guid Id { get; set; }
    public System.Guid? PageContentId { get; set; }
    public string PageContentCode { get; set; }
    public string PageContentName { get; set; }
    public string PageContentUri { get; set; }
}
