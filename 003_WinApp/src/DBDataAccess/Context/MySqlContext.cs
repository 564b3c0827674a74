/*
 * Opens a MySQL connection from the host, port, credentials and database of a DatabaseSource, and
 * previews a query by reading only its first rows.
 */
using System.Collections.Generic;
using MySqlConnector;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class MySqlContext : DbContextBase
{
    public override DbTypes DbType => DbTypes.MySql;

    public MySqlContext(DatabaseSource source)
    {
        var connStr =
            $"Server={source.Host};Port={source.Port};Uid={source.Username};Password={source.Password};Database={source.Database};";
        Connection = new MySqlConnection(connStr);
    }


    /// <summary>
    /// MySQL needs an alias on a derived table, so top 2 yields SELECT * FROM (q) AS T LIMIT 2.
    /// </summary>
    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT * FROM ({sql}) AS T LIMIT {top}");
}
