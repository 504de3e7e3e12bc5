/*
 * Registers the news management components in the dependency-injection container: file management,
 * flat node management and metadata components, the news database context, and repositories, model
 * factories and services. It also registers the article save and delete interceptors, and returns
 * the same collection for chaining.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.NewsMng.Business.NewsTracking;
using GALREVAN.NewsMng.Business.Implementation;
using GALREVAN.NewsMng.Business.Interceptors;
using GALREVAN.NewsMng.Business.WorkContents;
using GALREVAN.Metadata.BusinessSqlServer;
using GALREVAN.NewsMng.Db;
using GALREVAN.NodeMng.Business;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Logging.Business;

namespace GALREVAN.NewsMng.Business
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterNewsMngComponents(this IServiceCollection services, IConfiguration configuration)
        {
            // These dependency registrations run before this module's own, so the types they
            // provide are in the collection with the rest.
            services.RegisterFileManagementComponents(configuration);
            services.RegisterFlatNodeMngComponents(configuration);
            services.RegisterMetadataSqlServerDbServiceComponents(configuration);

            // The configuration section name comes from nameof, so the key must be exactly
            // NewsDBSettings. The bound instance is registered as a singleton.
            var dbSettings = configuration.GetSection(nameof(NewsDBSettings)).Get<NewsDBSettings>();
            services.AddSingleton(typeof(NewsDBSettings), dbSettings);
            // Contexts are pooled with a pool size of 1024 and are reused across scopes instead of
            // being created for each request.
            services.AddDbContextPool<NewsMngDbContext>(x => x.UseSqlServer(dbSettings.ConnectionString), 1024);

            services.AddScoped<IArticleCategoryRelationRepository, ArticleCategoryRelationRepository>();

            services.AddScoped<IArticleModelFactory, ArticleModelFactory>();
            services.AddScoped<ICategoryModelFactory, CategoryModelFactory>();

            services.AddScoped<ICategoryRepository, CategoryRepository>();
            services.AddScoped<IArticleRepository, ArticleRepository>();
            // CategoryRepository and ArticleRepository are each registered under a second
            // interface. As separate scoped registrations, a scope that resolves both interfaces
            // receives two distinct instances.
            services.AddScoped<IContentBaseRepository<GALREVAN.NewsMng.Business.Models.CategoryBaseModel, GALREVAN.NewsMng.Business.Models.CategoryQueryModel>, CategoryRepository>();
            services.AddScoped<IContentBaseRepository<GALREVAN.NewsMng.Business.Models.ArticleBaseModel, GALREVAN.NewsMng.Business.Models.ArticleQueryModel>, ArticleRepository>();

            services.AddScoped<ICategoryService, CategoryService>();
            services.AddScoped<IArticleService, ArticleService>();

            services.AddScoped<IArticleCategoryRelationModelFactory, ArticleCategoryRelationModelFactory>();
            services.AddScoped<IArticleCategoryRelationService, ArticleCategoryRelationService>();
            // NewsEventService derives from CategoryService but is resolved separately from
            // ICategoryService, so each gets its own instance. Its interceptor lists are injected
            // as sequences, and the container supplies an empty one when none are registered.
            services.AddScoped<INewsEventService, NewsEventService>();

            services.AddScoped<IWorkContentService, NewsWorkContentService>();
            services.AddScoped<INewsTrackingService, NewsTrackingService>();
            services.AddScoped<ArticleTracking.IArticleTrackingService, ArticleTracking.ArticleTrackingService>();
            services.AddScoped<INewsEventModelFactory, NewsEventModelFactory>();

            services.AddScoped<IRoyaltyFundRepository, RoyaltyFundRepository>();
            services.AddScoped<IRoyaltyFundService, RoyaltyFundService>();

            // Article hooks; each list runs in ascending Order.
            services.AddScoped<IArticleBeforeSavedInterceptor, ArticleBuildRelationBeforeSavedInterceptor>();
            // Several implementations share one interface, so resolving an IEnumerable of it
            // yields all of them, while resolving a single instance yields the last one
            // registered.
            services.AddScoped<IArticleBeforeSavedInterceptor, ArticleMainCategoryBuilderBeforeSavedInterceptor>();
            services.AddScoped<IArticleAfterSavedInterceptor, ArticleRoyaltyFundAfterSavedInterceptor>();
            services.AddScoped<IArticleAfterSavedInterceptor, DefaultLoggingArticleAfterSavedInterceptor>();
            services.AddScoped<IArticleAfterDeletedInterceptor, DefaultLoggingArticleAfterDeletedInterceptor>();
            services.AddScoped<IArticleAfterDeletedInterceptor, ArticleCaregoryRelationBuilderAfterDeletedInterceptor>();

            return services;
        }
    }
}
