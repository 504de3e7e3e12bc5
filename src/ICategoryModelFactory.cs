/*
 * Converts between category models and two node shapes: the stored NodeEntity and the
 * file-management NodeFullResponseModel. It handles single items, sequences and pages.
 */
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.NewsMng.Business.Constants;
using GALREVAN.NewsMng.Business.Models;

namespace GALREVAN.NewsMng.Business;

public interface ICategoryModelFactory
{
    CategoryBaseModel ConvertToModel(NodeFullResponseModel node);
    /// <summary>
    /// Only this sequence overload returns CategoryResponseModel; the other model conversions
    /// return CategoryBaseModel.
    /// </summary>
    IEnumerable<CategoryResponseModel> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes);
    CategoryBaseModel ConvertToModel(NodeEntity node);
    IEnumerable<CategoryBaseModel> ConvertToModel(IEnumerable<NodeEntity> nodes);
    Pagination<CategoryBaseModel> ConvertToModel(Pagination<NodeEntity> nodes);
    Pagination<CategoryBaseModel> ConvertToModel(Pagination<NodeFullResponseModel> nodes);
    /// <summary>
    /// The reverse direction starts only from the update request model and produces NodeEntity.
    /// </summary>
    NodeEntity ConvertToEntity(CategoryUpdateRequestModel category);
    IEnumerable<NodeEntity> ConvertToEntity(IEnumerable<CategoryUpdateRequestModel> categories);
}
