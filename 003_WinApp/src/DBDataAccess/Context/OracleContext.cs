/*
 * Opens an Oracle connection with a full TCP descriptor built from a DatabaseSource, and previews
 * a query by filtering the wrapped rows on ROWNUM.
 */
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using WinApp.Common;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;

namespace WinApp.DBDataAccess.Context;

public class OracleContext : DbContextBase
{
    public override DbTypes DbType => DbTypes.Oracle;

    public OracleContext(DatabaseSource source)
    {
        // Database is used as the SERVICE_NAME, so it must name an Oracle service rather than a
        // SID.
        var connStr =
            $"Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={source.Host})(PORT={source.Port}))(CONNECT_DATA=(SERVICE_NAME={source.Database})));User Id={source.Username};Password={source.Password};";
        Connection = new OracleConnection(connStr);
    }


    /// <summary>
    /// With top 2, a query q runs as SELECT * FROM (q) WHERE ROWNUM&lt;=2.
    /// </summary>
    public override IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2)
        => ExecuteQuery($"SELECT * FROM ({sql}) WHERE ROWNUM<={top}");
}
