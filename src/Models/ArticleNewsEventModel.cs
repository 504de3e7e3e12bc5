/*
 * Holds an article id and the news events related to it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleNewsEventModel : IIdEntity, IArticleRelationEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// Alias for RelatedEvents with no storage of its own.
    /// </summary>
    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations
    {
        get { return RelatedEvents; }
        set { RelatedEvents = value; }
    }

    public IEnumerable<ArticleObjectRelation> RelatedEvents { get; set; }
}
