// Stand-in for the dictionary module (GALREVAN.Dictionary.*): system parameters read from the
// configuration section "SystemParameters".
using GALREVAN.Dictionary.Entities;
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Dictionary.Entities
{
    public class SysParamEntity
    {
        public string Value { get; set; }
    }
}

namespace GALREVAN.Dictionary.SystemParameters.Business
{
    public interface ISysParamService
    {
        /// <summary>Null when no parameter has that key.</summary>
        Task<SysParamEntity> FindByKeyAsync(Guid applicationId, string key);
    }

    public class SysParamService : ISysParamService
    {
        private readonly IConfiguration _configuration;

        public SysParamService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Task<SysParamEntity> FindByKeyAsync(Guid applicationId, string key)
        {
            var value = _configuration.GetSection("SystemParameters")[key];
            return Task.FromResult(value == null ? null : new SysParamEntity { Value = value });
        }
    }
}
