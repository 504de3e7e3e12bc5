// Stand-in for the host web application that loads the news module. It does the host's part:
// builds the configuration, calls RegisterNewsMngComponents, registers the stand-ins of the other
// platform modules, runs the module's database on SQLite instead of SQL Server, and runs Hangfire
// with in-memory storage and a job server whose jobs are activated from the container.
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Business;
using GALREVAN.NewsMng.Business;
using GALREVAN.NewsMng.Db;
using GALREVAN.SearchService.Business;
using GALREVAN.TrackingMng.Business;
using GALREVAN.UrlMng.Business;
using Hangfire;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Newtonsoft.Json;

namespace GALREVAN.NewsMng.Host
{
    public sealed class NewsHost : IDisposable
    {
        private readonly ServiceProvider _provider;
        private readonly BackgroundJobServer _jobServer;

        private NewsHost(IConfiguration configuration)
        {
            Configuration = configuration;
            var services = new ServiceCollection();
            services.AddSingleton(configuration);
            services.AddLogging();

            services.RegisterNewsMngComponents(configuration);

            services.AddSingleton<ILoggingService, LoggingService>();
            services.AddSingleton<IObjectTrackingRepository, ObjectTrackingRepository>();
            services.AddScoped<IObjectTrackingService, ObjectTrackingService>();
            services.AddSingleton<IGoogleTrackingService, GoogleTrackingService>();
            services.AddScoped<IUrlMngService, UrlMngService>();
            services.AddSingleton(typeof(ISearchObjectService<>), typeof(SearchObjectService<>));
            services.AddScoped<ISysParamService, SysParamService>();

            // SQL Server can't run here: the same pooled context runs on SQLite, with SQL Server's
            // instr and JSON_VALUE.
            var connectionString = configuration.GetSection(nameof(NewsDBSettings)).Get<NewsDBSettings>().ConnectionString;
            services.RemoveAll<IDbContextOptionsConfiguration<NewsMngDbContext>>();
            services.RemoveAll<DbContextOptions<NewsMngDbContext>>();
            services.AddDbContextPool<NewsMngDbContext>(x => x.UseSqlite(connectionString).AddInterceptors(new SqlServerFunctions()), 1024);

            // Null values are left out of job arguments: the article patch model can't take a null
            // back into its relation lists.
            services.AddHangfire(x => x
                .UseSerializerSettings(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore })
                .UseInMemoryStorage());

            _provider = services.BuildServiceProvider();

            // The other stand-ins keep their data in memory only, so the database starts empty too.
            using (var scope = _provider.CreateScope())
            {
                var dbContext = scope.ServiceProvider.GetRequiredService<NewsMngDbContext>();
                dbContext.Database.EnsureDeleted();
                dbContext.Database.EnsureCreated();
            }

            _jobServer = new BackgroundJobServer(
                new BackgroundJobServerOptions { Activator = _provider.GetRequiredService<JobActivator>() },
                _provider.GetRequiredService<JobStorage>());
        }

        public IConfiguration Configuration { get; }

        /// <summary>
        /// Reads appsettings.json beside the program; the given settings override it.
        /// </summary>
        public static NewsHost Start(IDictionary<string, string> settings = null)
        {
            var configuration = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: true)
                .AddInMemoryCollection(settings ?? new Dictionary<string, string>())
                .Build();
            return new NewsHost(configuration);
        }

        public IServiceScope CreateScope()
        {
            return _provider.CreateScope();
        }

        public void Dispose()
        {
            _jobServer.Dispose();
            _provider.Dispose();
        }
    }
}
