/*
 * Carries the main content of an article: title, lead, body, image, source, publishing window,
 * workflow state, labels, SEO fields and main category, all keyed by Id. It has no logic apart
 * from Uri, which forwards to SeoUri.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Portal.Common;

namespace GALREVAN.NewsMng.Business.Models;

public class ArticleContentModel : IIdEntity, ILabelObjectsEntity, IImageEntity, ITitleEntity, ISourceEntity,
    IWorkflow, IArticleContentEntity, ISeoEntity, IArticleMainCategoryEntity
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public string SubTitle { get; set; }

    public string Lead { get; set; }

    public string ArticleContent { get; set; }

    public string ImageUrl { get; set; }

    /// <summary>
    /// No storage of its own: Uri and SeoUri always hold the same value, so setting either one
    /// changes both.
    /// </summary>
    public string Uri
    {
        get { return SeoUri; }
        set { SeoUri = value; }
    }

    public ArticleContentType ContentTypeObj { get; set; }

    public string Author { get; set; }

    public string Pseudonym { get; set; }

    public string Source { get; set; }

    public string SourceUrl { get; set; }

    /// <summary>
    /// Nullable, so a model can carry no status at all.
    /// </summary>
    public StatusEnum? Status { get; set; }

    public DateTime? PublishOnDate { get; set; }

    /// <summary>
    /// The start and end dates are separate nullable values, and nothing here checks that the start
    /// precedes the end.
    /// </summary>
    public DateTime? PublishStartDate { get; set; }

    public DateTime? PublishEndDate { get; set; }

    public string WorkflowState { get; set; }

    public string WorkflowStatus { get; set; }

    public List<LabelsObj> LabelsObjs { get; set; }
    
    public string SeoUri { get; set; }
    public string SeoTitle { get; set; }
    public string SeoDescription { get; set; }
    public string SeoKeywords { get; set; }

    public Guid? MainCategoryId { get; set; }
    public string MainCategoryAlias { get; set; }

    public string CompletePath { get; set; }
    public string CompleteName { get; set; }
}
