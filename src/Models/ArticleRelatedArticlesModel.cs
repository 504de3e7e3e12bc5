/*
 * Carries an entity id and its related-article relations, with nullable reference warnings turned
 * off for the file.
 */
#nullable disable
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleRelatedArticlesModel : IIdEntity, IArticleRelationEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// Alias over RelatedArticles: reading or assigning either property sees the same sequence.
    /// </summary>
    public IEnumerable<ArticleObjectRelation> ObjectRelations
    {
        get { return RelatedArticles; }
        set { RelatedArticles = value; }
    }

    public IEnumerable<ArticleObjectRelation> RelatedArticles { get; set; }
}
