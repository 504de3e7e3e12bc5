// Stand-in for the platform framework (GALREVAN.Framework.DB.Extensions): paging an EF query with
// a "+field,-field" sort.
using System.Linq.Expressions;
using System.Reflection;
using GALREVAN.Framework.Common;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Framework.DB.Extensions
{
    public static class QueryableExtensions
    {
        public static async Task<Pagination<T>> GetPagedAsync<T>(this IQueryable<T> query, int currentPage, int pageSize,
            string sort)
        {
            query = query.SortBy(sort);
            var total = await query.CountAsync();
            var items = await query.Skip((currentPage - 1) * pageSize).Take(pageSize).ToListAsync();
            return new Pagination<T>(total, currentPage, pageSize)
            {
                Content = items,
                NumberOfRecords = items.Count
            };
        }

        /// <summary>
        /// Orders by each comma-separated field in turn, descending when it starts with "-". A field
        /// the type does not have is skipped.
        /// </summary>
        public static IQueryable<T> SortBy<T>(this IQueryable<T> query, string sort)
        {
            if (string.IsNullOrWhiteSpace(sort))
            {
                return query;
            }

            var first = true;
            foreach (var part in sort.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var descending = part.StartsWith('-');
                var property = typeof(T).GetProperty(part.TrimStart('+', '-').Trim(),
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    continue;
                }

                var parameter = Expression.Parameter(typeof(T), "x");
                var key = Expression.Lambda(Expression.Property(parameter, property), parameter);
                var method = (first ? "OrderBy" : "ThenBy") + (descending ? "Descending" : string.Empty);
                query = (IQueryable<T>)typeof(Queryable).GetMethods()
                    .Single(m => m.Name == method && m.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), property.PropertyType)
                    .Invoke(null, new object[] { query, key });
                first = false;
            }

            return query;
        }
    }
}
