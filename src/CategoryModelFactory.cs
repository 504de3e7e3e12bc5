/*
 * Converts category data in both directions. Node entities and full node responses become category
 * models, and update requests become node entities. Shared groups of properties such as path,
 * code, name, publish window, image, labels, ACL and description are copied by small helpers. Each
 * helper takes an interface, so the same helper serves every source and target type that
 * implements it. Category, SEO and page-content values have no columns of their own and travel as
 * metadata fields. They are read and written by fixed keys that must match in both directions. The
 * pagination overloads copy the paging totals and convert the page content eagerly.
 */
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Metadata.Extensions;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.Portal.Common;
using GALREVAN.WidgetMng.Entities;
using System.Collections.Generic;
using System.Linq;

namespace GALREVAN.NewsMng.Business
{
    public class CategoryModelFactory : ICategoryModelFactory
    {
        /// <summary>
        /// Returns null for a null node. Otherwise it builds a CategoryResponseModel but returns it
        /// through the CategoryBaseModel type, which the list and page overloads then map back to
        /// CategoryResponseModel.
        /// </summary>
        public CategoryBaseModel ConvertToModel(NodeFullResponseModel node)
        {
            if (node == null)
            {
                return null;
            }

            // Id is not set in this initializer, because SetCompletePath copies it together with
            // CompletePath.
            var dest = new CategoryResponseModel
            {
                ApplicationId = node.ApplicationId,
                Type = node.Type,
                StatusObj = node.StatusObj,
                Order = node.SortOrder,
                IsActive = !node.IsDeleted,
                MetaContentType = node.MetaContentType,
                MetadataContentObjs = node.MetadataContentObj,
            };

            SetCompletePath(dest, node);
            SetCompleteCode(dest, node);
            SetCompleteName(dest, node);

            // A throwaway NodeEntity carries ParentId, c_left, c_right and c_level into
            // SetParentChildInfo, which accepts the values only through an IParentChildEntity.
            SetParentChildInfo(dest, new NodeEntity
            {
                ParentId = node.ParentId,
                c_left = node.c_left,
                c_right = node.c_right,
                c_level = node.c_level,
            });

            SetPublishInfo(dest, node);
            SetImageUrl(dest, node);
            SetLabelsObjs(dest, node);
            SetAclObj(dest, node);
            SetDescription(dest, node);
            // The metadata-based values are only read when the list exists and has at least one
            // field. Otherwise Title, the Seo values and the PageContent values keep the model's
            // defaults. The null check comes first so that Any is never called on null.
            if(node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetCategoryInfo(dest, node.MetadataObj);
                SetSeoInfo(dest, node.MetadataObj);
                SetPageContentInfo(dest, node.MetadataObj);
            }
            

            return dest;
        }

        /// <summary>
        /// Select is deferred, so nodes are converted only when the result is enumerated, and again
        /// on every enumeration. Each element goes through the single-node overload and is then
        /// auto-mapped to CategoryResponseModel.
        /// </summary>
        public IEnumerable<CategoryResponseModel> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes)
        {
            return nodes.Select(x =>
            {
                return AutoMapperUtils.AutoMap<CategoryBaseModel, CategoryResponseModel>(ConvertToModel(x));
            });
        }

        /// <summary>
        /// Mirrors the NodeFullResponseModel overload. It also sets IsSearchable, and it passes the
        /// node straight to SetParentChildInfo.
        /// </summary>
        public CategoryBaseModel ConvertToModel(NodeEntity node)
        {
            if (node == null)
            {
                return null;
            }

            var dest = new CategoryBaseModel
            {
                Id = node.Id,
                ApplicationId = node.ApplicationId,
                Type = node.Type,
                StatusObj = node.StatusObj,
                Order = node.SortOrder,
                IsActive = !node.IsDeleted,
                MetaContentType = node.MetaContentType,
                MetadataContentObjs = node.MetadataContentObj,
                IsSearchable = node.IsSearchable,
            };

            SetCompletePath(dest, node);
            SetCompleteCode(dest, node);
            SetCompleteName(dest, node);
            SetParentChildInfo(dest, node);
            SetPublishInfo(dest, node);
            SetImageUrl(dest, node);
            SetLabelsObjs(dest, node);
            SetAclObj(dest, node);
            SetDescription(dest, node);
            if(node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetCategoryInfo(dest, node.MetadataObj);
                SetSeoInfo(dest, node.MetadataObj);
                SetPageContentInfo(dest, node.MetadataObj);
            }

            return dest;
        }

