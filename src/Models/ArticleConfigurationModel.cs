/*
 * Per-article settings for comments, reviews, storyline type and the linked page content, keyed by
 * article Id.
 */
#nullable disable
using System;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleConfigurationModel : IIdEntity, IPageContentEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// Held as int? here, although the request and base models hold storyline type as Guid?.
    /// </summary>
    public int? StorylineType { get; set; }

    public int CommentAllowed { get; set; }

    public int ReviewAllowed { get; set; }
    public Guid? PageContentId { get; set; }

    public string PageContentCode { get; set; }

    public string PageContentName { get; set; }

    public string PageContentUri { get; set; }
}
