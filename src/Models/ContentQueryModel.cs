using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Metadata.Models.Query;

namespace GALREVAN.NewsMng.Business.Models
{


    /// <summary>
    /// Model Content Query API
    /// </summary>
    public class ContentQueryModel : PaginationRequest, IIsPublishEntity, IListMetadataFilterQuery
    {
        /// <summary>
        /// Object Id
        /// </summary>
        public virtual Guid? ParentId { get; set; }

        /// <summary>
        /// Strict Content type
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// strict Content type list
        /// </summary>
        public virtual List<string> Types { get; set; }

        /// <summary>
        /// Gets or sets the title - hint search filter.
        /// </summary>
        /// <value>The title.</value>
        public virtual string Title { get; set; }

        /// <summary>
        /// Lọc theo chuyên mục
        /// </summary>
        public virtual IEnumerable<string> CategoryCodes { get; set; }


        /// <summary>
        /// Nhãn sự kiện -> Các nhãn nổi bật trên FE
        /// Để filter dạng IN (VALUE1, VALUE2)
        /// </summary>
        public virtual List<string> Labels { get; set; }

        /// <summary>
        /// Filter-search the content published
        /// </summary>
        /// <value>
        /// <c>true</c> if [get published]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool? IsPublish { get; set; }

        /// <summary>
        /// Ngày xuất bản được lọc
        /// Chọn khoảng xuất bản được lọc từ ngày đến ngày
        /// </summary>
        public virtual DateTime? PublishDateFrom { get; set; }

        /// <summary>
        /// Ngày đến ngày lọc ngày xuất bản
        /// Nếu bằng null thì sẽ lọc tất cả đến hiện tại
        /// </summary>
        public virtual DateTime? PublishDateTo { get; set; }

        /// <summary>
        /// Lay danh sách theo du lieu cap con
        /// </summary>
        public virtual bool? GetRecursive { get; set; }

        /// <summary>
        /// Người tạo
        /// </summary>
        public virtual Guid? OwnerId { get; set; }

        /// <summary>
        /// Include content with empty ACL data
        /// </summary>
        public virtual bool IncludeEmptyACL { get; set; }

        /// <inheritdoc/>
        public virtual List<MetadataFilterQuery> MetaDataQueries { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày tạo từ
        /// </summary>
        public virtual DateTime? CreateDateFrom { get; set; }

        /// <summary>
        /// Lọc danh sách bài viết theo ngày tạo tới
        /// </summary>
        public virtual DateTime? CreateDateTo { get; set; }
    }
}
