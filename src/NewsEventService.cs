/*
 * Exposes the category service under INewsEventService with no added members. It passes the
 * repository and the before-saved, after-saved and after-deleted category interceptor lists to
 * CategoryService.
 */
using GALREVAN.NewsMng.Business;

namespace GALREVAN.NewsMng.Business
{
    public class NewsEventService : CategoryService, INewsEventService
    {
        public NewsEventService(ICategoryRepository categoryRepository,
            IEnumerable<ICategoryBeforeSavedInterceptor> categoryBeforeSavedInterceptors,
            IEnumerable<ICategoryAfterSavedInterceptor> categoryAfterSavedInterceptors,
            IEnumerable<ICategoryAfterDeletedInterceptor> categoryAfterDeletedInterceptor) :
            base(categoryRepository, categoryBeforeSavedInterceptors, categoryAfterSavedInterceptors, categoryAfterDeletedInterceptor)
        {
        }
        
    }
}