        /// <summary>
        /// Deferred like the other list overloads. A null element becomes a null entry in the
        /// result rather than being skipped.
        /// </summary>
        public IEnumerable<CategoryBaseModel> ConvertToModel(IEnumerable<NodeEntity> nodes)
        {
            return nodes.Select(x =>
            {
                return ConvertToModel(x);
            });
        }

        /// <summary>
        /// The page keeps the source's TotalRecords, CurrentPage and PageSize. Only Content is
        /// converted, and each item ends up as a CategoryResponseModel.
        /// </summary>
        public Pagination<CategoryBaseModel> ConvertToModel(Pagination<NodeEntity> nodePage)
        {
            var result = new Pagination<CategoryBaseModel>(nodePage.TotalRecords,
                              nodePage.CurrentPage, nodePage.PageSize);

            var data = nodePage.Content.Select(x =>
            {
                return AutoMapperUtils.AutoMap<CategoryBaseModel, CategoryResponseModel>(ConvertToModel(x));
            });

            // ToList materializes the converted items once, so reading Content later does not
            // re-run the conversion.
            result.Content = data.ToList();

            return result;
        }

        public Pagination<CategoryBaseModel> ConvertToModel(Pagination<NodeFullResponseModel> nodePage)
        {
            var result = new Pagination<CategoryBaseModel>(nodePage.TotalRecords,
                              nodePage.CurrentPage, nodePage.PageSize);

            var data = nodePage.Content.Select(x =>
            {
                return AutoMapperUtils.AutoMap<CategoryBaseModel, CategoryResponseModel>(ConvertToModel(x));
            });

            result.Content = data.ToList();

            return result;
        }

        /// <summary>
        /// Returns null for a null request. A missing Order becomes SortOrder 0 through
        /// GetValueOrDefault, and IsActive false becomes IsDeleted true.
        /// </summary>
        public NodeEntity ConvertToEntity(CategoryUpdateRequestModel category)
        {
            if (category == null)
            {
                return null;
            }

            var dest = new NodeEntity
            {
                ApplicationId = category.ApplicationId,
                Id = category.Id,
                Code = category.Code,
                Name = category.Name,
                Type = category.Type,
                ParentId = category.ParentId,
                StatusObj = category.StatusObj,
                SortOrder = category.Order.GetValueOrDefault(),
                IsDeleted = !category.IsActive,
                MetaContentType = category.MetaContentType,
                MetadataContentObj = category.MetadataContentObjs,
                IsSearchable = category.IsSearchable
            };

            SetCompletePath(dest, category);
            SetCompleteCode(dest, category);
            SetCompleteName(dest, category);
            SetPublishInfo(dest, category);
            SetImageUrl(dest, category);
            SetLabelsObjs(dest, category);
            SetAclObj(dest, category);
            SetDescription(dest, category);
            // The metadata writers below need a list to add to, so one is created when the new
            // entity has none. Unlike the read direction, all three groups are always written,
            // even when their values are empty.
            if (dest.MetadataObj == null)
            {
                dest.MetadataObj = new List<GALREVAN.Framework.Entities.Metadata.MetaField>();
            }
            SetCategoryInfoForMetadata(dest.MetadataObj, category);
            SetSeoInfoForMetadata(dest.MetadataObj, category);
            SetPageContentInfoForMetadata(dest.MetadataObj, category);

            return dest;
        }

        public IEnumerable<NodeEntity> ConvertToEntity(IEnumerable<CategoryUpdateRequestModel> categories)
        {
            return categories.Select(x =>
            {
                return ConvertToEntity(x);
            });
        }

        #region Utility Function

        /// <summary>
        /// Copies Id together with CompletePath. This is the only place where
        /// ConvertToModel(NodeFullResponseModel) gets its Id.
        /// </summary>
        private void SetCompletePath(ICompletePathEntity entityDes, ICompletePathEntity entitySrc)
        {
            entityDes.Id = entitySrc.Id;
            entityDes.CompletePath = entitySrc.CompletePath;
        }
        private void SetCompleteCode(ICompleteCodeEntity entityDes, ICompleteCodeEntity entitySrc)
        {
            entityDes.Code = entitySrc.Code;
            entityDes.CompleteCode = entitySrc.CompleteCode;            
        }

        private void SetCompleteName(ICompleteNameEntity entityDes, ICompleteNameEntity entitySrc)
        {
            entityDes.Name = entitySrc.Name;
            entityDes.CompleteName = entitySrc.CompleteName;
        }

