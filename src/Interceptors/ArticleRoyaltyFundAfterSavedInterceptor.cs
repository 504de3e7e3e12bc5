/*
 * Keeps an article's royalty fund in step after the article is saved, through IRoyaltyFundService.
 * When the saved article is published, it builds an update request from the article's current
 * fields and keeps the fund's own totals, details, status and metadata, or uses defaults when no
 * fund exists. When the article is not published, it resaves an existing fund with the publish
 * flag off and the publish date cleared. A null savedArticle changes nothing.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business.Interceptors
{
	public class ArticleRoyaltyFundAfterSavedInterceptor : IArticleAfterSavedInterceptor
	{
		private readonly IRoyaltyFundService _royaltyFundService;

		/// <summary>
		/// Defaults to 5 and can be reassigned.
		/// </summary>
		public int Order { get; set; } = 5;

        public ArticleRoyaltyFundAfterSavedInterceptor(
			IRoyaltyFundService royaltyFundService)
        {
            _royaltyFundService = royaltyFundService;
        }

        public async Task Intercept(Guid applicationId, 
			ArticleBaseModel oldArticle, 
			ArticleBaseModel savedArticle, 
			RequestUser actor)
		{
			if(savedArticle != null)
			{
				if (savedArticle.StatusObj == StatusEnum.Published)
				{
					// A fund that already exists keeps its totals, details, status and metadata.
					var royaltyFund = await _royaltyFundService.FindByArticleAsync(applicationId, savedArticle.Id);
					// GuidUtils.GenerateGuidFromString derives the Id from the application id, the
					// entity type name and the article id. When no fund exists, the totals start
					// at 0, the status at WaitingForPublish, the details and metadata as empty
					// lists, and MetaContentType as null.
					var royaltyFundCreateRequestModel = new RoyaltyFundUpdateRequestModel()
					{
						Id = GuidUtils.GenerateGuidFromString($"{applicationId}-{nameof(RoyaltyFundEntity)}-{savedArticle.Id}"),
						ArticleId = savedArticle.Id,
						ArticleTitle = savedArticle.Title,
						ArticleMainCategoryId = savedArticle.MainCategoryId,
						ArticleMainCategoryName = savedArticle.MainCategoryName,
						ArticleStorylineTypeId = savedArticle.StorylineType,
						ArticleStorylineTypeName = savedArticle.StorylineTypeName,
						ArticleAuthors = savedArticle.Authors?.ToList(),
						ArticleIsPublish = true,
						ArticlePublishOnDate = savedArticle.PublishOnDate,
						TotalAmount = royaltyFund?.TotalAmount ?? 0,
						TotalRoyaltyCoefficient = royaltyFund?.TotalRoyaltyCoefficient ?? 0,
						StatusObj = royaltyFund?.StatusObj ?? StatusEnum.WaitingForPublish,
						RoyaltyFundDetails = royaltyFund?.RoyaltyFundDetails ?? new List<Entities.RoyaltyFundDetail>(),
						MetadataContentObjs = royaltyFund?.MetadataContentObjs ?? new List<Framework.Entities.Metadata.MetaField>(),
						MetaContentType = royaltyFund?.MetaContentType
					};

					//add new royalty, or update the existing one
					await _royaltyFundService.SaveAsync(applicationId, royaltyFundCreateRequestModel, actor);
				} 
				else
				{
					var royaltyFund = await _royaltyFundService.FindByArticleAsync(applicationId, savedArticle.Id);
					if (royaltyFund == null)
					{
						// An article that is not published and has no fund gets no fund created.
						return;
					}

					// Every value comes from the stored fund except ArticleIsPublish, forced to
					// false, and ArticlePublishOnDate, cleared to null.
					var royaltyFundUpdateRequestModel = new RoyaltyFundUpdateRequestModel()
					{
						Id = royaltyFund.Id,
						ArticleId = royaltyFund.ArticleId,
						ArticleTitle = royaltyFund.ArticleTitle,
						ArticleMainCategoryId = royaltyFund.ArticleMainCategoryId,
						ArticleMainCategoryName = royaltyFund.ArticleMainCategoryName,
						ArticleStorylineTypeId = royaltyFund.ArticleStorylineTypeId,
						ArticleStorylineTypeName = royaltyFund.ArticleStorylineTypeName,
						ArticleAuthors = royaltyFund.ArticleAuthors,
						ArticleIsPublish = false,
						ArticlePublishOnDate = null,
						TotalRoyaltyCoefficient = royaltyFund.TotalRoyaltyCoefficient,
						TotalAmount = royaltyFund.TotalAmount,
						StatusObj = royaltyFund.StatusObj,
						RoyaltyFundDetails = royaltyFund.RoyaltyFundDetails,
						MetadataContentObjs = royaltyFund.MetadataContentObjs,
						MetaContentType = royaltyFund.MetaContentType
					};

					//disable
					await _royaltyFundService.SaveAsync(applicationId, royaltyFundUpdateRequestModel, actor);
				}
			}

		}
	}
}
