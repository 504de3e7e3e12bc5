/*
 * Converts articles between ArticleBaseModel and three stored shapes (WorkContentEntity,
 * NodeFullResponseModel and NodeEntity), and from the model back to NodeEntity. A forward
 * conversion copies the top-level columns by hand and runs interface-typed helpers for image, ACL,
 * label, publish and workflow data. Only when the record has a non-empty metadata list does it
 * then parse the string key/value pairs into typed properties. Relations come from the category
 * relation repository only on request. ConvertToEntity writes the same groups into a new metadata
 * list under the same keys, so each reader and its ...ForMetadata writer must agree on key names
 * and string formats.
 */
using Newtonsoft.Json;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.Entities.Metadata.Extensions;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.NewsMng.Db;
using GALREVAN.NewsMng.Business.Models;
using GALREVAN.NewsMng.Business.Models.ArticleObjectRelations;
using ArticleObjectRelationQueryModel = GALREVAN.NewsMng.Business.Models.ArticleObjectRelations.ArticleObjectRelationQueryModel;
using GALREVAN.NewsMng.Entities;
using GALREVAN.Portal.Common;
using GALREVAN.Portal.Common.Enums.Articles;
using GALREVAN.ProjectManagement.Entities.Enums;
using GALREVAN.WidgetMng.Entities;

namespace GALREVAN.NewsMng.Business
{
    public class ArticleModelFactory : IArticleModelFactory
    {
        /// <summary>
        /// Used only when a caller passes getRelations as true. The WorkContentEntity overload and
        /// both page overloads never call it.
        /// </summary>
        private readonly IArticleCategoryRelationRepository _articleCategoryRepository;

        public ArticleModelFactory(IArticleCategoryRelationRepository articleCategoryRepository)
        {
            _articleCategoryRepository = articleCategoryRepository;
        }
        /// <summary>
        /// Maps a work-content record, and a null input yields null rather than throwing. Relations
        /// are never loaded on this path, so ObjectRelations is left unset.
        /// </summary>
        public async Task<ArticleBaseModel> ConvertToModel(WorkContentEntity workContent)
        {
            if (workContent == null)
                return null;

            var res = new ArticleBaseModel()
            {
                ApplicationId = workContent.ApplicationId,
                Id = workContent.Id,
                SeoUri = workContent.Code,
                Title = workContent.Name,
                Type = workContent.Type,
                Lead = workContent.Description,
                ArticleContent = workContent.Content,
                StatusObj = workContent.StatusObj,
                MainCategoryId = workContent.ParentId,
                MetadataContentObj = workContent.MetadataContentObj,
                Order = workContent.SortOrder,
                CompletePath = workContent.CompletePath,
                CompleteName = workContent.CompleteName,
                IsDeleted = workContent.IsDeleted,
                CreatedByUserId = workContent.CreatedByUserId,
                CreatedOnDate = workContent.CreatedOnDate,
                LastModifiedByUserId = workContent.LastModifiedByUserId,
                LastModifiedOnDate = workContent.LastModifiedOnDate
            };
            // These helpers take interface types, so SetImageUrl, SetAclObj, SetLabelsObjs and
            // SetWorkflowInfo serve both directions. Here the stored record is the source; in
            // ConvertToEntity the article is the source and the new node is the target.
            SetImageUrl(res, workContent);
            SetAclObj(res, workContent);
            SetLabelsObjs(res, workContent);
            SetPublishInfo(res, workContent);
            SetWorkflowInfo(res, workContent);

            // The metadata readers run only when the list exists and has at least one entry.
            // Otherwise every metadata-backed property keeps its default, and ContentTypeObj is
            // not set to ArticleContentType.Null as SetArticleContentTypeInfo would set it.
            // SetArticleInfo also overwrites Lead from the "Lead" key, so with metadata present
            // the Description copied above is replaced by whatever that key yields.
            if (workContent.MetadataObj != null && workContent.MetadataObj.Any())
            {
                SetArticleInfo(res, workContent.MetadataObj);
                SetSourceInfo(res, workContent.MetadataObj);
                SetSeoInfo(res, workContent.MetadataObj);
                SetSocialInfo(res, workContent.MetadataObj);
                SetArticleContentTypeInfo(res, workContent.MetadataObj);
                SetVisitAnalysisInfo(res, workContent.MetadataObj);
                SetArticleInfoAnalysis(res, workContent.MetadataObj);
                SetArticleExtraInfo(res, workContent.MetadataObj);
                SetPageContentInfo(res, workContent.MetadataObj);
            }

            await Task.Delay(0);
            return res;
        }

