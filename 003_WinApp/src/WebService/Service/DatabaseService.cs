using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;

namespace WinApp.WebService.Service;

/// <summary>
/// 数据库服务
/// </summary>
[Export]
public class DatabaseService(TransferDatabase transferDatabase)
{
    /// <summary>
    /// Holds the source only while Sqlite1 runs a check or query of a file database. It is reset to null afterwards, whether that run succeeded or timed out.
    /// </summary>
    private static DatabaseSetting? tempDatabaseSetting;

    /// <summary>
    /// Sqlite1 (001), which the build places next to the app.
    /// </summary>
    public static string Sqlite1Path => Path.Combine(AppConstants.WorkPath, "Sqlite1");

    /// <summary>
    /// 临时保存的数据连接
    /// </summary>
    public static DatabaseSetting? TempDatabaseSetting { get => tempDatabaseSetting; private set => tempDatabaseSetting = value; }

    public static DatabaseDescription GetDatabaseDescription()
    {
        return new DatabaseDescription
        {
            DbTypes = Enum.GetValues<DbTypes>().Select(item => CustomNameValue<string, int>.Create(item.ToString(), (int)item)),
            PriceUnits = Enum.GetValues<SaleUnit>().Select(item => CustomNameValue<string, int>.Create(item.GetDescription(), (int)item)),
            WeightUnitFields = Utils.GetClassPropertyDescription<WeightUnitField>().Select(item => CustomNameValue<string, string>.Create(item.Item1, item.Item2)),
            Fields = Utils.GetClassPropertyDescription<DatabaseField>().Select(item => CustomNameValue<string, string>.Create(item.Item1, item.Item2))
        };
    }

    /// <summary>
    /// 检查数据库是否可用
    /// </summary>
    public static (bool Success, string Message) DatabaseCheck(DatabaseSource source)
    {
        if (source == null)
        {
            return (false, "未获取到设置");
        }

        if (string.IsNullOrEmpty(source.Host))
        {
            return (false, "连接地址不能为空");
        }

        if (source.DbType is DbTypes.WXSqliteRC or DbTypes.WXSqlite or DbTypes.Access)
        {
            // File databases are not opened here. Sqlite1 is started with the app's HTTP
            // port; it reads the source from /api/database/temp/setting, and the call waits up to
            // 15 seconds for the result it posts, signalled under WEB_CHECK.
            var (Success, s) = AutoResetEventSync.Run(AutoResetTask.WEB_CHECK, () =>
            {
                TempDatabaseSetting = new() { Source = source };
                ProcessUtil.RunProcess(Sqlite1Path, "--command web.check", $"--port {Settings.Instance.AppHttpServerPort}");
            }).Wait(TimeSpan.FromSeconds(15));

            // Cleared on every outcome so a later run never picks up a stale source.
            TempDatabaseSetting = null;

            if (!Success)
            {
                Log.Information("执行超时");
            }
            else if (s is Domain.Result<List<Dictionary<string, object?>>> result)
            {
                // Only code 200 counts as a working connection; the server's message is passed
                // back as is.
                return (result.Code == 200, result.Message);
            }

            // Reached on timeout or when the signalled object is not the expected result type.
            return (false, "响应超时");
        }
        // Server sources skip checking and always report success.
        if (source.DbType == DbTypes.Server)
        {
            return (true, "无需检测");
        }
        // All other kinds are opened directly. Any exception counts as a failed connection, and
        // only the log keeps the details.
        using var dbFactory = new DbFactory(source);
        try
        {
            dbFactory.Open();
        }
        catch (Exception ex)
        {
            Log.Error($"数据库连接失败-{ex}");
            return (false, "连接失败");
        }
        return (true, "");
    }

    /// <summary>
    /// 获取数据库的头几条数据
    /// </summary>
    public static (bool Success, string Message, IEnumerable<IDictionary<string, object?>>? Data) GetTopItem(DatabaseSource source, string sql, int top = 2)
    {
        if (source.DbType is DbTypes.WXSqliteRC or DbTypes.WXSqlite or DbTypes.Access)
        {
            // Same Sqlite1 route as the check, but signalled under WEB_SQLEXEC, with the
            // row limit added to the SQL text.
            var (Success, s) = AutoResetEventSync.Run(AutoResetTask.WEB_SQLEXEC, () =>
            {
                DatabaseSetting databaseSetting = new()
                {
                    Source = source,
                    Sql = @$"{sql.TrimEnd().TrimEnd(';')} LIMIT {top}"
                };
                TempDatabaseSetting = databaseSetting;

                ProcessUtil.RunProcess(Sqlite1Path, "--command web.sqlexec", $"--port {Settings.Instance.AppHttpServerPort}");
            }).Wait(TimeSpan.FromSeconds(15));

            TempDatabaseSetting = null;
            if (!Success)
            {
                Log.Information("执行超时");
            }
            else if (s is Domain.Result<List<Dictionary<string, object?>>> result)
            {
                return (result.Code == 200, result.Message, result.Data);
            }

            return (false, "响应超时", default);
        }
        using var dbFactory = new DbFactory(source);
        // sql must be non-empty here. Only one trailing semicolon is removed before the row limit
        // is applied.
        if (sql[^1] == ';')
        {
            sql = sql[..^1];
        }

        return (true, "", dbFactory.GetItemTop(sql, top));
    }

    /// <summary>
    /// 同步前先获取数据
    /// </summary>
    public async Task Sync(IEnumerable<IDictionary<string, object>> source)
    {
        await transferDatabase.SyncDatabase(GetDatabaseSetting(), source);
    }

    /// <summary>
    /// 获取数据设置
    /// </summary>
    public static DatabaseSetting? GetDatabaseSetting()
    {
        try
        {
            // When nothing is saved, a default setting is returned. Null comes back only if
            // reading the settings throws.
            return Settings.Instance.DatabaseSetting ?? new();
        }
        catch (Exception ex)
        {
            Log.Error("保存数据连接配置发生错误", ex);
            return null;
        }
    }

    public async Task<(bool Success, string Message)> SaveDatabaseSetting(DatabaseSetting databaseSetting)
    {
        // Settings are stored, and a transfer is started, only after the source passes the same
        // check used by the test button.
        var (Success, Message) = DatabaseCheck(databaseSetting.Source);
        if (Success)
        {
            Settings.Instance.DatabaseSetting = databaseSetting;
            await TransferData.Exec(false);
            return (true, string.Empty);
        }

        return (false, Message);
    }
}
