/*
 * Opens an OLE DB connection through the SQLOLEDB provider from a DatabaseSource and previews a
 * query with TOP over a derived table.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class SqlServer2000Context : DbContextBase
{
    public override DbTypes DbType => DbTypes.SqlServer2000;

    public SqlServer2000Context(DatabaseSource source)
    {
        var connStr =
            $"Provider =SQLOLEDB.1;Password={source.Password};User ID={source.Username};Initial Catalog={source.Database};Data Source={source.Host};";
        Connection = new OleDbConnection(connStr);
    }

    /// <summary>
    /// The derived table needs an alias, so top 2 gives SELECT TOP 2 * FROM (q) TABLE_T.
    /// </summary>
    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT TOP {top} * FROM ({sql}) TABLE_T");
}
