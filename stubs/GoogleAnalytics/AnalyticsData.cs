// Stand-in for the Google Analytics Data API client (Google.Analytics.Data.V1Beta), which NuGet
// does not serve here. Page views are recorded in memory (RecordedPageViews) and a report sums
// them per page path over the request's date range.
using System.Collections.Concurrent;
using System.Globalization;

namespace Google.Analytics.Data.V1Beta
{
    public class BetaAnalyticsDataClientBuilder
    {
        public string CredentialsPath { get; set; }

        public Task<BetaAnalyticsDataClient> BuildAsync()
        {
            // CredentialsPath is ignored; the real builder authenticates with it before making a
            // client.
            return Task.FromResult(new BetaAnalyticsDataClient());
        }
    }

    public class BetaAnalyticsDataClient
    {
        /// <summary>The page views the analytics property has seen: one entry per day and path.</summary>
        public static ConcurrentQueue<(DateTime Date, string PagePath, int Views)> RecordedPageViews { get; } = new();

        public Task<RunReportResponse> RunReportAsync(RunReportRequest request)
        {
            var response = new RunReportResponse();
            // Only the first date range is read and Property, Dimensions and Metrics are ignored,
            // unlike the API.
            var range = request.DateRanges.First();
            // Relative dates the API accepts, such as "today" or "7daysAgo", throw here.
            var from = DateTime.ParseExact(range.StartDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var to = DateTime.ParseExact(range.EndDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            foreach (var page in RecordedPageViews.Where(x => x.Date.Date >= from && x.Date.Date <= to).GroupBy(x => x.PagePath))
            {
                var row = new Row();
                row.DimensionValues.Add(new DimensionValue { Value = page.Key });
                row.MetricValues.Add(new MetricValue { Value = page.Sum(x => (long)x.Views).ToString(CultureInfo.InvariantCulture) });
                response.Rows.Add(row);
            }

            return Task.FromResult(response);
        }
    }

    public class RunReportRequest
    {
        public string Property { get; set; }
        public List<Dimension> Dimensions { get; } = new();
        public List<Metric> Metrics { get; } = new();
        public List<DateRange> DateRanges { get; } = new();
    }

    public class Dimension
    {
        public string Name { get; set; }
    }

    public class Metric
    {
        public string Name { get; set; }
    }

    public class DateRange
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

    public class RunReportResponse
    {
        public List<Row> Rows { get; } = new();
    }

    public class Row
    {
        public List<DimensionValue> DimensionValues { get; } = new();
        public List<MetricValue> MetricValues { get; } = new();
    }

    public class DimensionValue
    {
        public string Value { get; set; }
    }

    public class MetricValue
    {
        public string Value { get; set; }
    }
}
