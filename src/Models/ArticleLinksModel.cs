/*
 * Holds an article id and the links related to it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleLinksModel : IIdEntity, IArticleRelationEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// Alias for RelatedLinks with no storage of its own, so a value set through either name is
    /// seen through both.
    /// </summary>
    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations
    {
        get { return RelatedLinks; }
        set { RelatedLinks = value; }
    }

    public IEnumerable<ArticleObjectRelation> RelatedLinks { get; set; }
}
