/*
 * Opens a SQLite connection to the file named by Host and previews a query by wrapping it with
 * LIMIT.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class SqliteContext : DbContextBase
{
    public override DbTypes DbType => DbTypes.Sqlite;

    public SqliteContext(DatabaseSource source)
    {
        // The Password key is added only when the source has a non-empty password; otherwise only
        // Data Source is set.
        var connStr = !string.IsNullOrEmpty(source.Password)
            ? $"Data Source={source.Host};Password={source.Password}"
            : $"Data Source={source.Host}";
        Connection = new SqliteConnection(connStr);
    }

    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT * FROM ({sql}) LIMIT {top}");
}
