// Stand-in for two behaviours of SQL Server that the module's SQL relies on, given to each SQLite
// connection that NewsMngDbContext opens: instr compares without regard to case, as SQL Server's
// default collation does, and JSON_VALUE gives the value at a path of a JSON text.
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Newtonsoft.Json.Linq;

namespace GALREVAN.NewsMng.Host
{
    internal sealed class SqlServerFunctions : DbConnectionInterceptor
    {
        public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData)
        {
            var sqlite = (SqliteConnection)connection;
            sqlite.CreateFunction("instr", (string text, string part) =>
                text == null || part == null ? (int?)null : text.IndexOf(part, StringComparison.OrdinalIgnoreCase) + 1, true);
            sqlite.CreateFunction("JSON_VALUE", (string json, string path) =>
                json == null ? null : (JToken.Parse(json).SelectToken(path) as JValue)?.Value?.ToString(), true);
        }

        public override Task ConnectionOpenedAsync(DbConnection connection, ConnectionEndEventData eventData,
            CancellationToken cancellationToken = default)
        {
            ConnectionOpened(connection, eventData);
            return Task.CompletedTask;
        }
    }
}
