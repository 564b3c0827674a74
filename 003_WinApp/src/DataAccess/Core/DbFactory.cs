/*
 * Builds the database context that matches the source's type and passes Open, ExecuteQuery,
 * GetItemTop and Dispose straight through to it. Callers create the factory, call Open, run
 * queries, then dispose it, which closes and disposes the connection.
 */
using System.Data;
using WinApp.DBDataAccess.Context;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DataAccess.Core;

/// <summary>
/// 数据库接口工厂
/// </summary>
public class DbFactory : IDisposable
{
    /// <summary>
    /// 接口实例
    /// </summary>
    protected IDbContext? Context { get; set; }

    /// <summary>
    /// 构造器
    /// </summary>
    /// <param name="source">数据库源</param>
    public DbFactory(DatabaseSource source)
    {
        // A type with no case here leaves Context null, so every later call through this factory
        // fails.
        switch (source.DbType)
        {
            case Common.DbTypes.SqlServer:
                Context = new SqlServerContext(source);
                break;
            case Common.DbTypes.SqlServer2000:
                Context = new SqlServer2000Context(source);
                break;
            case Common.DbTypes.MySql:
                Context = new MySqlContext(source);
                break;
            case Common.DbTypes.Oracle:
                Context = new OracleContext(source);
                break;
            case Common.DbTypes.Sqlite:
                Context = new SqliteContext(source);
                break;
            case Common.DbTypes.Firebird:
                Context = new FirebirdContext(source);
                break;
            case Common.DbTypes.Firebird_utf:
                Context = new FirebirdUtfContext(source);
                break;
        }
    }

    //
    // Summary:
    //     开启数据库连接
    public void Open()
    {
        Context.Open();
    }

    public IEnumerable<IDictionary<string, object>> ExecuteQuery(
        string query,
        params object[] parameters)
    {
        return Context.ExecuteQuery(query, parameters);
    }

    public void Dispose()
    {
        Context.Dispose();
    }

    /// <summary>
    /// Forwards to the context's GetTopItem; each context limits the rows its own way, two by
    /// default.
    /// </summary>
    public IEnumerable<IDictionary<string, object>> GetItemTop(string sql, int top = 2)
    {
        return Context.GetTopItem(sql, top);
    }
}
