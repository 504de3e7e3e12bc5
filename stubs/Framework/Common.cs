// Stand-in for the platform framework (GALREVAN.Framework.Common): paging, property mapping and
// the small helpers that the news module calls.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using GALREVAN.Framework.Entities;

namespace GALREVAN.Framework.Common
{
    public class Pagination<T>
    {
        public Pagination()
        {
        }

        public Pagination(int totalRecords, int currentPage, int pageSize)
        {
            TotalRecords = totalRecords;
            CurrentPage = currentPage;
            PageSize = pageSize;
            TotalPages = pageSize > 0 ? (int)Math.Ceiling(totalRecords / (double)pageSize) : 0;
        }

        public IEnumerable<T> Content { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int TotalPages { get; set; }
        public int NumberOfRecords { get; set; }
        public int TotalRecords { get; set; }
    }

    public class PaginationRequest
    {
        public int? CurrentPage { get; set; }
        public int? PageSize { get; set; }
        public string Sort { get; set; }
        public string FullTextSearch { get; set; }
        public IEnumerable<Guid> ListId { get; set; }
        public List<string> ListTextSearch { get; set; }
        public Guid? Id { get; set; }
    }

    /// <summary>
    /// Copies the public properties that source and destination share by name. A value goes over
    /// when its type fits the destination, T and T? included; other properties are left alone.
    /// </summary>
    public static class AutoMapperUtils
    {
        private static readonly ConcurrentDictionary<(Type, Type), (PropertyInfo From, PropertyInfo To)[]> Maps = new();

        public static TDest AutoMap<TSource, TDest>(this TSource source)
        {
            if (source == null)
            {
                return default;
            }

            var dest = Activator.CreateInstance<TDest>();
            foreach (var (from, to) in Maps.GetOrAdd((source.GetType(), typeof(TDest)), key => BuildMap(key.Item1, key.Item2)))
            {
                var value = from.GetValue(source);
                if (value != null || Nullable.GetUnderlyingType(to.PropertyType) != null || !to.PropertyType.IsValueType)
                {
                    to.SetValue(dest, value);
                }
            }

            return dest;
        }

        public static List<TDest> AutoMap<TSource, TDest>(this List<TSource> source)
        {
            return source?.Select(x => x.AutoMap<TSource, TDest>()).ToList();
        }

        public static Pagination<TDest> AutoMap<TSource, TDest>(this Pagination<TSource> source)
        {
            if (source == null)
            {
                return null;
            }

            return new Pagination<TDest>
            {
                Content = source.Content?.Select(x => x.AutoMap<TSource, TDest>()).ToList(),
                CurrentPage = source.CurrentPage,
                PageSize = source.PageSize,
                TotalPages = source.TotalPages,
                NumberOfRecords = source.NumberOfRecords,
                TotalRecords = source.TotalRecords
            };
        }

        private static (PropertyInfo, PropertyInfo)[] BuildMap(Type sourceType, Type destType)
        {
            var sources = Properties(sourceType, p => p.CanRead);
            return Properties(destType, p => p.CanWrite && p.SetMethod.IsPublic)
                .Where(to => sources.ContainsKey(to.Key) && Fits(sources[to.Key].PropertyType, to.Value.PropertyType))
                .Select(to => (sources[to.Key], to.Value))
                .ToArray();
        }

        // A property hidden with "new" shows up twice; the most derived declaration wins.
        private static Dictionary<string, PropertyInfo> Properties(Type type, Func<PropertyInfo, bool> filter)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && filter(p))
                .GroupBy(p => p.Name)
                .ToDictionary(g => g.Key, g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var t = type; t != null; t = t.BaseType)
            {
                depth++;
            }

            return depth;
        }

        private static bool Fits(Type from, Type to)
        {
            return to.IsAssignableFrom(from)
                   || Nullable.GetUnderlyingType(to) == from
                   || Nullable.GetUnderlyingType(from) == to;
        }
    }

    public static class GuidUtils
    {
        /// <summary>The same text always gives the same Guid.</summary>
        public static Guid GenerateGuidFromString(string input)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty)));
        }

        public static Guid Parse(string input)
        {
            return Guid.Parse(input);
        }
    }

    public static class StringUtils
    {
        public static string RemoveHtmlTags(string input)
        {
            return string.IsNullOrEmpty(input) ? string.Empty : Regex.Replace(input, "<[^>]*>", string.Empty);
        }
    }

    public static class QueryUtils
    {
        /// <summary>
        /// Gives each comma-separated sort field a direction: "title, -date" becomes "+title,-date".
        /// </summary>
        public static string FormatSortInput(string sort)
        {
            if (string.IsNullOrWhiteSpace(sort))
            {
                return sort;
            }

            return string.Join(",", sort.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => x.StartsWith('+') || x.StartsWith('-') ? x : "+" + x));
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>Runs the selector on one item at a time, keeping the order of the source.</summary>
        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source,
            Func<TSource, Task<TResult>> selector)
        {
            var result = new List<TResult>();
            foreach (var item in source)
            {
                result.Add(await selector(item));
            }

            return result;
        }
    }

    public static class TrackingExtensions
    {
        public static void CreateTracking<T>(this T entity, Guid actorId) where T : BaseEntity
        {
            entity.CreatedByUserId = actorId;
            entity.CreatedOnDate = DateTime.UtcNow;
        }

        public static void UpdateTracking<T>(this T entity, Guid actorId) where T : BaseEntity
        {
            entity.LastModifiedByUserId = actorId;
            entity.LastModifiedOnDate = DateTime.UtcNow;
        }
    }
}
