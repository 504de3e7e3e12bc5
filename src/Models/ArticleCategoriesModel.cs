/*
 * Holds an article id and the categories related to it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleCategoriesModel : IIdEntity, IArticleRelationEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// Alias with no storage of its own: reading or writing it reads or writes RelatedCategories.
    /// </summary>
    [Obsolete]
    public IEnumerable<ArticleObjectRelation> ObjectRelations
    {
        get { return RelatedCategories; }
        set { RelatedCategories = value; }
    }

    public IEnumerable<ArticleObjectRelation> RelatedCategories { get; set; }
}
