// Stand-in for the flat-node module (GALREVAN.NodeMng.Business): the news module only needs the
// service to exist; it calls none of its members.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.NodeMng.Business
{
    public interface IFlatNodeService
    {
    }

    public class FlatNodeService : IFlatNodeService
    {
    }

    public static class FlatNodeMngServiceCollectionExtensions
    {
        public static IServiceCollection RegisterFlatNodeMngComponents(this IServiceCollection services,
            IConfiguration configuration)
        {
            services.AddScoped<IFlatNodeService, FlatNodeService>();
            return services;
        }
    }
}
