// Stand-in for the metadata module (GALREVAN.Metadata.*): the metadata filter types of the content
// query, and a metadata service that writes a field into the node's metadata.
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.Entities.Metadata.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.Metadata.Models.Query
{
    public class MetadataFilterQuery
    {
    }

    public interface IListMetadataFilterQuery
    {
        List<MetadataFilterQuery> MetaDataQueries { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IMetadataService
    {
        /// <summary>Adds the field to the object's metadata, or updates it when it is there.</summary>
        Task AddAsync(Guid applicationId, Guid objectId, MetadataEntity metadata, RequestUser actor);
    }
}

namespace GALREVAN.Metadata.BusinessSqlServer
{
    public class MetadataService : IMetadataService
    {
        private readonly INodeService _nodeService;

        public MetadataService(INodeService nodeService)
        {
            _nodeService = nodeService;
        }

        public async Task AddAsync(Guid applicationId, Guid objectId, MetadataEntity metadata, RequestUser actor)
        {
            var node = await _nodeService.FindAsync(applicationId, objectId);
            if (node == null)
            {
                return;
            }

            node.MetadataObj ??= new List<MetaField>();
            node.MetadataObj.SetMetaFieldValue(metadata.MetaFieldName, metadata.FieldValueTexts ?? metadata.DoubleValue?.ToString());
            await _nodeService.SaveAsync(applicationId, new[] { node }, false, actor);
        }
    }

    public static class MetadataServiceCollectionExtensions
    {
        public static IServiceCollection RegisterMetadataSqlServerDbServiceComponents(this IServiceCollection services,
            IConfiguration configuration)
        {
            services.AddScoped<IMetadataService, MetadataService>();
            return services;
        }
    }
}
