/*
 * Outbound shape that mirrors a royalty fund entity. Every member except Id and ArticleId is
 * nullable and starts as null. ArticleId starts as Guid.Empty.
 */
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using System;
using System.Collections.Generic;

namespace GALREVAN.NewsMng.Business.Models
{
	public class RoyaltyFundResponseModel
	{
		public Guid Id { get; set; }

		public Guid ArticleId { get; set; } = Guid.Empty;
		public string? ArticleTitle { get; set; } = null;
		public Guid? ArticleMainCategoryId { get; set; } = null;
		public string? ArticleMainCategoryName { get; set; } = null;
		public Guid? ArticleStorylineTypeId { get; set; } = null;
		public string? ArticleStorylineTypeName { get; set; } = null;
		public List<Author>? ArticleAuthors { get; set; } = null;
		/// <summary>
		/// default for bool? is null, so this starts as null like the other members.
		/// </summary>
		public bool? ArticleIsPublish { get; set; } = default;
		public DateTime? ArticlePublishOnDate { get; set; } = null;
		public List<RoyaltyFundDetail>? RoyaltyFundDetails { get; set; } = null;
		public double? TotalRoyaltyCoefficient { get; set; } = default;
		public double? TotalAmount { get; set; } = default;
		public StatusEnum? StatusObj { get; set; } = null;

		////luu tru cac thuoc tinh dung chung
		public List<MetaField>? MetadataContentObjs { get; set; } = null;
		public string? MetaContentType { get; set; } = null;
	}
}
