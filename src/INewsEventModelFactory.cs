/*
 * Declares the conversions between news-event response models, node entities, full node responses
 * and update requests, for a single item, a sequence and a paged result.
 */
using System.Collections.Generic;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;

namespace GALREVAN.NewsMng.Business
{
    public interface INewsEventModelFactory
    {
        NewsEventResponseModel ConvertToModel(NodeFullResponseModel node);
        IEnumerable<NewsEventResponseModel> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes);
        NewsEventResponseModel ConvertToModel(NodeEntity node);
        IEnumerable<NewsEventResponseModel> ConvertToModel(IEnumerable<NodeEntity> nodes);
        Pagination<NewsEventResponseModel> ConvertToModel(Pagination<NodeEntity> nodes);
        /// <summary>
        /// Only update requests turn into entities; there is no conversion from a response model
        /// back to an entity.
        /// </summary>
        NodeEntity ConvertToEntity(NewsEventUpdateRequestModel newsEvent);
        IEnumerable<NodeEntity> ConvertToEntity(IEnumerable<NewsEventUpdateRequestModel> newsEvents);
    }
}
