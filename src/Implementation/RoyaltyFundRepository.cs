/*
 * Reads and writes royalty fund rows in NewsMngDbContext, always scoped to one application id.
 * BuildQuery turns a RoyaltyFundQueryModel into a filtered, untracked query, and writes default
 * paging and a normalized sort back into that model. ListAllAsync and GetAllAsync then run that
 * query. The save methods look rows up with the untracked FindAsync and FindByArticleAsync, attach
 * them again with Update or Add, and call SaveChangesAsync once per batch. SaveAsync copies every
 * field onto the matched row, while PatchUpdateAsync copies only the fields the request supplies.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Db;
using GALREVAN.NewsMng.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business.Implementation
{
	public class RoyaltyFundRepository: IRoyaltyFundRepository
	{
		/// <summary>
		/// Shared by every method. Reads use AsNoTracking, so the save paths must call Update or
		/// Add to attach an entity before SaveChangesAsync writes it.
		/// </summary>
		readonly private NewsMngDbContext _dbContext;
		public RoyaltyFundRepository(NewsMngDbContext dbContext)
		{
			_dbContext = dbContext;
		}

        public virtual async Task<IEnumerable<RoyaltyFundEntity>> ListAllAsync(
			Guid applicationId,
			RoyaltyFundQueryModel queryModel)
        {
			queryModel.CurrentPage = 1;
			queryModel.PageSize = 999;
			// Returns every row that passes BuildQuery's filters, without paging or ordering.
			return await BuildQuery(applicationId, queryModel).ToListAsync();
		}

        public virtual async Task<Pagination<RoyaltyFundEntity>> GetAllAsync(
			Guid applicationId,
			RoyaltyFundQueryModel queryModel)
		{

			// BuildQuery runs first, so the Sort checked below has already passed through
			// QueryUtils.FormatSortInput, and CurrentPage and PageSize are no longer null.
			var query = BuildQuery(applicationId, queryModel);

			var sort = string.Empty;
			// With no sort given, or the default "-LastModifiedOnDate", the query is ordered by
			// that date descending and an empty sort string is passed on.
			if(string.IsNullOrWhiteSpace(queryModel.Sort)|| queryModel.Sort.Equals("-LastModifiedOnDate"))
			{
				query = query.OrderByDescending(x => x.LastModifiedOnDate);
			}
			else
			{
				// Any other normalized sort string is handed to GetPagedAsync as is, and no
				// ordering is added here.
				sort = queryModel.Sort;
			}
			
			// The Value reads cannot throw, because BuildQuery defaults a missing page to 1 and a
			// missing size to 20.
			return await query
				.GetPagedAsync(queryModel.CurrentPage.Value, queryModel.PageSize.Value, sort);
		}

        public virtual async Task<RoyaltyFundEntity> FindAsync(Guid applicationId, Guid id)
        {
			// Returns null when the id is absent or belongs to another application.
			return await _dbContext.RoyaltyFunds.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == id);
		}

        public virtual async Task<RoyaltyFundEntity> FindByArticleAsync(Guid applicationId, Guid articleId)
        {
			// Returns the first row for the article, or null when there is none.
			return await _dbContext.RoyaltyFunds.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.ArticleId == articleId);
		}

        public virtual async Task<RoyaltyFundEntity> SaveAsync(Guid applicationId, RoyaltyFundEntity royaltyFund, Guid actorId)
        {
			// Runs the batch SaveAsync with one item and returns the single entity it saved or
			// updated.
			return (await SaveAsync(applicationId, new RoyaltyFundEntity[] { royaltyFund}, actorId)).FirstOrDefault();

		}

        /// <summary>
        /// Upserts each item in turn. An item with an empty Id first gets a new Guid and is then
        /// matched by ArticleId. Any other Id is matched by Id, then by ArticleId. For example, an
        /// item with an empty Id and ArticleId A, where a row for A already exists, updates that
        /// row, and the new Guid is discarded.
        /// </summary>
        public virtual async Task<IEnumerable<RoyaltyFundEntity>> SaveAsync(Guid applicationId, IEnumerable<RoyaltyFundEntity> royaltyFunds, Guid actorId)
        {
			var updates = new List<RoyaltyFundEntity>();
			foreach (var royaltyFund in royaltyFunds)
			{
				RoyaltyFundEntity existed = null;
				if (royaltyFund.Id == Guid.Empty)
				{
					royaltyFund.Id = Guid.NewGuid();
				}
				else
				{
					existed = await FindAsync(applicationId, royaltyFund.Id);
				}

				if (existed == null)
				{
					existed = await FindByArticleAsync(applicationId, royaltyFund.ArticleId);
				}

				if (existed != null)
				{
					// The update path overwrites every listed field, including with null values.
					// The stored Id, ApplicationId and creation tracking stay as they were.
					existed.ArticleId = royaltyFund.ArticleId;
					existed.ArticleTitle = royaltyFund.ArticleTitle;
					existed.ArticleMainCategoryId = royaltyFund.ArticleMainCategoryId;
					existed.ArticleMainCategoryName = royaltyFund.ArticleMainCategoryName;
					existed.ArticleStorylineTypeId = royaltyFund.ArticleStorylineTypeId;
					existed.ArticleStorylineTypeName = royaltyFund.ArticleStorylineTypeName;
					existed.ArticleAuthors = royaltyFund.ArticleAuthors;
					existed.ArticleIsPublish = royaltyFund.ArticleIsPublish;
					existed.ArticlePublishOnDate = royaltyFund.ArticlePublishOnDate;
					existed.TotalRoyaltyCoefficient = royaltyFund.TotalRoyaltyCoefficient;
					existed.TotalAmount = royaltyFund.TotalAmount;
					existed.Status = royaltyFund.Status;
					existed.RoyaltyFundDetails = royaltyFund.RoyaltyFundDetails;
					existed.MetaContentType = royaltyFund.MetaContentType;
					existed.MetadataContentObjs = royaltyFund.MetadataContentObjs;
					existed.UpdateTracking(actorId);
					_dbContext.RoyaltyFunds.Update(existed);
					updates.Add(existed);
				}
				else
				{
					// The insert path forces ApplicationId to the method's argument and stamps
					// both creation and update tracking with the actor.
					royaltyFund.ApplicationId = applicationId;
					royaltyFund.CreateTracking(actorId);
					royaltyFund.UpdateTracking(actorId);
					_dbContext.RoyaltyFunds.Add(royaltyFund);
					updates.Add(royaltyFund);
				}
			}

			// Throws when nothing was written, which includes an empty royaltyFunds sequence.
			if(!(await _dbContext.SaveChangesAsync() > 0))
			{
				throw new Exception("Royalty fund updated failed.");
			}
			return updates;
		}

        public virtual async Task<RoyaltyFundEntity> PatchUpdateAsync(Guid applicationId, RoyaltyFundPatchUpdateRequest patchRequestModel, Guid actorId)
        {
			// Runs the batch PatchUpdateAsync with one request and returns its single entity.
			return (await PatchUpdateAsync(applicationId, new RoyaltyFundPatchUpdateRequest[] { patchRequestModel }, actorId)).FirstOrDefault();
		}

        /// <summary>
        /// Matches only by Id, never by ArticleId. A missing row is created with the request's Id.
        /// Null or whitespace strings, null values and null lists leave the stored value unchanged,
        /// so a patch cannot clear a field. For example, an ArticleTitle of " " keeps the old
        /// title.
        /// </summary>
        public virtual async Task<IEnumerable<RoyaltyFundEntity>> PatchUpdateAsync(
			Guid applicationId, 
			IEnumerable<RoyaltyFundPatchUpdateRequest> patchRequestModels, 
			Guid actorId)
        {
			var updated = new List<RoyaltyFundEntity>();
			
			foreach (var model in patchRequestModels)
			{
				var entity = await FindAsync(applicationId, model.Id);
				var isNewEntity = false;
				if(entity == null)
				{
					entity = new RoyaltyFundEntity();
					isNewEntity = true;
					entity.ApplicationId = applicationId;
					entity.Id = model.Id;
					// Creation tracking is stamped only for new rows. Update tracking is stamped
					// below for both new and existing rows.
					entity.CreateTracking(actorId);
				}

				if (!string.IsNullOrWhiteSpace(model.ArticleTitle))
				{
					entity.ArticleTitle = model.ArticleTitle;
				}

				if (model.ArticleMainCategoryId.HasValue)
				{
					entity.ArticleMainCategoryId = model.ArticleMainCategoryId;
				}

				if (!string.IsNullOrWhiteSpace(model.ArticleMainCategoryName))
				{
					entity.ArticleMainCategoryName = model.ArticleMainCategoryName;
				}

				if (model.ArticleStorylineTypeId.HasValue)
				{
					entity.ArticleStorylineTypeId = model.ArticleStorylineTypeId;
				}

				if (!string.IsNullOrWhiteSpace(model.ArticleStorylineTypeName))
				{
					entity.ArticleStorylineTypeName = model.ArticleStorylineTypeName;
				}

				if(model.ArticleAuthors != null)
				{
					entity.ArticleAuthors = model.ArticleAuthors;
				}

				if (model.ArticleIsPublish.HasValue)
				{
					entity.ArticleIsPublish = model.ArticleIsPublish.Value;
				}

				if (model.ArticlePublishOnDate.HasValue)
				{
					entity.ArticlePublishOnDate = model.ArticlePublishOnDate.Value;
				}

				if(model.TotalRoyaltyCoefficient.HasValue)
				{
					entity.TotalRoyaltyCoefficient = model.TotalRoyaltyCoefficient.Value;
				}

				if(model.TotalAmount.HasValue)
				{
					entity.TotalAmount = model.TotalAmount.Value;
				}

				if(model.StatusObj.HasValue)
				{
					entity.StatusObj = model.StatusObj.Value;
				}

				//luu tru cac thuoc tinh dung chung
				if (model.RoyaltyFundDetails != null)
				{
					entity.RoyaltyFundDetails = model.RoyaltyFundDetails;
				}

				if(model.MetadataContentObjs != null)
				{
					entity.MetadataContentObjs = model.MetadataContentObjs;
				}

				if(!string.IsNullOrWhiteSpace(model.MetaContentType))
				{
					entity.MetaContentType = model.MetaContentType;
				}

				entity.UpdateTracking(actorId); 

				if (isNewEntity)
				{
					_dbContext.RoyaltyFunds.Add(entity);
				}
				else
				{
					_dbContext.RoyaltyFunds.Update(entity);
				}

				updated.Add(entity);
			}

			// Unlike SaveAsync, the number of written rows is not checked, so an empty request
			// list returns an empty list.
			await _dbContext.SaveChangesAsync();
			return updated;
		}

		public virtual async Task<RoyaltyFundEntity> DeleteAsync(Guid applicationId, Guid id, Guid actorId)
        {
			var royaltyFund = await FindAsync(applicationId, id);

			if (royaltyFund == null)
			{
				// Thrown both for an unknown id and for an id that belongs to another application.
				throw new ArgumentException("RoyaltyFundNotFound");
			}

			_dbContext.Remove(royaltyFund);

			await _dbContext.SaveChangesAsync();
			return royaltyFund;

		}

		/// <summary>
		/// Every filter below is ANDed onto the application filter. Only the ListTextSearch
		/// keywords are ORed among themselves.
		/// </summary>
		protected virtual IQueryable<RoyaltyFundEntity> BuildQuery(Guid applicationId, RoyaltyFundQueryModel queryModel)
		{
			// These defaults are written into the caller's model, so GetAllAsync reads them after
			// this call.
			queryModel.PageSize = queryModel.PageSize ?? 20;
			queryModel.CurrentPage = queryModel.CurrentPage ?? 1;

			queryModel.Sort = QueryUtils.FormatSortInput(queryModel.Sort);

			var query = _dbContext.RoyaltyFunds
				.AsNoTracking()
				.Where(q => q.ApplicationId == applicationId)
				;

			if(queryModel.ListId != null && queryModel.ListId.Any())
			{
				// Applied only when the list has entries. An empty list adds no id filter.
				query = query.Where(x => queryModel.ListId.Contains(x.Id));
			}

			if(queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
			{
				var predicateOrKeyword = LinqKit.PredicateBuilder.New<RoyaltyFundEntity>();
				foreach (var keyword in queryModel.ListTextSearch)
				{
					// With ["a","b"], a row matches when its title, main category name or
					// storyline type name contains "a" or contains "b".
					predicateOrKeyword = predicateOrKeyword.Or(q => q.ArticleTitle.Contains(keyword) || q.ArticleMainCategoryName.Contains(keyword) || q.ArticleStorylineTypeName.Contains(keyword));
				}

				query = query.Where(predicateOrKeyword);
			}

			if (!string.IsNullOrWhiteSpace(queryModel.FullTextSearch))
            {
				var keyword = queryModel.FullTextSearch;
				// Applied as a separate AND, so a row must match both this keyword and the
				// ListTextSearch keywords when both are given.
				query = query.Where(q => q.ArticleTitle.Contains(keyword) || q.ArticleMainCategoryName.Contains(keyword) || q.ArticleStorylineTypeName.Contains(keyword));
			}
			
			if (queryModel.StatusObj.HasValue)
			{
				// Compares the stored int Status with the enum cast to int.
				query = query.Where(q => q.Status == (int)queryModel.StatusObj);
			}

			if(queryModel.ArticleMainCategoryId.HasValue)
            {
				query = query.Where(q => q.ArticleMainCategoryId == queryModel.ArticleMainCategoryId);
			}

			if(queryModel.PublishStartDate.HasValue)
            {
				// The start bound is inclusive, and so is the end bound below.
				query = query.Where(q => q.ArticlePublishOnDate >= queryModel.PublishStartDate);
			}

			if(queryModel.PublishEndDate.HasValue)
            {
				query = query.Where(q => q.ArticlePublishOnDate <= queryModel.PublishEndDate);
			}

			if (queryModel.Id.HasValue)
			{
				query = query.Where(q => queryModel.Id == q.Id);
			}

			return query;
		}

	}
}
