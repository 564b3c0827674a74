/*
 * Provides the application's local SQLite store through SqlSugar, pointed at win.dat in the
 * application data folder, with hooks that log each statement's timing and any errors with
 * parameters inlined. InitTables creates the model tables, then ensures a table named by today's
 * date exists, recycling the one from 14 days earlier by emptying and renaming it, or else
 * creating it.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Serilog;
using SqlSugar;
using WinApp.Common;
using WinApp.Models;

namespace WinApp.DBDataAccess
{
    [Export(Type = DependencyType.Transient)]
    public class DbContext : SqlSugarClient
    {
        /// <summary>
        /// ReadWriteCreate creates the file if it is missing; configAction runs after the logging
        /// hooks are set, so it can replace them.
        /// </summary>
        public DbContext(Action<SqlSugarClient>? configAction = null)
            : base(
                new ConnectionConfig()
                {
                    ConnectionString = new SqliteConnectionStringBuilder(
                        $"Data Source={Path.Combine(AppConstants.ApplicationData, "win.dat")}")
                    {
                        Mode = SqliteOpenMode.ReadWriteCreate,
                        Password = "YOUR_DB_PASSWORD"
                    }.ToString(),
                    DbType = DbType.Sqlite,
                    InitKeyType = InitKeyType.Attribute,
                    IsAutoCloseConnection = true,
                    MoreSettings = new ConnMoreSettings()
                    {
                        IsWithNoLockQuery = true
                    }
                }, db =>
                {
                    var logger = Log.Logger;
                    // Shared by both hooks: OnLogExecuting starts it and OnLogExecuted reads its
                    // elapsed time.
                    Stopwatch? stopwatch = null;
                    db.Aop.OnLogExecuting = (sql, paramters) => { stopwatch = Stopwatch.StartNew(); };
                    db.Aop.OnLogExecuted = (sql, paramters) =>
                    {
                        // Whitespace runs become single spaces so the logged SQL sits on one line.
                        sql = string.Join(" ", sql.Split([' ', '\r', '\n', '\t'], StringSplitOptions.RemoveEmptyEntries));
                        // Descending name order replaces @p10 before @p1; otherwise replacing @p1
                        // first would turn @p10 into 'value'0.
                        foreach (var p in paramters.OrderByDescending(q => q.ParameterName))
                        {
                            sql = sql.Replace(p.ParameterName, $"'{p.Value}'");
                        }

                        logger.Debug($"执行耗时 {stopwatch!.ElapsedMilliseconds} ms, SQL: {sql}");
                    };
                    db.Aop.OnError = ex =>
                    {
                        // Failed SQL is flattened and filled in with parameter values the same way
                        // before being logged.
                        ex.Sql = string.Join(" ",
                            ex.Sql.Split([' ', '\r', '\n', '\t'], StringSplitOptions.RemoveEmptyEntries));
                        foreach (var p in ((SugarParameter[])ex.Parametres).OrderByDescending(q => q.ParameterName))
                        {
                            ex.Sql = ex.Sql.Replace(p.ParameterName, $"'{p.Value}'");
                        }

                        logger.Error($"{ex.Sql} {ex}");
                    };
                    configAction?.Invoke(db);
                })
        {
        }

        /// <summary>
        /// 初始化库表
        /// </summary>
        public void InitTables()
        {
            // Runs outside the try, so a failure here reaches the caller.
            this.CodeFirst.InitTables(
                typeof(SkuModel),
                typeof(SettingsModel),
                typeof(ReportModel)
            );
            try
            {
                // AppVariables.DayCurTable is set before the checks, so it holds today's name even
                // if they fail.
                var dayTableName = DateTime.Now.ToString("yyyyMMdd");
                AppVariables.DayCurTable = dayTableName;
                var previousDayTableName = DateTime.Now.AddDays(-14).ToString("yyyyMMdd");
                var tables = DbMaintenance.GetTableInfoList();
                // Name matching is case-insensitive; an existing table for today means repeat
                // calls on the same day change nothing.
                if (tables.Exists(x => x.Name.Equals(dayTableName, StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }

                if (tables.Exists(x => x.Name.Equals(previousDayTableName, StringComparison.OrdinalIgnoreCase)))
                {
                    // Emptying and renaming reuses the old table's schema rather than running
                    // CREATE TABLE.
                    var sql = $"DELETE FROM [{previousDayTableName}]; ALTER TABLE [{previousDayTableName}] RENAME TO [{dayTableName}]";
                    Ado.ExecuteCommand(sql);
                }
                else
                {
                    CreateDayTable(dayTableName);
                }
            }
            catch (Exception ex)
            {
                // Day-table errors are logged and swallowed.
                Log.Error($"初始化库表时出错 {ex}");
            }
        }

        private void CreateDayTable(string tableName)
        {
            // Number is the bigint primary key and every other column is nullable.
            var sql = @"CREATE TABLE [" + tableName + @"] (
  ""Number"" bigint NOT NULL,
  ""Uuid"" TEXT NULL,
  ""PackNumber"" bigint NULL,
  ""BarCode"" TEXT NULL,
  ""ProductId"" bigint NULL,
  ""ProNumber"" bigint NULL,
  ""TproNumber"" bigint NULL,
  ""ToName"" TEXT NULL,
  ""ToCompany"" TEXT NULL,
  ""ToAddress"" TEXT NULL,
  ""ToPhone"" TEXT NULL,
  ""Weight"" REAL NULL,
  ""TWeight"" REAL NULL,
  ""AlreadyDynamicWeight"" INTEGER NULL,
  ""DynamicWeight"" TEXT NULL,
  ""Length"" INTEGER NULL,
  ""Width"" INTEGER NULL,
  ""Height"" INTEGER NULL,
  ""SendCode"" INTEGER NULL,
  ""IsProcess"" INTEGER NULL,
  ""ProcessInfo"" TEXT NULL,
  ""ProcessTime"" datetime NULL,
  ""CTime"" datetime NULL,
  ""Code"" TEXT NULL,
  PRIMARY KEY (""Number"")
)";
            Ado.ExecuteCommand(sql);
        }
    }
}
