/*
 * A SQL Server flavour of DbContextBase. It builds a SqlConnection from a DatabaseSource's host,
 * database, username and password, and reports its type as SqlServer. It adds a method that wraps
 * a caller's SQL text with a row limit before running it through the base class's ExecuteQuery.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using WinApp.Common;
using WinApp.Extern.Transfer.Domain;
using WinApp.DataAccess.Core;


namespace WinApp.DBDataAccess.Context;

public class SqlServerContext : DbContextBase
{
    public SqlServerContext(DatabaseSource source)
    {
        // The connection string is made by placing the host, database, username and password, in
        // that order, between decoded fragments. The values are inserted as they stand.
        var connectionString = $"{StringTable.StringLookup.Decode(1981924274 << 4 ^ 1646050994)}{source.Host}{StringTable.StringLookup.Decode(2128113137 ^ 2128143639)}{source.Database}{StringTable.StringLookup.Decode(356428776 ^ 356393704)}{source.Username}{StringTable.StringLookup.Decode(-494227812 ^ -494262388)}{source.Password}";
        Connection = new SqlConnection(connectionString);
    }

    public override DbTypes DbType => DbTypes.SqlServer;

    /// <summary>
    /// The query text is built in five pieces: a decoded prefix, the top count, a decoded fragment,
    /// the caller's sql, and a decoded suffix. With the default top of 2 the count appears as "2".
    /// The rows come back as dictionaries from ExecuteQuery.
    /// </summary>
    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
    {
        var builder = new StringBuilder();
        builder.Append(StringTable.StringLookup.Decode(-1005099746 ^ -1005065154));
        builder.Append(top);
        builder.Append(StringTable.StringLookup.Decode(-110894948 ^ -1253741082 ^ 1277559878));
        builder.Append(sql);
        builder.Append(StringTable.StringLookup.Decode(-1451378062 ^ -1451409764));
        return ExecuteQuery(builder.ToString());
    }
}
