using System.IO.Compression;
using System.Net.Http.Json;
using Microsoft.Data.Sqlite;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using NORVANOR.SDK;
using Solvinix.JalsaDexPb;
using WinApp.Class;
using WinApp.Common;
using WinApp.DBDataAccess;
using WinApp.Extern.Transfer;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;
using WinApp.Helpers;
using WinApp.Models;
using WinApp.Service;
using WinApp.WebService;
using WinApp.WebService.Service;

namespace WinApp.Tests;

/// <summary>
/// The app's web API, started as App.InitWebService does on a free port of 127.0.0.1. The MySql
/// source is the MariaDB that .ci/run starts (winapp@127.0.0.1, database winapp_test).
/// </summary>
[Collection("Engine")]
public class WebApiTests {
    private static readonly HttpClient Http;
    private const string MariaDb = "Server=127.0.0.1;Port=3306;Uid=winapp;Password=winapp;Database=winapp_test";
    private readonly string dir = Directory.CreateTempSubdirectory("shop").FullName;

    static WebApiTests() {
        TestServices.Get<DbContext>().InitTables();
        Settings.Instance.AppHttpServerPort = TestApi.FreePort();
        Web.CreateWebServer($"http://127.0.0.1:{Device.Instance.HttpPort}/")!.RunAsync(CancellationToken.None);
        Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{Device.Instance.HttpPort}"), Timeout = TimeSpan.FromSeconds(60) };
    }

    private static async Task<JObject> Send(HttpMethod method, string path, object body = null) {
        using var request = new HttpRequestMessage(method, path) { Content = body == null ? null : JsonContent.Create(body) };
        using var response = await Http.SendAsync(request);
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }

    private static DatabaseSetting Setting(DbTypes type, string host, string password, string sql, string database = null) => new() {
        Source = new DatabaseSource { DbType = type, Host = host, Port = 3306, Username = "winapp", Password = password, Database = database },
        Field = new DatabaseField { SkuCode = "Code", SkuName = "Name", Price = "Price", PriceMethod = "Unit" },
        WeightUnitField = new WeightUnitField { PCS = "1", G500 = "2" },
        Sql = sql,
    };

    private static DatabaseSetting MySql(string password = "winapp") =>
        Setting(DbTypes.MySql, "127.0.0.1", password, "SELECT Code, Name, Price, Unit FROM goods ORDER BY Code", "winapp_test");

    private static SkuModel Stored(string code) => TestServices.Get<SkuService>().GetRecentSkus().SingleOrDefault(s => s.SkuCode == code);

    [Fact]
    public async Task DescriptionListsTheSourcesAndTheSettingIsSavedEncrypted() {
        var description = await Send(HttpMethod.Get, "/api/v1/database/description");
        Assert.Contains("WXSqliteRC", description["Data"]!["DbTypes"]!.Select(t => (string)t["Name"]));
        Assert.Contains("SkuCode", description["Data"]!["Fields"]!.Select(t => (string)t["Value"]));

        var file = Path.Combine(dir, "plain.db");
        using (var connection = new SqliteConnection("Data Source=" + file)) { connection.Open(); }
        var saved = await Send(HttpMethod.Post, "/api/v1/database/setting", Setting(DbTypes.Sqlite, file, "", "SELECT 1"));
        Assert.Equal(200, (int)saved["Code"]);
        Assert.Equal(file, (string)(await Send(HttpMethod.Get, "/api/v1/database/setting"))["Data"]!["Source"]!["Host"]);
        Assert.DoesNotContain(file, File.ReadAllText(AppConstants.IniFilePath));
    }