        /// <summary>
        /// Same mapping as the work-content overload, plus RelatedRoleCode. When getRelations is
        /// true it makes one repository call, GetByArticleAsync keyed by application id and article
        /// id, and maps the returned relation entities to ArticleObjectRelation.
        /// </summary>
        public async Task<ArticleBaseModel> ConvertToModel(NodeFullResponseModel node, bool getRelations)
        {
            if (node == null)
                return null;

            var res = new ArticleBaseModel()
            {
                ApplicationId = node.ApplicationId,
                Id = node.Id,
                SeoUri = node.Code,
                Title = node.Name,
                Type = node.Type,
                Lead = node.Description,
                ArticleContent = node.Content,
                StatusObj = node.StatusObj,
                MainCategoryId = node.ParentId,
                MetadataContentObj = node.MetadataContentObj,
                Order = node.SortOrder,
                CompletePath = node.CompletePath,
                CompleteName = node.CompleteName,
                IsDeleted = node.IsDeleted,
                CreatedByUserId = node.CreatedByUserId,
                CreatedOnDate = node.CreatedOnDate,
                LastModifiedByUserId = node.LastModifiedByUserId,
                LastModifiedOnDate = node.LastModifiedOnDate,
                RelatedRoleCode = node.RelatedRoleCode
            };
            SetImageUrl(res, node);
            SetAclObj(res, node);
            SetLabelsObjs(res, node);
            SetPublishInfo(res, node);
            SetWorkflowInfo(res, node);

            if (node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetArticleInfo(res, node.MetadataObj);
                SetSourceInfo(res, node.MetadataObj);
                SetSeoInfo(res, node.MetadataObj);
                SetSocialInfo(res, node.MetadataObj);
                SetArticleContentTypeInfo(res, node.MetadataObj);
                SetVisitAnalysisInfo(res, node.MetadataObj);
                SetArticleInfoAnalysis(res, node.MetadataObj);
                SetArticleExtraInfo(res, node.MetadataObj);
                SetPageContentInfo(res, node.MetadataObj);
            }

            if (getRelations)
            {
                var relations = await _articleCategoryRepository.GetByArticleAsync(node.ApplicationId, node.Id);
                res.ObjectRelations = AutoMapperUtils.AutoMap<ArticleCategoryRelationEntity, GALREVAN.Portal.Common.ArticleObjectRelation>(relations.ToList());
            }

            return res;
        }
        
        /// <summary>
        /// Converts sequentially, awaiting each item before starting the next, so output order
        /// matches input order. A null item produces a null entry in the result rather than being
        /// skipped, and a null sequence throws when foreach enumerates it.
        /// </summary>
        public async Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<WorkContentEntity> workContents)
        {
            var res = new List<ArticleBaseModel>();
            foreach(var workContent in workContents)
                res.Add(await ConvertToModel(workContent));
            return res;
        }

