/*
 * Opens Firebird connections from a DatabaseSource, reported as DbTypes.Firebird_utf, and previews
 * a query by wrapping it so only its first rows are read via the inherited ExecuteQuery.
 */
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class FirebirdUtfContext : DbContextBase
{
    public override DbTypes DbType => DbTypes.Firebird_utf;

    public FirebirdUtfContext(DatabaseSource source)
    {
        var connStr =
            $"User ID={source.Username};Password={source.Password};Database={source.Host};DataSource=localhost;Port={source.Port}";
        Connection = new FbConnection(connStr);
    }


    /// <summary>
    /// With the default top of 2, a query q runs as SELECT FIRST 2 * FROM (q);
    /// </summary>
    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT FIRST {top} * FROM ({sql});");
}
