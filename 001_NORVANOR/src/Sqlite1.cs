/*
 * Runs one database request from the command line and reports the result to a local HTTP server.
 * Main parses the port, command and setting options. The handler takes the setting JSON from the
 * option or fetches it, opens the database file named by Source.Host with the cipher given by
 * DbType, and runs either the check or the SQL. It then posts a serialized Result to a path chosen
 * from the uri table. Every log line is also forwarded to the same server.
 */
using System.CommandLine;
using System.Runtime.CompilerServices;
using System.Text.Json;
using NORVANOR.Plugins.Sqlite;
using NORVANOR.Plugins.Sqlite.Domain;
using NORVANOR.Plugins.Sqlite.Tools;
using NORVANOR.Sqlitex;

public class Sqlite1 {
    private static Task task;

    /// <summary>
    ///   <para>Main entry point for the application.</para>
    /// </summary>
    /// <param name="args">Command lines arguments.</param>
    public static async Task<int> Main(string[] args) {
        var port = new Option<int>(new[] { "--port", "-p" },
                                   getDefaultValue: () => 16890,
                                   description: "App port") { IsRequired = true };
        var command = new Option<string>(new[] { "--command", "-c" },
                                         getDefaultValue: () => string.Empty,
                                         description: "App Command") { IsRequired = false };
        var setting = new Option<string>(new[] { "--setting", "-s" },
                                         getDefaultValue: () => string.Empty,
                                         description: "Sql Setting") { IsRequired = false };
        var rootCommand = new RootCommand("") { command, port, setting };
        rootCommand.SetHandler((command, port, setting) => {
            // Set before any logging, because Log and the callbacks build their addresses from it.
            Settings.Url = $"http://127.0.0.1:{port}";
            // An empty --setting option means the setting JSON is fetched from the server instead.
            var setString = string.IsNullOrEmpty(setting) ? Utils.HttpGet(Settings.Url + $"/api/database/temp/setting") : setting;
            if (string.IsNullOrEmpty(setString)) {
                Log.Error($"setString is empty...");
                return;
            }

            DatabaseSetting databaseSetting = null;
            try {
                // Deserialization is case-sensitive by default, so the JSON names must match Sql,
                // Source, Host and the rest exactly.
                databaseSetting = JsonSerializer.Deserialize<DatabaseSetting>(setString);
                if (databaseSetting == null || databaseSetting.Source == null) {
                    Log.Error($"DatabaseSetting or Source is null");
                    return;
                }
            }
            catch (Exception ex) {
                Log.Error($"DatabaseSetting Deserialize Error:{ex}");
                return;
            }

            Log.Information($"WxSqlite " + command + " start.... ");

            var responseStr = string.Empty;
            // Host is treated as a local file path; a missing file skips opening entirely.
            if (File.Exists(databaseSetting.Source.Host)) {
                // DbType is cast straight to Cipher; values outside the enum leave the connection
                // closed.
                var wxSqlite = new WxSqlite((NORVANOR.Sqlitex.WxSqlite.Cipher)databaseSetting.Source.DbType, "Data Source=" + databaseSetting.Source.Host, databaseSetting.Source.Password);

                if (wxSqlite.IsOpen) {
                    switch (command) {
                        case "web.check":
                            try {
                                // The query only proves the key works; its rows are discarded and
                                // a success carries null data.
                                wxSqlite.Exec("SELECT COUNT(*) FROM sqlite_master;");
                                responseStr = JsonSerializer.Serialize(new Result<List<Dictionary<string, object>>>(200, null, ""));
                            }
                            catch (Exception ex) {
                                responseStr = JsonSerializer.Serialize(new Result<List<Dictionary<string, object>>>(500, null, ex.Message));
                            }
                            break;
                        case "web.sqlexec":
                        // Any unrecognized command, including the empty default, runs the
                        // configured SQL.
                        default:
                            try {
                                var dictionaries = wxSqlite.Exec(databaseSetting.Sql);
                                Log.Information($"Command:{command}, Count: {dictionaries.Count}");
                                responseStr = JsonSerializer.Serialize(new Result<List<Dictionary<string, object>>>(200, dictionaries, ""));
                                // A successful run under any other command is reported to the sync
                                // endpoint instead.
                                if (command != "web.sqlexec") {
                                    command = "sync";
                                }
                            }
                            catch (Exception ex) {
                                responseStr = JsonSerializer.Serialize(new Result<List<Dictionary<string, object>>>(500, null, ex.Message));
                            }
                            break;
                    }
                }
                else {
                    responseStr = JsonSerializer.Serialize(ConnectError);
                }
            }
            else {
                // This edits the single static error object before it is serialized.
                ConnectError.Message = "Database File Not Found!!!";
                responseStr = JsonSerializer.Serialize(ConnectError);
            }

            //接口回调
            var asyncResultHttp = Utils.HttpPost(Settings.Url + uri[command], null, responseStr ?? "");
            Log.Information(" responseStr: " + asyncResultHttp);
            Log.Information($"done....");
        }, command, port, setting);
        return await rootCommand.InvokeAsync(args);
    }

    /// <summary>
    /// One shared failure result, reused by both error branches.
    /// </summary>
    private static Result<List<Dictionary<string, object>>> ConnectError = new Result<List<Dictionary<string, object>>>(500, null, "数据库连接失败");

    /// <summary>
    /// Maps each command name to the callback path that receives its result.
    /// </summary>
    static Dictionary<string, string> uri = new Dictionary<string, string> { { "web.check", "/api/database/temp/check" }, { "web.sqlexec", "/api/database/temp/sqlexec" }, { "sync", "/api/database/sync" } };
}
