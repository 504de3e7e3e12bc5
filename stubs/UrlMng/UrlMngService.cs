// Stand-in for the URL module (GALREVAN.UrlMng.Business): an address resolves to the node whose
// code is its path, without leading "/" and query string.
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Entities;

namespace GALREVAN.UrlMng.Business
{
    public class UrlResponseModel
    {
        public string ResponseType { get; set; }
        public RelatedObj RelatedObj { get; set; }
    }

    public interface IUrlMngService
    {
        /// <summary>Null when no node has that code.</summary>
        Task<UrlResponseModel> FindByUriAsync(Guid applicationId, string uri);
    }

    public class UrlMngService : IUrlMngService
    {
        private readonly INodeService _nodeService;

        public UrlMngService(INodeService nodeService)
        {
            _nodeService = nodeService;
        }

        public async Task<UrlResponseModel> FindByUriAsync(Guid applicationId, string uri)
        {
            var code = uri.Split('?')[0].TrimStart('/');
            var node = await _nodeService.FindByCodeAsync(applicationId, code);
            if (node == null)
            {
                return null;
            }

            return new UrlResponseModel
            {
                ResponseType = "OkResult",
                RelatedObj = new RelatedObj
                {
                    ObjectId = node.Id.ToString(),
                    ObjectCode = node.Code,
                    ObjectName = node.Name,
                    ObjectType = node.Type
                }
            };
        }
    }
}