        private void SetParentChildInfo(IParentChildEntity entityDes, IParentChildEntity entitySrc)
        {
            entityDes.ParentId = entitySrc.ParentId;
            entityDes.c_left = entitySrc.c_left;
            entityDes.c_right = entitySrc.c_right;
            entityDes.c_level = entitySrc.c_level;
        }

        private void SetPublishInfo(IPublishEntity entityDes, IPublishEntity entitySrc)
        {
            entityDes.IsPublish = entitySrc.IsPublish;
            entityDes.PublishOnDate = entitySrc.PublishOnDate;
            entityDes.PublishStartDate = entitySrc.PublishStartDate;
            entityDes.PublishEndDate = entitySrc.PublishEndDate;
        }

        private void SetImageUrl(IImageEntity entityDes, IImageEntity entitySrc)
        {
            entityDes.ImageUrl = entitySrc.ImageUrl;
        }

        private void SetLabelsObjs(ILabelObjectsEntity entityDes, ILabelObjectsEntity entitySrc)
        {
            entityDes.LabelsObjs = entitySrc.LabelsObjs;
        }

        private void SetAclObj(IACLBaseEntity entityDes, IACLBaseEntity entitySrc)
        {
            entityDes.ACLObject = entitySrc.ACLObject;
        }

        private void SetDescription(IDescriptionEntity entityDes, IDescriptionEntity entitySrc)
        {
            entityDes.Description = entitySrc.Description;
        }
        /// <summary>
        /// These keys must match those written by SetCategoryInfoForMetadata, or values will not
        /// survive a round trip.
        /// </summary>
        private void SetCategoryInfo(ICategoryInfoEntity entity, List<GALREVAN.Framework.Entities.Metadata.MetaField> fields)
        {
            entity.Title = fields.GetMetaFieldValue("Title");
            entity.DisplayName = fields.GetMetaFieldValue("DisplayName");
            entity.Detail = fields.GetMetaFieldValue("Detail");
        }

        private void SetSeoInfo(ISeoEntity entity, List<GALREVAN.Framework.Entities.Metadata.MetaField> fields)
        {
            entity.SeoUri = fields.GetMetaFieldValue("SeoUri");
            entity.SeoTitle = fields.GetMetaFieldValue("SeoTitle");
            entity.SeoDescription = fields.GetMetaFieldValue("SeoDescription");
            entity.SeoKeywords = fields.GetMetaFieldValue("SeoKeywords");
        }
        private void SetSeoInfoForMetadata(List<GALREVAN.Framework.Entities.Metadata.MetaField> fields, ISeoEntity entity)
        {
            fields.SetMetaFieldValue("SeoUri", entity.SeoUri);
            fields.SetMetaFieldValue("SeoTitle", entity.SeoTitle);
            fields.SetMetaFieldValue("SeoDescription", entity.SeoDescription);
            fields.SetMetaFieldValue("SeoKeywords", entity.SeoKeywords);
        }
        private void SetPageContentInfo(IPageContentEntity entity, List<GALREVAN.Framework.Entities.Metadata.MetaField> fields)
        {
            var pageContentIdString = fields.GetMetaFieldValue("PageContentId");
            // A null or empty stored value gives a null PageContentId. Any other value is passed
            // to GuidUtils.Parse.
            entity.PageContentId = string.IsNullOrEmpty(pageContentIdString) ? null : GuidUtils.Parse(pageContentIdString);
            entity.PageContentCode = fields.GetMetaFieldValue("PageContentCode");
            entity.PageContentName = fields.GetMetaFieldValue("PageContentName");
            entity.PageContentUri = fields.GetMetaFieldValue("PageContentUri");
        }
        private void SetPageContentInfoForMetadata(List<GALREVAN.Framework.Entities.Metadata.MetaField> fields, IPageContentEntity entity)
        {
            // If PageContentId is an empty nullable, ToString writes an empty string.
            // SetPageContentInfo then reads that back as null.
            fields.SetMetaFieldValue("PageContentId", entity.PageContentId.ToString());
            fields.SetMetaFieldValue("PageContentCode", entity.PageContentCode);
            fields.SetMetaFieldValue("PageContentName", entity.PageContentName);
            fields.SetMetaFieldValue("PageContentUri", entity.PageContentUri);
        }
        private void SetCategoryInfoForMetadata(List<GALREVAN.Framework.Entities.Metadata.MetaField> fields, ICategoryInfoEntity entity)
        {
            fields.SetMetaFieldValue("Title", entity.Title);
            fields.SetMetaFieldValue("DisplayName", entity.DisplayName);
            fields.SetMetaFieldValue("Detail", entity.Detail);
        }
        #endregion
    }
}
