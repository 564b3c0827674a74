using Microsoft.Data.Sqlite;
using NORVANOR.SDK;
using SkuSearch;
using Solvinix.JalsaDexPb;
using WinApp.Common;
using WinApp.DBDataAccess;
using WinApp.Models;
using WinApp.Service;
using WinApp.View;
using WinApp.ViewModels;

namespace WinApp.Tests;

/// <summary>The local database (win.dat under the tests' own data folder) through the app's services.</summary>
[Collection("Engine")]
public class LocalDatabaseTests {
    private readonly DbContext db = TestServices.Get<DbContext>();
    private readonly SkuService service = TestServices.Get<SkuService>();

    public LocalDatabaseTests() => db.InitTables(); // as on every start

    private static SkuModel Sku(string code, string name) => new() { SkuCode = code, SkuName = name, Pinyin = name.ToLower() };

    [Fact]
    public void InitTablesCreatesTheTablesAndDemoDataIsStored() {
        SqliteConnection.ClearAllPools();
        File.Delete(AppConstants.DatabasePath);
        db.InitTables();
        Assert.Subset(db.DbMaintenance.GetTableInfoList().Select(t => t.Name).ToHashSet(), new HashSet<string> { "SkuModel", "SettingsModel", "ReportModel", DateTime.Now.ToString("yyyyMMdd") });

        service.LoadDemoData();
        var stored = service.GetRecentSkus().Select(s => s.SkuCode).ToList();
        Assert.All(AppVariables.DemoData, demo => Assert.Contains(demo.SkuCode, stored));
        Assert.All(AppVariables.DemoData, demo => Assert.Contains(demo.SkuCode, SkuService.SkuCache.Keys));
    }

    [Fact]
    public async Task ImportedSkusAreUpsertedByCode() {
        SkuService.SkuSyncToDB(Sku("I1", "v1"));
        SkuService.SkuSyncToDB(Sku(" I2 ", "v1")); // codes are trimmed
        await TestImports.Drain();
        SkuService.SkuSyncToDB(Sku("I1", "v2"));
        await TestImports.Drain();

        var imported = service.GetRecentSkus().Where(s => s.SkuCode[0] == 'I').OrderBy(s => s.SkuCode).ToList();
        Assert.Equal(new[] { ("I1", "v2"), ("I2", "v1") }, imported.Select(s => (s.SkuCode, s.SkuName)));
    }

    [Fact]
    public async Task MarkIconAndClearActOnTheStoredSku() {
        var ai = AiGrpc.Instance;
        Assert.Equal(StatusCode.Success, TestEngine.Start().Code);
        try {
            var melon = Sku("M1", "Melon");
            melon.Status = SkuStatus.TemporaryLock;
            db.Storageable(melon).ExecuteCommand();
            service.LoadCache();
            await SkuService.SetSkuAvailable(new[] { melon });
            await ai.AiLearningAsync(1, LearningMode.Search, new SkuInfo { Code = "M1", Name = "Melon" }, null);

            await service.MarkSku("M1");
            Assert.Equal(SkuStatus.Normal, db.Queryable<SkuModel>().First(s => s.SkuCode == "M1").Status);
            // The engine now recognises the SKU, which it left out while it was locked.
            Assert.Equal("M1", (await TestEngine.Recognise()).Data.SkuList[0].Code);

            // A new icon is stored; its upload waits behind the activation gate.
            await service.UpdateSkuIcon("M1", "", "/icons/m1.png");
            await Task.Delay(500);
            var stored = db.Queryable<SkuModel>().First(s => s.SkuCode == "M1");
            Assert.Equal((IconStatus.Configured, "/icons/m1.png", SourceType.Manual), (stored.IconStatus, stored.IconPath, stored.SourceType));
            Assert.False(Device.Instance.IsActivated);
            Assert.Empty(stored.IconUrl);

            await service.ClearData();
            Assert.Empty(service.GetRecentSkus());
            Assert.Empty(SkuService.SkuCache);
        }
        finally {
            TestEngine.Stop();
        }
    }

    [Fact]
    public void SearchRunsOverTheIndexedSkus() {
        db.Storageable(new List<SkuModel> { Sku("S1", "Apple"), Sku("S2", "Banana") }).ExecuteCommand();
        service.LoadCache();
        var searcher = SkuSearchIndex.GetInstance().Searcher;
        Assert.Equal(SkuService.SkuCache.Count, searcher.IndexReader.NumDocs);
        var indexed = Enumerable.Range(0, searcher.IndexReader.MaxDoc).SelectMany(d => searcher.Doc(d).Fields.Select(f => f.GetStringValue()));
        Assert.Contains("S1", indexed);

        // The field names and wildcards are StringLookup placeholders, so nothing matches.
        Assert.Empty(SkuService.Search("apple"));
        Assert.Empty(SkuService.Search(""));
    }

    [Fact]
    public async Task SalesAreCountedInTodaysReportAndTheNewestTenListed() {
        var reports = TestServices.Get<ReportService>();
        var today = DateTime.Now.Date;
        var before = await reports.GetCurrentReport(today) ?? new ReportModel();
        // The main window's sale steps (MarkSelectedSku, then RefreshCheckedItemSum); its view
        // model is WPF, and the report row does not read it.
        var sale = new MainWindowBase(null, TestServices.Get<MatchingService>());
        AppVariables.LastRecognizedSku = new() { new SkuInfo { Code = "R1" }, new SkuInfo { Code = "R2" } };
        var sales = new[] { ("R1", 250), ("R2", 120), ("R9", 5) };
        for (var i = 0; i < sales.Length; i++) {
            sale.MarkSelectedSku(Sku(sales[i].Item1, "sold"), 1, sales[i].Item2);
            sale.RefreshCheckedItemSum();
            for (var wait = 0; wait < 50 && (await reports.GetCurrentReport(today))?.TotalCount != before.TotalCount + i + 1; wait++) await Task.Delay(100);
        }
        var day = await reports.GetCurrentReport(today);
        // R1 and R2 were candidates, R1 the first; R9 was not recognised.
        Assert.Equal((3, 375, 2, 1), (day.TotalCount - before.TotalCount, day.Amount - before.Amount, day.Count - before.Count, day.NO1Count - before.NO1Count));

        foreach (var i in Enumerable.Range(1, 11)) await reports.SaveReport(new ReportModel { Date = today.AddDays(-i), TotalCount = 1 });
        var list = TestServices.Get<ReportWindowViewModel>();
        await list.LoadReportsAsync();
        Assert.Equal(Enumerable.Range(0, 10).Select(i => today.AddDays(-i).ToString("yyyy-MM-dd")), list.Model.Select(r => r.Date));
        Assert.Equal($"{day.Amount / 100m:0.00}", list.Model[0].Amount);
    }
}
