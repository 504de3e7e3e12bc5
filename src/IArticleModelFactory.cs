/*
 * Declares conversions into ArticleBaseModel from three sources: work content entities, full node
 * responses and node entities. Each can be converted singly, as a list or, for the two node types,
 * as a page. It also converts article models back into node entities. Every member is
 * asynchronous.
 */
namespace GALREVAN.NewsMng.Business;

using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;

public interface IArticleModelFactory
{
	Task<ArticleBaseModel> ConvertToModel(WorkContentEntity workContent);
	/// <summary>
	/// The getRelations flag is passed by the caller; the WorkContentEntity and paged overloads
	/// take no such flag.
	/// </summary>
	Task<ArticleBaseModel> ConvertToModel(NodeFullResponseModel node, bool getRelations);
	Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<WorkContentEntity> workContents);
	Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes, bool getRelations);
	Task<ArticleBaseModel> ConvertToModel(NodeEntity node, bool getRelations);
	Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<NodeEntity> nodes, bool getRelations);
	Task<Pagination<ArticleBaseModel>> ConvertToModel(Pagination<NodeEntity> nodes);
	/// <summary>
	/// The generic constraint accepts any subclass of ArticleBaseModel without a cast.
	/// </summary>
	Task<NodeEntity> ConvertToEntity<T>(T article) where T : ArticleBaseModel;
	Task<IEnumerable<NodeEntity>> ConvertToEntity<T>(IEnumerable<T> articles) where T : ArticleBaseModel;
	Task<Pagination<ArticleBaseModel>> ConvertToModel(Pagination<NodeFullResponseModel> nodes);
}
