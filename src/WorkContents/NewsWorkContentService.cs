using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NewsMng.Business.WorkContents
{
    public class NewsWorkContentService : WorkContentService, IWorkContentService
    {
        public NewsWorkContentService(IWorkContentRepository workContentRepository) : base(workContentRepository)
        { }

        /// <summary>
        /// Gives each work content the next sort order for its node before the base save runs.
        /// </summary>
        public async override Task<IEnumerable<WorkContentEntity>> SaveAsync(Guid applicationId, IEnumerable<WorkContentEntity> workContents, Guid? actorId)
        {
            // cùng một ngày, nhiều tin tức sẽ được tạo bởi cùng một action
            // vì vậy cần phải tạo chỉ số kế tiếp

            // Vấn dề đặt ra khi cần gom tất cả thành Entity WorkContent, do cần ánh xạ nhanh các sortOrder chung với nodeId
            // => vì vậy phải duyệt Entity
            var sortOrdersInCall = new Dictionary<Guid, int>();
            foreach (var workContent in workContents)
            {
                // Items are handled one by one against stored data; a new item then goes after the
                // new items of this call for the same node, which are not stored yet.
                var latestWorkContent = await FindLastestByNodeAsync(applicationId, workContent.FkNodeId);
                if (latestWorkContent == null)
                {
                    // The first item for a node starts at 0.
                    workContent.SortOrder = 0;
                }
                else
                {
                    var extWorkContent = await FindAsync(applicationId, latestWorkContent.Id);

                    if (extWorkContent == null)
                    {
                        // The latest reference was found but its record could not be loaded, so 1
                        // is used.
                        workContent.SortOrder = 1;
                    }
                    else
                    {
                        if (workContent.Id == extWorkContent.Id)
                        {
                            // 1. đang update thông tin và không thay đổi ngày có hiệu lực
                            workContent.SortOrder = extWorkContent.SortOrder;
                        }
                        else
                        {
                            // Example: the latest stored item has SortOrder 4, so a new item gets
                            // 5.
                            workContent.SortOrder = extWorkContent.SortOrder + 1;
                        }
                    }
                }

                if (workContent.Id != latestWorkContent?.Id)
                {
                    if (sortOrdersInCall.TryGetValue(workContent.FkNodeId, out var lastSortOrder))
                    {
                        workContent.SortOrder = Math.Max(workContent.SortOrder, lastSortOrder + 1);
                    }
                    sortOrdersInCall[workContent.FkNodeId] = workContent.SortOrder;
                }
            }

            return await base.SaveAsync(applicationId, workContents, actorId);
        }
    }
}
