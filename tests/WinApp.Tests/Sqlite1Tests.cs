using System.Diagnostics;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using NORVANOR.Sqlitex;

namespace WinApp.Tests;

/// <summary>
/// Sqlite1 runs as its own process, as the app starts it, against a file made here with
/// sqlite3mc; a listener on 127.0.0.1 stands in for the app's web API.
/// </summary>
public class Sqlite1Tests : IDisposable {
    private readonly string dir = Directory.CreateTempSubdirectory("sqlite1").FullName;
    private readonly TestApi api = new();

    public void Dispose() {
        api.Dispose();
        Directory.Delete(dir, true);
    }

    private string MakeDb(string cipher, string key) => MakeDb(dir, cipher, key);

    /// <summary>An encrypted shop database (goods: Code, Name, Price) made with sqlite3mc.</summary>
    internal static string MakeDb(string dir, string cipher, string key) {
        var path = Path.Combine(dir, cipher + ".db");
        using var connection = new SqliteConnection("Data Source=" + path);
        connection.Open();
        var command = connection.CreateCommand();
        command.CommandText = $"PRAGMA cipher = '{cipher}'; PRAGMA key = '{key}';"
                              + "CREATE TABLE goods (Code TEXT, Name TEXT, Price REAL);"
                              + "INSERT INTO goods VALUES ('1001', 'Apple', 6.5), ('1002', 'Pear', 4.0);";
        command.ExecuteNonQuery();
        return path;
    }

    private static string Setting(int dbType, string host, string key, string sql = "SELECT Code, Name FROM goods ORDER BY Code") =>
        JsonSerializer.Serialize(new { Sql = sql, Source = new { DbType = dbType, Host = host, Password = key } });

    private int Run(params string[] args) {
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Sqlite1.dll"));
        foreach (var arg in args.Concat(new[] { "--port", api.Port.ToString() })) start.ArgumentList.Add(arg);
        start.Environment["LD_LIBRARY_PATH"] = AppContext.BaseDirectory;
        using var process = Process.Start(start);
        process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(30000));
        return process.ExitCode;
    }

    private JsonElement Posted(string path) => JsonDocument.Parse(api.Posts[path]).RootElement;

    [Fact]
    public void CheckPostsCode200WithTheRightKeyAnd500WithAWrongOne() {
        var path = MakeDb("rc4", "secret");
        Run("--command", "web.check", "--setting", Setting(41, path, "secret"));
        Assert.Equal(200, Posted("/api/database/temp/check").GetProperty("Code").GetInt32());

        Run("--command", "web.check", "--setting", Setting(41, path, "wrong"));
        Assert.Equal(500, Posted("/api/database/temp/check").GetProperty("Code").GetInt32());
    }

    [Fact]
    public void SqlExecPostsTheRowsWithLowerCasedColumns() {
        var path = MakeDb("rc4", "secret");
        Run("--command", "web.sqlexec", "--setting", Setting(41, path, "secret"));
        var data = Posted("/api/database/temp/sqlexec").GetProperty("Data");
        Assert.Equal(2, data.GetArrayLength());
        Assert.Equal("1001", data[0].GetProperty("code").GetString());
        Assert.Equal("Pear", data[1].GetProperty("name").GetString());
    }

    [Fact]
    public void AnyOtherCommandPostsTheRowsToSync() {
        var path = MakeDb("rc4", "secret");
        Run("--command", "pull", "--setting", Setting(41, path, "secret", "SELECT Price FROM goods WHERE Code = '1001'"));
        var result = Posted("/api/database/sync");
        Assert.Equal(200, result.GetProperty("Code").GetInt32());
        Assert.Equal(6.5, result.GetProperty("Data")[0].GetProperty("price").GetDouble());

        // A join that names the same column twice keeps the first.
        Run("--command", "pull", "--setting", Setting(41, path, "secret", "SELECT h.Price, g.Code AS PRICE FROM goods g JOIN goods h ON h.Code = '1002' WHERE g.Code = '1001'"));
        Assert.Equal(4.0, Posted("/api/database/sync").GetProperty("Data")[0].GetProperty("price").GetDouble());
    }

    [Fact]
    public void ChaChaFileOpensAndReads() {
        var path = MakeDb("chacha20", "secret");
        Run("--command", "web.sqlexec", "--setting", Setting(42, path, "secret"));
        var result = Posted("/api/database/temp/sqlexec");
        Assert.Equal(200, result.GetProperty("Code").GetInt32());
        Assert.Equal("Apple", result.GetProperty("Data")[0].GetProperty("name").GetString());
    }

    [Fact]
    public void WithoutSettingTheSettingsComeFromTheApi() {
        api.SettingJson = Setting(41, MakeDb("rc4", "secret"), "secret");
        Run("--command", "web.sqlexec");
        Assert.Equal(2, Posted("/api/database/temp/sqlexec").GetProperty("Data").GetArrayLength());
    }

    [Fact]
    public void MissingFileIsReportedAndNotCreated() {
        var path = Path.Combine(dir, "missing.db");
        Run("--command", "web.check", "--setting", Setting(41, path, "secret"));
        var result = Posted("/api/database/temp/check");
        Assert.Equal(500, result.GetProperty("Code").GetInt32());
        Assert.Equal("Database File Not Found!!!", result.GetProperty("Message").GetString());
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void NoSettingAndNoApiPostsNothingAndEndsNormally() {
        api.Dispose();
        Assert.Equal(0, Run("--command", "web.check"));
    }
}
