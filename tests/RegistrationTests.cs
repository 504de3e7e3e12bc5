/*
 * Opens a scope on the shared host and checks two things: each service the module offers resolves,
 * and the article interceptors come back in the expected order.
 */
using GALREVAN.NewsMng.Business.Interceptors;
using Xunit;

namespace GALREVAN.NewsMng.Business.Tests;

/// <summary>The host registers the module and resolves every service it offers.</summary>
public class RegistrationTests
{
    [Fact]
    public void Every_offered_service_resolves_with_its_interceptors_in_order()
    {
        using var scope = TestHost.Scope();

        // GetService returns null for an unregistered type, which the NotNull check turns into a
        // failure.
        foreach (var type in new[]
                 {
                     typeof(IArticleService), typeof(ICategoryService), typeof(INewsEventService), typeof(IArticleCategoryRelationService),
                     typeof(IRoyaltyFundService), typeof(NewsTracking.INewsTrackingService), typeof(ArticleTracking.IArticleTrackingService),
                     typeof(IArticleModelFactory), typeof(ICategoryModelFactory), typeof(INewsEventModelFactory), typeof(IArticleCategoryRelationModelFactory)
                 })
        {
            Assert.NotNull(scope.ServiceProvider.GetService(type));
        }

        // Sorted by Order: the relation builder must run before the main-category builder.
        Assert.Equal(new[] { typeof(ArticleBuildRelationBeforeSavedInterceptor), typeof(ArticleMainCategoryBuilderBeforeSavedInterceptor) },
            scope.Get<IEnumerable<IArticleBeforeSavedInterceptor>>().OrderBy(x => x.Order).Select(x => x.GetType()));
        // Not sorted, so this pins the registration order itself.
        Assert.Equal(new[] { typeof(ArticleRoyaltyFundAfterSavedInterceptor), typeof(DefaultLoggingArticleAfterSavedInterceptor) },
            scope.Get<IEnumerable<IArticleAfterSavedInterceptor>>().Select(x => x.GetType()));
        Assert.Equal(new[] { typeof(DefaultLoggingArticleAfterDeletedInterceptor), typeof(ArticleCaregoryRelationBuilderAfterDeletedInterceptor) },
            scope.Get<IEnumerable<IArticleAfterDeletedInterceptor>>().OrderBy(x => x.Order).Select(x => x.GetType()));
        // The file-management work-content interface must resolve to the news module's own
        // implementation.
        Assert.IsType<WorkContents.NewsWorkContentService>(scope.Get<FileManagementService.Business.IWorkContentService>());
    }
}