        /// <summary>
        /// Same sequential pattern. With getRelations true it makes one repository round trip per
        /// node, so a list of 50 nodes costs 50 relation queries.
        /// </summary>
        public async Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<NodeFullResponseModel> nodes, bool getRelations)
        {
            var res = new List<ArticleBaseModel>();
            foreach (var node in nodes)
                res.Add(await ConvertToModel(node, getRelations));
            return res;
        }
        /// <summary>
        /// This NodeEntity variant also copies IsSearchable, which the other two sources do not.
        /// Relations are fetched with ListAllAsync and a query whose ArticleIds holds only this
        /// article's id, instead of GetByArticleAsync as in the NodeFullResponseModel overload.
        /// </summary>
        public async Task<ArticleBaseModel> ConvertToModel(NodeEntity node, bool getRelations)
        {
            if (node == null)
                return null;

            var res = new ArticleBaseModel()
            {
                ApplicationId = node.ApplicationId,
                Id = node.Id,
                Type = node.Type,
                SeoUri = node.Code,
                Title = node.Name,
                Lead = node.Description,
                ArticleContent = node.Content,
                StatusObj = node.StatusObj,
                MainCategoryId = node.ParentId,
                MetadataContentObj = node.MetadataContentObj,
                Order = node.SortOrder,
                CompletePath = node.CompletePath,
                CompleteName = node.CompleteName,
                IsDeleted = node.IsDeleted,
                IsSearchable = node.IsSearchable,
                CreatedByUserId = node.CreatedByUserId,
                CreatedOnDate = node.CreatedOnDate,
                LastModifiedByUserId = node.LastModifiedByUserId,
                LastModifiedOnDate = node.LastModifiedOnDate
            };
            SetImageUrl(res, node);
            SetAclObj(res, node);
            SetLabelsObjs(res, node);
            SetPublishInfo(res, node);
            SetWorkflowInfo(res, node);

            if (node.MetadataObj != null && node.MetadataObj.Any())
            {
                SetArticleInfo(res, node.MetadataObj);
                SetSourceInfo(res, node.MetadataObj);
                SetSeoInfo(res, node.MetadataObj);
                SetSocialInfo(res, node.MetadataObj);
                SetArticleContentTypeInfo(res, node.MetadataObj);
                SetVisitAnalysisInfo(res, node.MetadataObj);
                SetArticleInfoAnalysis(res, node.MetadataObj);
                SetArticleExtraInfo(res, node.MetadataObj);
                SetPageContentInfo(res, node.MetadataObj);
            }

            if (getRelations)
            {
                // res.ApplicationId and res.Id already equal node.ApplicationId and node.Id, since
                // the initializer above copied them.
                var relations = await _articleCategoryRepository.ListAllAsync(res.ApplicationId, new ArticleObjectRelationQueryModel()
                {
                    ArticleIds = new[] { res.Id }
                });
                res.ObjectRelations = AutoMapperUtils.AutoMap<ArticleCategoryRelationEntity, GALREVAN.Portal.Common.ArticleObjectRelation>(relations.ToList());
            }

            await Task.Delay(0);
            return res;
        }

        /// <summary>
        /// Hands each node to the single-node converter through SelectAsync and forwards
        /// getRelations unchanged.
        /// </summary>
        public async Task<IEnumerable<ArticleBaseModel>> ConvertToModel(IEnumerable<NodeEntity> nodes, bool getRelations) => await nodes.SelectAsync(x => ConvertToModel(x, getRelations));
        /// <summary>
        /// Builds a page with the same TotalRecords, CurrentPage and PageSize as the source and
        /// converts only its Content. Relations are never loaded for paged results, so a page of 20
        /// items makes no repository calls.
        /// </summary>
        public async Task<Pagination<ArticleBaseModel>> ConvertToModel(Pagination<NodeEntity> nodePage)
        {
            var res = new Pagination<ArticleBaseModel>(nodePage.TotalRecords, nodePage.CurrentPage, nodePage.PageSize);
            var articles = await nodePage.Content.SelectAsync(x => ConvertToModel(x, false));

            res.Content = articles.ToList();
            return res;
        }
        /// <summary>
        /// Mirrors the NodeEntity page overload for NodeFullResponseModel pages, again with
        /// getRelations fixed to false.
        /// </summary>
        public async Task<Pagination<ArticleBaseModel>> ConvertToModel(Pagination<NodeFullResponseModel> nodePage)
        {
            var res = new Pagination<ArticleBaseModel>(nodePage.TotalRecords, nodePage.CurrentPage, nodePage.PageSize);
            var articles = await nodePage.Content.SelectAsync(x => ConvertToModel(x, false));

            res.Content = articles.ToList();
            return res;
        }

        /// <summary>
        /// Builds a NodeEntity for saving, and a null article yields null. MetadataObj starts as a
        /// new empty list and is filled only by the ...ForMetadata helpers below, so it never
        /// starts from any existing metadata. MetadataContentObj falls back to an empty list when
        /// the article has none, and a null Order becomes 0 through GetValueOrDefault.
        /// </summary>
        public async Task<NodeEntity> ConvertToEntity<T>(T article)
            where T : ArticleBaseModel
        {
            if (article == null)
                return null;

            var node = new NodeEntity()
            {
                Id = article.Id,
                Code = article.SeoUri,
                Name = article.Title,
                Type = article.Type,
                ApplicationId = article.ApplicationId,
                Description = article.Lead,
                Content = article.ArticleContent,
                StatusObj = article.StatusObj,
                ParentId = article.MainCategoryId,
                MetadataObj = new List<MetaField>(),
                MetadataContentObj = article.MetadataContentObj ?? new List<MetaField>(),
                SortOrder = article.Order.GetValueOrDefault(),
                IsDeleted = article.IsDeleted,
                IsSearchable = article.IsSearchable,
                OwnerId = article.CreatedByUserId,   //  <== NodeFileMng OwnerIds=> CreatedByUserid
                WorkflowState = article.WorkflowState
            };
            // SetNodePublishInfo is the model-to-node counterpart of SetPublishInfo. Its parameter
            // order (NodeBase target, IPublishEntity source) is the reverse of the forward
            // helpers.
            SetImageUrl(node, article);
            SetLabelsObjs(node, article);
            SetAclObj(node, article);
            SetNodePublishInfo(node, article);
            SetWorkflowInfo(node, article);
            // Every helper below writes into the same node.MetadataObj list, and the matching
            // forward helper reads each key back. For example, "SeoTitle" written by
            // SetSeoInfoForMetadata is read by SetSeoInfo. If a key is renamed on one side only,
            // that value stops round-tripping with no error.
            SetArticleInfoForMetadata(node.MetadataObj, article);
            SetSeoInfoForMetadata(node.MetadataObj, article);
            SetSourceInfoForMetadata(node.MetadataObj, article);
            SetArticleContentInfoForMetadata(node.MetadataObj, article);
            SetSocialInfoForMetadata(node.MetadataObj, article);
            SetVisitAnalysisInfoForMetadata(node.MetadataObj, article);
            SetArticleInfoAnalysisForMetadata(node.MetadataObj, article);
            SetArticleExtraInfoForMetadata(node.MetadataObj, article);
            SetPageContentInfoForMetadata(node.MetadataObj, article);

            await Task.Delay(0);
            return node;
        }
        

        /// <summary>
        /// Passes ConvertToEntity&lt;T&gt; as a method group to SelectAsync. T keeps the caller's
        /// concrete article type, such as a subclass of ArticleBaseModel.
        /// </summary>
        public async Task<IEnumerable<NodeEntity>> ConvertToEntity<T>(IEnumerable<T> articles)
            where T : ArticleBaseModel => await articles.SelectAsync(ConvertToEntity<T>);

        #region Private Methods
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
        private void SetNodePublishInfo(NodeBase entityDes, IPublishEntity entitySrc)
        {
            entityDes.IsPublish = entitySrc.IsPublish;
            entityDes.PublishOnDate = entitySrc.PublishOnDate;
            entityDes.PublishStartDate = entitySrc.PublishStartDate;
            entityDes.PublishEndDate = entitySrc.PublishEndDate;
        }
        /// <summary>
        /// Overload for NodeBase sources. The next overload copies the same four publish fields
        /// from a NodeFullResponseModel.
        /// </summary>
        private void SetPublishInfo(IPublishEntity entityDes, NodeBase entitySrc)
        {
            entityDes.IsPublish = entitySrc.IsPublish;
            entityDes.PublishOnDate = entitySrc.PublishOnDate;
            entityDes.PublishStartDate = entitySrc.PublishStartDate;
            entityDes.PublishEndDate = entitySrc.PublishEndDate;
        }
        private void SetPublishInfo(IPublishEntity entityDes, NodeFullResponseModel entitySrc)
        {
            entityDes.IsPublish = entitySrc.IsPublish;
            entityDes.PublishOnDate = entitySrc.PublishOnDate;
            entityDes.PublishStartDate = entitySrc.PublishStartDate;
            entityDes.PublishEndDate = entitySrc.PublishEndDate;
        }
        /// <summary>
        /// Copies both WorkflowState and WorkflowStatus. In ConvertToEntity, WorkflowState is also
        /// set in the initializer, and this call then writes the same value again.
        /// </summary>
        private void SetWorkflowInfo(IWorkflow entityDes, IWorkflow entitySrc)
        {
            entityDes.WorkflowState = entitySrc.WorkflowState;
            entityDes.WorkflowStatus = entitySrc.WorkflowStatus;
        }
        /// <summary>
        /// Text values are copied as returned. Typed values are parsed only after a null-or-empty
        /// check, so an empty value gives the default while a malformed one throws. For example,
        /// "abc" for IsLiveShow raises FormatException from short.Parse, and "70000" raises
        /// OverflowException.
        /// </summary>
        private void SetArticleInfo(ArticleBaseModel articleModel, List<MetaField> fields)
        {
            var storylineType = fields.GetMetaFieldValue("StorylineType");
            var isLiveShow = fields.GetMetaFieldValue("IsLiveShow");
            var lockStatus = fields.GetMetaFieldValue("LockStatus");
            var layoutRenderType = fields.GetMetaFieldValue("LayoutRenderType");
            var priorityObj = fields.GetMetaFieldValue("PriorityObj");
            var isShowImageTopInPortalView = fields.GetMetaFieldValue("IsShowImageTopInPortalView");
            var isLocking = fields.GetMetaFieldValue("IsLocking");
            var lastLockedByUserId = fields.GetMetaFieldValue("LastLockedByUserID");
            var lastLockedOnDate = fields.GetMetaFieldValue("LastLockedOnDate");

            // StorylineType is passed to GuidUtils.Parse only when the string is non-empty; a null
            // or empty string maps straight to null. LastLockedByUserID below follows the same
            // rule.
            articleModel.StorylineType = string.IsNullOrEmpty(storylineType) ? null : GuidUtils.Parse(storylineType);
            articleModel.StorylineTypeName = fields.GetMetaFieldValue("StorylineTypeName");
            articleModel.TitleWithoutVietnameseCharacter = fields.GetMetaFieldValue("TitleWithoutVietnameseCharacter");
            articleModel.MainCategoryAlias = fields.GetMetaFieldValue("MainCategoryAlias");
            articleModel.MainCategoryName = fields.GetMetaFieldValue("MainCategoryName");
            articleModel.SubTitle = fields.GetMetaFieldValue("SubTitle");
            // This replaces the Lead that ConvertToModel copied from Description.
            articleModel.Lead = fields.GetMetaFieldValue("Lead");
            articleModel.Ref = fields.GetMetaFieldValue("Ref");
            articleModel.ImageTitle = fields.GetMetaFieldValue("ImageTitle");
            articleModel.ImageTitleWithoutVietnameseCharacter = fields.GetMetaFieldValue("ImageTitleWithoutVietnameseCharacter");
            articleModel.WorkflowCode = fields.GetMetaFieldValue("WorkflowCode");
            articleModel.WorkflowStateCode = fields.GetMetaFieldValue("WorkflowStateCode");
            articleModel.WorkflowStateColor = fields.GetMetaFieldValue("WorkflowStateColor");
            articleModel.ImageTitleDescription = fields.GetMetaFieldValue("ImageTitleDescription");
            // IsLiveShow defaults to 0 when empty, whereas LockStatus and LayoutRenderType default
            // to null.
            articleModel.IsLiveShow = string.IsNullOrEmpty(isLiveShow) ? 0 : short.Parse(isLiveShow);
            articleModel.LockStatus = string.IsNullOrEmpty(lockStatus) ? null : short.Parse(lockStatus);
            articleModel.LayoutRenderType = string.IsNullOrEmpty(layoutRenderType) ? null : short.Parse(layoutRenderType);
            articleModel.Audio = fields.GetMetaFieldValue("Audio");
            // bool.Parse accepts "True" or "false" in any letter case, which matches what ToString
            // writes in SetArticleInfoForMetadata. It throws on "1" or "yes", and an empty value
            // gives false rather than null.
            articleModel.IsShowImageTopInPortalView = !string.IsNullOrEmpty(isShowImageTopInPortalView) ? bool.Parse(isShowImageTopInPortalView) : false;
            articleModel.IsLocking = !string.IsNullOrEmpty(isLocking) ? bool.Parse(isLocking) : false;
            articleModel.LastLockedByUserID = string.IsNullOrEmpty(lastLockedByUserId) ? null : GuidUtils.Parse(lastLockedByUserId);
            // DateTime.Parse uses the current culture, and the save side writes LastLockedOnDate
            // with ToString, which is also culture-dependent. The value therefore round-trips only
            // when both sides run under compatible cultures.
            articleModel.LastLockedOnDate = string.IsNullOrEmpty(lastLockedOnDate) ? null : DateTime.Parse(lastLockedOnDate);
            articleModel.LastModifiedName = fields.GetMetaFieldValue("LastModifiedName");
            articleModel.PublisherId = fields.GetMetaFieldValue("PublisherId");
            articleModel.PublisherName = fields.GetMetaFieldValue("PublisherName");
            articleModel.CreatedByUserName = fields.GetMetaFieldValue("CreatedByUserName");
            // Enum.TryParse ignores case here and falls back to null on failure. It also accepts
            // numeric strings, so "3" parses to the value 3 even if no member has it. On save,
            // PriorityObj is written with the enum's ToString.
            if ((priorityObj != null) && Enum.TryParse(priorityObj, true, out PriorityEnums priorityEnum))
                articleModel.PriorityObj = priorityEnum;
            else
                articleModel.PriorityObj = null;
        }

        //  for saving database - convenient way for changing database 
        private void SetArticleInfoForMetadata(List<MetaField> fields, ArticleBaseModel article)
        {
            // Writes the general article keys that SetArticleInfo reads. Nullable numbers, bools,
            // Guids and dates go through ?.ToString(), so an unset value reaches SetMetaFieldValue
            // as null.
            fields.SetMetaFieldValue("MainCategoryAlias", article.MainCategoryAlias);
            fields.SetMetaFieldValue("MainCategoryName", article.MainCategoryName);
            fields.SetMetaFieldValue("WorkflowCode", article.WorkflowCode);
            fields.SetMetaFieldValue("WorkflowStateCode", article.WorkflowStateCode);
            fields.SetMetaFieldValue("WorkflowStateColor", article.WorkflowStateColor);
            fields.SetMetaFieldValue("StorylineType", article.StorylineType?.ToString());
            fields.SetMetaFieldValue("StorylineTypeName", article.StorylineTypeName);
            fields.SetMetaFieldValue("TitleWithoutVietnameseCharacter", article.TitleWithoutVietnameseCharacter);
            fields.SetMetaFieldValue("SubTitle", article.SubTitle);
            fields.SetMetaFieldValue("Lead", article.Lead);
            fields.SetMetaFieldValue("ImageTitle", article.ImageTitle);
            fields.SetMetaFieldValue("ImageTitleWithoutVietnameseCharacter", article.ImageTitleWithoutVietnameseCharacter);
            fields.SetMetaFieldValue("ImageTitleDescription", article.ImageTitleDescription);
            fields.SetMetaFieldValue("IsLiveShow", article.IsLiveShow.ToString());
            fields.SetMetaFieldValue("LockStatus", article.LockStatus?.ToString());
            fields.SetMetaFieldValue("LayoutRenderType", article.LayoutRenderType?.ToString());
            fields.SetMetaFieldValue("Audio", article.Audio);
            fields.SetMetaFieldValue("PriorityObj", article.PriorityObj?.ToString());
            fields.SetMetaFieldValue("IsShowImageTopInPortalView", article.IsShowImageTopInPortalView?.ToString());
            fields.SetMetaFieldValue("IsLocking", article.IsLocking?.ToString());
            fields.SetMetaFieldValue("LastLockedByUserID", article.LastLockedByUserID?.ToString());
            fields.SetMetaFieldValue("LastLockedOnDate", article.LastLockedOnDate?.ToString());
            // ObjectRelations is stored as JSON, and a null list is serialised as the text "null".
            // SetArticleInfo does not read this key, so on the model side relations come only from
            // the repository when getRelations is true.
            fields.SetMetaFieldValue("ObjectRelations", JsonConvert.SerializeObject(article.ObjectRelations));
            fields.SetMetaFieldValue("Ref", article.Ref);
            // Unlike the other keys, these four fall back to an empty string instead of null.
            fields.SetMetaFieldValue("LastModifiedName", article?.LastModifiedName ?? string.Empty);
            fields.SetMetaFieldValue("PublisherId", article?.PublisherId ?? string.Empty);
            fields.SetMetaFieldValue("PublisherName", article?.PublisherName ?? string.Empty);
            fields.SetMetaFieldValue("CreatedByUserName", article?.CreatedByUserName ?? string.Empty);
        }
        /// <summary>
        /// SEO keys are copied as plain strings, with no parsing in either direction.
        /// </summary>
        private void SetSeoInfo(ISeoEntity entity, List<MetaField> fields)
        {
            entity.SeoTitle = fields.GetMetaFieldValue("SeoTitle");
            entity.SeoDescription = fields.GetMetaFieldValue("SeoDescription");
            entity.SeoKeywords = fields.GetMetaFieldValue("SeoKeywords");
        }
        private void SetSeoInfoForMetadata(List<MetaField> fields, ISeoEntity entity)
        {
            fields.SetMetaFieldValue("SeoTitle", entity.SeoTitle);
            fields.SetMetaFieldValue("SeoDescription", entity.SeoDescription);
            fields.SetMetaFieldValue("SeoKeywords", entity.SeoKeywords);
        }
        /// <summary>
        /// Authors is stored as JSON and deserialised whenever the value is not null. The text
        /// "null" that SerializeObject writes for a null list reads back as null, while malformed
        /// JSON throws from JsonConvert.
        /// </summary>
        private void SetSourceInfo(ISourceEntity entity, List<MetaField> fields)
        {
            var authors = fields.GetMetaFieldValue("Authors");
            entity.Authors = authors != null ? JsonConvert.DeserializeObject<IEnumerable<Author>>(authors) : null;
            entity.Source = fields.GetMetaFieldValue("Source");
            entity.SourceUrl = fields.GetMetaFieldValue("SourceUrl");
        }
        private void SetSourceInfoForMetadata(List<MetaField> fields, ISourceEntity entity)
        {
            fields.SetMetaFieldValue("Authors", JsonConvert.SerializeObject(entity.Authors));
            fields.SetMetaFieldValue("Source", entity.Source);
            fields.SetMetaFieldValue("SourceUrl", entity.SourceUrl);
        }
        /// <summary>
        /// Parses ContentTypeObj ignoring case, and a null or unrecognised name falls back to
        /// ArticleContentType.Null rather than throwing. The save side writes the enum's ToString,
        /// so Null is stored as "Null" and reads back as the same member.
        /// </summary>
        private void SetArticleContentTypeInfo(IArticleContentEntity entity, List<MetaField> fields)
        {
            var contentTypeObj = fields.GetMetaFieldValue("ContentTypeObj");

            if ((contentTypeObj != null) && Enum.TryParse(contentTypeObj, true, out ArticleContentType articleContentType))
            {
                entity.ContentTypeObj = articleContentType;
            }
            else
            {
                entity.ContentTypeObj = ArticleContentType.Null;
            }
        }
        private void SetArticleContentInfoForMetadata(List<MetaField> fields, IArticleContentEntity entity)
        {
            fields.SetMetaFieldValue("ContentTypeObj", entity.ContentTypeObj.ToString());
        }
        /// <summary>
        /// All four social values are parsed as short and default to 0 when empty. A like count
        /// above 32767 stored under "NumberOfLike" therefore throws OverflowException on read.
        /// </summary>
        private void SetSocialInfo(ISocialEntity entity, List<MetaField> fields)
        {
            var numberOfLike = fields.GetMetaFieldValue("NumberOfLike");
            var numberOfComment = fields.GetMetaFieldValue("NumberOfComment");
            var commentAllowed = fields.GetMetaFieldValue("CommentAllowed");
            var reviewAllowed = fields.GetMetaFieldValue("ReviewAllowed");

            entity.NumberOfLike = string.IsNullOrEmpty(numberOfLike) ? 0 : short.Parse(numberOfLike);
            entity.NumberOfComment = string.IsNullOrEmpty(numberOfComment) ? 0 : short.Parse(numberOfComment);
            entity.CommentAllowed = string.IsNullOrEmpty(commentAllowed) ? 0 : short.Parse(commentAllowed);
            entity.ReviewAllowed = string.IsNullOrEmpty(reviewAllowed) ? 0 : short.Parse(reviewAllowed);
        }
        private void SetSocialInfoForMetadata(List<MetaField> fields, ISocialEntity entity)
        {
            fields.SetMetaFieldValue("NumberOfLike", entity.NumberOfLike.ToString());
            fields.SetMetaFieldValue("NumberOfComment", entity.NumberOfComment.ToString());
            fields.SetMetaFieldValue("CommentAllowed", entity.CommentAllowed.ToString());
            fields.SetMetaFieldValue("ReviewAllowed", entity.ReviewAllowed.ToString());
        }
        /// <summary>
        /// Visit counters are int and stay null when empty. The save side passes an unset counter
        /// to SetMetaFieldValue as null, while a value such as 1200 is written as "1200" and parses
        /// back to 1200.
        /// </summary>
        private void SetVisitAnalysisInfo(IVisitAnalysisEntity entity, List<MetaField> fields)
        {
            var numberOfVisited = fields.GetMetaFieldValue("NumberOfVisited");
            var numberOfMobileVisited = fields.GetMetaFieldValue("NumberOfMobileVisited");
            var numberOfDownload = fields.GetMetaFieldValue("NumberOfDownload");

            entity.NumberOfVisited = string.IsNullOrEmpty(numberOfVisited) ? null : int.Parse(numberOfVisited);
            entity.NumberOfMobileVisited = string.IsNullOrEmpty(numberOfMobileVisited) ? null : int.Parse(numberOfMobileVisited);
            entity.NumberOfDownload = string.IsNullOrEmpty(numberOfDownload) ? null : int.Parse(numberOfDownload);
        }
        private void SetVisitAnalysisInfoForMetadata(List<MetaField> fields, IVisitAnalysisEntity entity)
        {
            fields.SetMetaFieldValue("NumberOfVisited", entity.NumberOfVisited?.ToString());
            fields.SetMetaFieldValue("NumberOfMobileVisited", entity.NumberOfMobileVisited?.ToString());
            fields.SetMetaFieldValue("NumberOfDownload", entity.NumberOfDownload?.ToString());
        }
        /// <summary>
        /// Defaults differ: PageViews and ConstraintCount become 0 when empty, the other counts
        /// become null. An empty PageViews therefore reads back as 0, not null. The image, video,
        /// album and playlist counts are short and throw above 32767.
        /// </summary>
        private void SetArticleInfoAnalysis(IArticleInfoAnalysisEntity entity, List<MetaField> fields)
        {
            var pageViews = fields.GetMetaFieldValue("PageViews");
            var wordCount = fields.GetMetaFieldValue("WordCount");
            var imageCount = fields.GetMetaFieldValue("ImageCount");
            var videoCount = fields.GetMetaFieldValue("VideoCount");
            var albumCount = fields.GetMetaFieldValue("AlbumCount");
            var playlistCount = fields.GetMetaFieldValue("PlaylistCount");
            var constraintCount = fields.GetMetaFieldValue("ConstraintCount");

            entity.PageViews = !string.IsNullOrEmpty(pageViews) ? int.Parse(pageViews) : 0;
            entity.WordCount = string.IsNullOrEmpty(wordCount) ? null : int.Parse(wordCount);
            entity.ImageCount = string.IsNullOrEmpty(imageCount) ? null : short.Parse(imageCount);
            entity.VideoCount = string.IsNullOrEmpty(videoCount) ? null : short.Parse(videoCount);
            entity.AlbumCount = string.IsNullOrEmpty(albumCount) ? null : short.Parse(albumCount);
            entity.PlaylistCount = string.IsNullOrEmpty(playlistCount) ? null : short.Parse(playlistCount);
            entity.ConstraintCount = string.IsNullOrEmpty(constraintCount) ? 0 : short.Parse(constraintCount);
        }
        private void SetArticleInfoAnalysisForMetadata(List<MetaField> fields, IArticleInfoAnalysisEntity entity)
        {
            fields.SetMetaFieldValue("PageViews", entity.PageViews?.ToString());
            fields.SetMetaFieldValue("WordCount", entity.WordCount?.ToString());
            fields.SetMetaFieldValue("ImageCount", entity.ImageCount?.ToString());
            fields.SetMetaFieldValue("VideoCount", entity.VideoCount?.ToString());
            fields.SetMetaFieldValue("AlbumCount", entity.AlbumCount?.ToString());
            fields.SetMetaFieldValue("PlaylistCount", entity.PlaylistCount?.ToString());
            fields.SetMetaFieldValue("ConstraintCount", entity.ConstraintCount.ToString());
        }
        /// <summary>
        /// Flags are parsed as short, with 0 as the empty default, except HasAttachment, which
        /// stays null. The save side mirrors this by writing HasAttachment with ?.ToString() and
        /// the other flags with plain ToString.
        /// </summary>
        private void SetArticleExtraInfo(IArticleExtraInfoEntity entity, List<MetaField> fields)
        {
            var hasImage = fields.GetMetaFieldValue("HasImage");
            var hasVideo = fields.GetMetaFieldValue("HasVideo");
            var hasTimer = fields.GetMetaFieldValue("HasTimer");
            var hasAttachment = fields.GetMetaFieldValue("HasAttachment");
            var hasAudio = fields.GetMetaFieldValue("HasAudio");

            entity.HasImage = string.IsNullOrEmpty(hasImage) ? 0 : short.Parse(hasImage);
            entity.HasVideo = string.IsNullOrEmpty(hasVideo) ? 0 : short.Parse(hasVideo);
            entity.HasTimer = string.IsNullOrEmpty(hasTimer) ? 0 : short.Parse(hasTimer);
            entity.HasAttachment = string.IsNullOrEmpty(hasAttachment) ? null : short.Parse(hasAttachment);
            entity.HasAudio = string.IsNullOrEmpty(hasAudio) ? 0 : short.Parse(hasAudio);
        }
        private void SetArticleExtraInfoForMetadata(List<MetaField> fields, IArticleExtraInfoEntity entity)
        {
            fields.SetMetaFieldValue("HasImage", entity.HasImage.ToString());
            fields.SetMetaFieldValue("HasVideo", entity.HasVideo.ToString());
            fields.SetMetaFieldValue("HasTimer", entity.HasTimer.ToString());
            fields.SetMetaFieldValue("HasAttachment", entity.HasAttachment?.ToString());
            fields.SetMetaFieldValue("HasAudio", entity.HasAudio.ToString());
        }
        /// <summary>
        /// PageContentId is passed to GuidUtils.Parse only when non-empty, and the other
        /// page-content keys are plain strings.
        /// </summary>
        private void SetPageContentInfo(IPageContentEntity entity, List<MetaField> fields)
        {
            var pageContentId = fields.GetMetaFieldValue("PageContentId");
            entity.PageContentId = string.IsNullOrEmpty(pageContentId) ? null : GuidUtils.Parse(pageContentId);
            entity.PageContentCode = fields.GetMetaFieldValue("PageContentCode");
            entity.PageContentName = fields.GetMetaFieldValue("PageContentName");
            entity.PageContentUri = fields.GetMetaFieldValue("PageContentUri");
        }
        private void SetPageContentInfoForMetadata(List<MetaField> fields, IPageContentEntity entity)
        {
            // PageContentId is written with plain ToString, so a null Guid? becomes an empty
            // string, which SetPageContentInfo maps back to null.
            fields.SetMetaFieldValue("PageContentId", entity.PageContentId.ToString());
            fields.SetMetaFieldValue("PageContentCode", entity.PageContentCode);
            fields.SetMetaFieldValue("PageContentName", entity.PageContentName);
            fields.SetMetaFieldValue("PageContentUri", entity.PageContentUri);
        }
        #endregion
    }
}
