/*
 * Base for the database contexts: a subclass supplies the connection, the database kind and its
 * own row-limited query, while this class opens and disposes the connection and runs parameterized
 * queries through Dapper. ExecuteQuery turns positional placeholders into named parameters and
 * returns each row as a column-to-value dictionary.
 */
using Dapper;
using System.Data;
using WinApp.Common;

namespace WinApp.DataAccess.Core;

public abstract class DbContextBase : IDbContext, IDisposable
{
    public IDbConnection? Connection { get; set; }

    public abstract DbTypes DbType { get; }
    public abstract IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2);

    public virtual void Open()
    {
        // Connection must be assigned before Open. A closed connection is opened and a broken one
        // is closed and reopened; an already open or busy connection is left unchanged.
        if (Connection.State == ConnectionState.Closed)
        {
            Connection.Open();
        }
        else if (Connection.State == ConnectionState.Broken)
        {
            Connection.Close();
            Connection.Open();
        }
    }

    public void Dispose()
    {
        if (Connection != null)
        {
            if (Connection.State != ConnectionState.Closed)
            {
                Connection.Close();
            }
            Connection.Dispose();
            GC.Collect();
        }
    }

    public virtual IEnumerable<IDictionary<string, object>> ExecuteQuery(string query, params object[] parameters)
    {
        try
        {
            var (sqlQuery, queryParams) = GetSqlAndParams(query, parameters);
            // ToList reads every row inside the try, so errors raised while reading are caught
            // below too.
            return Connection.Query(sqlQuery, queryParams).Select(row => (IDictionary<string, object>)row).ToList();
        }
        catch (Exception e)
        {
            Serilog.Log.Error("【SQL执行失败】:" + query + "\r\n原因：" + e.Message);
            // A failed query returns an empty list, which looks the same to callers as a query
            // with no matching rows.
            return [];
        }
    }

    private static (string, Dictionary<string, object>) GetSqlAndParams(string query, params object[] parameters)
    {
        if (parameters.Length == 0)
        {
            return (query, new Dictionary<string, object>());
        }
        var paramList = parameters
       .Select((p, i) => ($"@{i}", p is DBNull or null ? DBNull.Value : p))
       .ToDictionary(pair => pair.Item1, pair => pair.Item2);
        // Example: "select * from t where a={0} and b={1}" with ("x", null) becomes "...a=@0 and
        // b=@1" with @0="x" and @1=DBNull. Literal braces must be doubled here, but a query
        // without parameters is never formatted.
        string sql = string.Format(query, parameters.Select((_, i) => $"@{i}").ToArray());
        return (sql, paramList);
    }
}
