/*
 * Opens Firebird connections from a DatabaseSource and previews a query by wrapping it so only its
 * first rows are read through the inherited ExecuteQuery.
 */
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class FirebirdContext : DbContextBase
{
    public override DbTypes DbType => DbTypes.Firebird;

    public FirebirdContext(DatabaseSource source)
    {
        // Host fills the Database field, while the server address stays localhost.
        var connStr =
            $"User ID={source.Username};Password={source.Password};Database={source.Host};DataSource=localhost;Port={source.Port}";
        Connection = new FbConnection(connStr);
    }

    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT FIRST {top} * FROM ({sql});");
}