    [Fact]
    public async Task MySqlSourceIsCheckedPreviewedAndSynced() {
        using (var connection = new MySqlConnection(MariaDb)) {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "DROP TABLE IF EXISTS goods; CREATE TABLE goods (Code VARCHAR(20), Name VARCHAR(50), Price DECIMAL(8,2), Unit INT);"
                                  + "INSERT INTO goods VALUES ('MY1', 'Melon', 6.5, 2), ('MY2', 'Lime', 1.2, 1), ('MY3', 'Kiwi', 3, 0);";
            command.ExecuteNonQuery();
        }
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", MySql()))["Code"]);
        Assert.Equal(500, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", MySql("wrong")))["Code"]);
        Assert.Equal(2, (await Send(HttpMethod.Post, "/api/v1/database/sqlexec", MySql()))["Data"]!.Count());

        Assert.Equal(StatusCode.Success, TestEngine.Start().Code);
        try {
            await AiGrpc.Instance.AiLearningAsync(1, LearningMode.Search, new SkuInfo { Code = "MY1", Name = "?" }, null);
            await TestServices.Get<TransferDatabase>().SyncDataFromDatabase(MySql());
            // The engine holds the synced SKUs: it names the learned one as the source does.
            Assert.Equal("Melon", (await TestEngine.Recognise()).Data.SkuList[0].Name);
        }
        finally {
            TestEngine.Stop();
        }
        await TestImports.Drain();
        // Price in yuan becomes cents; a 500 g price is doubled to the kilogram; unit 1 counts pieces.
        Assert.Equal(("Melon", 1300, PriceUnit.Weight), (Stored("MY1").SkuName, Stored("MY1").Price, Stored("MY1").PriceUnit));
        Assert.Equal((120, PriceUnit.Count), (Stored("MY2").Price, Stored("MY2").PriceUnit));
    }

    [Fact]
    public async Task SqliteSourceIsCheckedAndPreviewedThroughDbFactory() {
        var file = Path.Combine(dir, "plain.db");
        using (var connection = new SqliteConnection("Data Source=" + file)) {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE goods (Code TEXT); INSERT INTO goods VALUES ('1'), ('2'), ('3');";
            command.ExecuteNonQuery();
        }
        var setting = Setting(DbTypes.Sqlite, file, "", "SELECT Code FROM goods;");
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", setting))["Code"]);
        Assert.Equal(2, (await Send(HttpMethod.Post, "/api/v1/database/sqlexec", setting))["Data"]!.Count());
    }

    [Fact]
    public async Task EncryptedSqliteSourceGoesThroughSqlite1() {
        var file = Sqlite1Tests.MakeDb(dir, "rc4", "secret");
        var setting = Setting(DbTypes.WXSqliteRC, file, "secret", "SELECT Code, Name, Price FROM goods ORDER BY Code");
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", setting))["Code"]);
        Assert.Equal(500, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", Setting(DbTypes.WXSqliteRC, file, "wrong", "")))["Code"]);
        var rows = (await Send(HttpMethod.Post, "/api/v1/database/sqlexec", setting))["Data"]!;
        Assert.Equal(new[] { "1001", "1002" }, rows.Select(r => (string)r["code"]));

        // Sync: Sqlite1 reads the saved setting and posts the rows to /api/database/sync.
        setting.Field = new DatabaseField { SkuCode = "code", SkuName = "name", Price = "price" };
        Settings.Instance.DatabaseSetting = setting;
        await TestServices.Get<TransferDatabase>().SyncDataFromDatabase(setting);
        for (var i = 0; i < 100 && System.Diagnostics.Process.GetProcessesByName("Sqlite1").Length > 0; i++) await Task.Delay(200);
        await TestImports.Drain();
        Assert.Equal(("Apple", 650), (Stored("1001").SkuName, Stored("1001").Price));
    }

    [Fact]
    public async Task RowsPostedToSyncBecomeSkus() {
        Settings.Instance.DatabaseSetting = Setting(DbTypes.WXSqlite, "shop.db", "k", "SELECT 1");
        var rows = new[] { new Dictionary<string, object> { ["Code"] = "P1", ["Name"] = "Plum", ["Price"] = 3 } };
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/database/sync", new { Code = 200, Data = rows }))["Code"]);
        await TestImports.Drain();
        Assert.Equal(("Plum", 300), (Stored("P1").SkuName, Stored("P1").Price));

        var skus = await Send(HttpMethod.Get, "/api/v1/skus");
        Assert.Contains("P1", skus["Data"]!.Select(s => (string)s["SkuCode"]));
    }

    [Fact]
    public async Task SyncTimeLogAndUnknownPaths() {
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/synctime", new { timestamp = 1, datetime = "2026-12-01 10:00:00" }))["Code"]);
        Assert.Equal("2026-12-01 10:00:00", new Settings().LastLearnDateSyncTime);
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/log/info", "a receipt line"))["Code"]);
        var unknown = await Send(HttpMethod.Get, "/api/v1/nothing");
        Assert.Equal((500, "接口不存在"), ((int)unknown["code"], (string)unknown["msg"]));
    }

    [Fact]
    public async Task NotifyBringsTheCloudProductsIn() {
        await TestCloud.Http.PostAsync("/pos/Upload", new StringContent("""[{"SkuCode":"N1","SkuName":"Nut","Barcode":"","MainVersion":1}]"""));
        var answer = await Send(HttpMethod.Post, "/api/v1/notify", new { batchId = 7, type = 1 });
        Assert.Equal(7, (long)answer["Data"]!["batchId"]);
        // CloudSyncWorker asks the cloud for the products and syncs them into the database.
        for (var i = 0; i < 50 && Stored("N1") == null; i++) {
            await Task.Delay(100);
            await TestImports.Drain();
        }
        Assert.Equal("Nut", Stored("N1").SkuName);
    }

    [Fact]
    public async Task LearnDataAndAppDataAreExportedAndImported() {
        Assert.Equal(StatusCode.Success, TestEngine.Start().Code);
        try {
            await AiGrpc.Instance.AiLearningAsync(1, LearningMode.Search, new SkuInfo { Code = "L1", Name = "Leek" }, null);
            var learnData = await Http.GetByteArrayAsync("/api/v1/learndata");
            Assert.NotEmpty(learnData);

            using var request = new HttpRequestMessage(HttpMethod.Get, "/api/v1/appdata") { Content = JsonContent.Create(new ExportOptionsStruct(true, false, true, true)) };
            var zip = Path.Combine(dir, "appdata.zip");
            File.WriteAllBytes(zip, await (await Http.SendAsync(request)).Content.ReadAsByteArrayAsync());
            using (var archive = ZipFile.OpenRead(zip)) {
                Assert.Equal(new[] { "LearnData.bin", "OneSDK.ini", "zhjdb.full" }, archive.Entries.Select(e => e.Name).Order());
            }

            await AiGrpc.Instance.LearnDataClearAsync();
            await TestServices.Get<ImportHelper>().ImportDataAsync(zip, LearnDataImportMode.Full);
            Assert.NotEmpty(AiGrpc.Instance.SkuFeatQueryImage(new SkuInfo { Code = "L1" }).reply.Data.FeatImgList);
            Assert.True(File.Exists(Path.Combine(AppConstants.AppFolder, "zhjdb.full")));
        }
        finally {
            TestEngine.Stop();
        }
    }

    [Fact]
    public async Task SyncTimerFollowsTheCycleAndPullDataStopsAtTheActivationGate() {
        Settings.Instance.DatabaseSetting = MySql();
        Settings.Instance.SyncCycle = SyncCycle.Every5M;
        await TransferData.Exec();
        var timer = (TransferDatabaseTimer)typeof(TransferData).GetField("databaseTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.GetValue(null)!;
        Assert.Equal((true, 300000.0), (timer.Enabled, timer.Interval));
        timer.Stop();

        // Not activated: no pull reaches the source, so its new row is not imported.
        Assert.False(Device.Instance.IsActivated);
        using (var connection = new MySqlConnection(MariaDb)) {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE IF NOT EXISTS goods (Code VARCHAR(20), Name VARCHAR(50), Price DECIMAL(8,2), Unit INT); INSERT INTO goods VALUES ('GATE', 'Gate', 1, 0);";
            command.ExecuteNonQuery();
        }
        await TransferData.PullData(SkuSourceType.Scheduled);
        SkuService.SkuSyncToDB(new SkuModel { SkuCode = "after-gate", SkuName = "x", Pinyin = "x" });
        await TestImports.Drain();
        Assert.Null(Stored("GATE"));
    }

    [Fact]
    public async Task MistakesAnswerAMessage() {
        var noHost = await Send(HttpMethod.Post, "/api/v1/database/check", Setting(DbTypes.MySql, "", "", ""));
        Assert.Equal("连接地址不能为空", (string)noHost["Message"]);

        var sqlite1 = DatabaseService.Sqlite1Path;
        File.Move(sqlite1, sqlite1 + ".away");
        try {
            var missing = await Send(HttpMethod.Post, "/api/v1/database/check", Setting(DbTypes.WXSqlite, "shop.db", "k", ""));
            Assert.Equal("响应超时", (string)missing["Message"]);
        }
        finally {
            File.Move(sqlite1 + ".away", sqlite1);
        }
        var file = Sqlite1Tests.MakeDb(dir, "chacha20", "k");
        Assert.Equal(200, (int)(await Send(HttpMethod.Post, "/api/v1/database/check", Setting(DbTypes.WXSqlite, file, "k", "")))["Code"]);
    }
}
