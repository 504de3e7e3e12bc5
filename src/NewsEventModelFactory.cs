/*
 * Maps news-event nodes between storage entities, full node responses and update requests. The
 * response-model conversions copy the common node fields through small interface-typed helpers.
 * They then read title, SEO and page-content values out of the node's metadata field list by
 * string key. Conversion to an entity does the reverse and writes those values back into the
 * metadata list under the same keys. A key renamed on one side must therefore be renamed on the
 * other.
 */
using System.Collections.Generic;
using System.Linq;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata.Extensions;
using GALREVAN.Portal.Common;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business
{
    /// <summary>
    /// Has no fields, so one instance can be shared across calls.
    /// </summary>
    public class NewsEventModelFactory : INewsEventModelFactory
    {
        public NewsEventResponseModel ConvertToModel(NodeFullResponseModel node)
        {
            // Null input yields null rather than an empty model, so the sequence overloads can
            // produce null entries.
            if (node == null) return null;

            // IsActive is the inverse of IsDeleted. Unlike the NodeEntity overload, Order is not
            // set here and keeps its default.
            var newsEvent = new NewsEventResponseModel
            {
                StatusObj = node.StatusObj,
                IsActive = !node.IsDeleted,
                MetaContentType = node.MetaContentType,
                MetadataContentObjs = node.MetadataContentObj
            };
            SetCompletePath(newsEvent, node);
            SetCompleteCode(newsEvent, node);
            SetCompleteName(newsEvent, node);
            // A temporary NodeEntity carries the parent id and the c_left, c_right and c_level
            // values into SetParentChildInfo, which takes an IParentChildEntity.
            SetParentChildInfo(newsEvent, new NodeEntity
            {
                ParentId = node.ParentId,
                c_left = node.c_left,
                c_right = node.c_right,
                c_level = node.c_level
            });
            SetPublishInfo(newsEvent, node);
            SetImageUrl(newsEvent, node);
            SetLabelsObjs(newsEvent, node);
            SetAclObj(newsEvent, node);
            SetDescription(newsEvent, node);
            // Metadata-derived properties are filled only when a non-empty metadata list exists;
            // otherwise Title, SEO and page-content properties keep their defaults.
            if (node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetNewsEventInfo(newsEvent, node.MetadataObj);
                SetSeoInfo(newsEvent, node.MetadataObj);
                SetPageContentInfo(newsEvent, node.MetadataObj);
            }

            return newsEvent;
        }
        public IEnumerable<NewsEventResponseModel> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes)
        {
            // Select is deferred, so nothing is converted until the result is enumerated, and each
            // enumeration converts again. A null sequence throws ArgumentNullException.
            return nodes.Select(x => ConvertToModel(x));
        }

        public NewsEventResponseModel ConvertToModel(NodeEntity node)
        {
            if (node == null) return null;

            // Order comes from SortOrder here, which the NodeFullResponseModel overload does not
            // set.
            var newsEvent = new NewsEventResponseModel
            {
                StatusObj = node.StatusObj,
                Order = node.SortOrder,
                IsActive = !node.IsDeleted,
                MetaContentType = node.MetaContentType,
                MetadataContentObjs = node.MetadataContentObj
            };
            SetCompletePath(newsEvent, node);
            SetCompleteCode(newsEvent, node);
            SetCompleteName(newsEvent, node);
            SetParentChildInfo(newsEvent, node);
            SetPublishInfo(newsEvent, node);
            SetImageUrl(newsEvent, node);
            SetLabelsObjs(newsEvent, node);
            SetAclObj(newsEvent, node);
            SetDescription(newsEvent, node);
            if (node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetNewsEventInfo(newsEvent, node.MetadataObj);
                SetSeoInfo(newsEvent, node.MetadataObj);
                SetPageContentInfo(newsEvent, node.MetadataObj);
            }

            return newsEvent;
        }
        public IEnumerable<NewsEventResponseModel> ConvertToModel(IEnumerable<NodeEntity> nodes)
        {
            // Deferred in the same way as the other sequence overload.
            return nodes.Select(x => ConvertToModel(x));
        }

        public Pagination<NewsEventResponseModel> ConvertToModel(Pagination<NodeEntity> nodePage)
        {
            // Paging figures are copied unchanged; only the content items are converted.
            var result = new Pagination<NewsEventResponseModel>(nodePage.TotalRecords, nodePage.CurrentPage, nodePage.PageSize);
            var newsEventContents = nodePage.Content.Select(x => ConvertToModel(x));

            // ToList runs the conversion once here, so the page holds a concrete list instead of a
            // deferred query.
            result.Content = newsEventContents.ToList();

            return result;
        }

        public NodeEntity ConvertToEntity(NewsEventUpdateRequestModel newsEvent)
        {
            if (newsEvent == null) return null;

            // Type is always "News-Event", whatever the request holds. A missing Order becomes
            // SortOrder 0, so Order null gives 0 and Order 5 gives 5. IsDeleted is the inverse of
            // IsActive.
            var node = new NodeEntity
            {
                Id = newsEvent.Id,
                Code = newsEvent.Code,
                Name = newsEvent.Name,
                Type = "News-Event",
                ParentId = newsEvent.ParentId,
                StatusObj = newsEvent.StatusObj,
                SortOrder = newsEvent.Order ?? 0,
                IsDeleted = !newsEvent.IsActive,

                MetaContentType = newsEvent.MetaContentType,
                MetadataContentObj = newsEvent.MetadataContentObjs
            };
            SetPublishInfo(node, newsEvent);
            SetImageUrl(node, newsEvent);
            SetLabelsObjs(node, newsEvent);
            SetAclObj(node, newsEvent);
            SetDescription(node, newsEvent);
            // Guarantees a list for the three writers below to add or update fields in.
            node.MetadataObj ??= new List<GALREVAN.Framework.Entities.Metadata.MetaField>();
            SetNewsEventInfoForMetadata(node.MetadataObj, newsEvent);
            SetSeoInfoForMetadata(node.MetadataObj, newsEvent);
            SetPageContentInfoForMetadata(node.MetadataObj, newsEvent);

            return node;
        }
        public IEnumerable<NodeEntity> ConvertToEntity(IEnumerable<NewsEventUpdateRequestModel> newsEvents)
        {
            // Deferred like the ConvertToModel sequence overloads; null requests become null
            // entities.
            return newsEvents.Select(x => ConvertToEntity(x));
        }
        /// <summary>
        /// The helpers take shared interfaces on both sides, so one copier serves either direction
        /// of conversion. Each one copies the plain value (Id, Code, Name) together with its
        /// complete form.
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
        /// <summary>
        /// Copies the parent id with the three tree values as a set, so they stay consistent with
        /// one another.
        /// </summary>
        private void SetParentChildInfo(IParentChildEntity entityDes, IParentChildEntity entitySrc)
        {
            entityDes.ParentId = entitySrc.ParentId;
            entityDes.c_left = entitySrc.c_left;
            entityDes.c_right = entitySrc.c_right;
            entityDes.c_level = entitySrc.c_level;
        }
        /// <summary>
        /// The publish flag and its three dates are copied together, so the destination never mixes
        /// the flag of one source with the dates of another.
        /// </summary>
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
        /// Reads by key, and these keys must match those written by SetNewsEventInfoForMetadata;
        /// for example, a "Title" field written on save is read back into Title.
        /// </summary>
        private void SetNewsEventInfo(ICategoryInfoEntity entity, List<GALREVAN.Framework.Entities.Metadata.MetaField> fields)
        {
            entity.Title = fields.GetMetaFieldValue("Title");
            entity.DisplayName = fields.GetMetaFieldValue("DisplayName");
            entity.Detail = fields.GetMetaFieldValue("Detail");
        }
        /// <summary>
        /// Reads the four keys that SetSeoInfoForMetadata writes.
        /// </summary>
        private void SetSeoInfo(ISeoEntity entity, List<GALREVAN.Framework.Entities.Metadata.MetaField> fields)
        {
            entity.SeoUri = fields.GetMetaFieldValue("SeoUri");
            entity.SeoTitle = fields.GetMetaFieldValue("SeoTitle");
            entity.SeoDescription = fields.GetMetaFieldValue("SeoDescription");
            entity.SeoKeywords = fields.GetMetaFieldValue("SeoKeywords");
        }
        /// <summary>
        /// Writes the same four keys that SetSeoInfo reads back.
        /// </summary>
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
            // An absent or empty stored id gives a null PageContentId; any other text goes through
            // GuidUtils.Parse.
            entity.PageContentId = string.IsNullOrEmpty(pageContentIdString) ? null : GuidUtils.Parse(pageContentIdString);
            entity.PageContentCode = fields.GetMetaFieldValue("PageContentCode");
            entity.PageContentName = fields.GetMetaFieldValue("PageContentName");
            entity.PageContentUri = fields.GetMetaFieldValue("PageContentUri");
        }
        private void SetPageContentInfoForMetadata(List<GALREVAN.Framework.Entities.Metadata.MetaField> fields, IPageContentEntity entity)
        {
            // The id is stored as text, and SetPageContentInfo parses it back, treating null or
            // empty text as no id.
            fields.SetMetaFieldValue("PageContentId", entity.PageContentId.ToString());
            fields.SetMetaFieldValue("PageContentCode", entity.PageContentCode);
            fields.SetMetaFieldValue("PageContentName", entity.PageContentName);
            fields.SetMetaFieldValue("PageContentUri", entity.PageContentUri);
        }
        /// <summary>
        /// Writes the keys that SetNewsEventInfo reads; ConvertToEntity calls this one first of the
        /// three metadata writers.
        /// </summary>
        private void SetNewsEventInfoForMetadata(List<GALREVAN.Framework.Entities.Metadata.MetaField> fields, ICategoryInfoEntity entity)
        {
            fields.SetMetaFieldValue("Title", entity.Title);
            fields.SetMetaFieldValue("DisplayName", entity.DisplayName);
            fields.SetMetaFieldValue("Detail", entity.Detail);
        }
    }
}
