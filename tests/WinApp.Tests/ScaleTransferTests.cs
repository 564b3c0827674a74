using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using Google.Protobuf;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using WinApp.DBDataAccess;
using WinApp.Models;
using WinApp.ScaleTransfer;
using WinApp.Service;

namespace WinApp.Tests;

/// <summary>
/// The scale link: ScaleTransferService, created as App.OnStartup does, runs the native server
/// (stubs/ScaleTransfer) on SCALE_TRANSFER_PORT, and the tests send it length-prefixed messages.
/// </summary>
[Collection("Engine")]
public class ScaleTransferTests {
    private static readonly int Port = StartService();
    private readonly DbContext db = TestServices.Get<DbContext>();

    public ScaleTransferTests() {
        db.InitTables(); // as on every start
        Assert.True(Port > 0); // the service runs before the first message
    }

    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    private static FieldInfo Field(string name) => typeof(ScaleTransferService).GetField(name, BindingFlags.NonPublic | BindingFlags.Static)!;

    private static int StartService() {
        var port = TestApi.FreePort();
        setenv("SCALE_TRANSFER_PORT", port.ToString(), 1); // read by native code
        _ = TestServices.Provider;
        // The first message of a transfer shows the monitor popup (WPF): the tests enter after it.
        Field("FirstReceive").SetValue(null, false);
        TestServices.Get<ScaleTransferService>();
        return port;
    }

    private static PluInfo Plu(string code, string name, uint price, PluPriceUnit unit) {
        var plu = new PluInfo { Code = code, ArticleNo = "A" + code };
        if (name != null) plu.NameList.Add(name);
        if (price > 0) plu.PriceList.Add(new PluPrice { Price = price, PriceUnit = unit, PriceUnitName = "u" + code });
        return plu;
    }

    private static void Send(params PluInfo[] plus) {
        var msg = new ScaleTransferMsg { Plu = new PluBatch() };
        msg.Plu.PluList.AddRange(plus);
        var body = msg.ToByteArray();
        using var client = new TcpClient();
        for (var i = 0; !client.Connected; i++) {
            try { client.Connect(IPAddress.Loopback, Port); }
            catch (SocketException) when (i < 50) { Thread.Sleep(100); }
        }
        client.GetStream().Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)).Concat(body).ToArray());
    }

    /// <summary>
    /// A batch ends by arming the 8 s timer that shows "completed" in the popup (WPF): the test
    /// waits for it, disarms it, and imports what the batch queued.
    /// </summary>
    private async Task<Dictionary<string, SkuModel>> AwaitBatch() {
        for (var i = 0; i < 100 && Field("timer").GetValue(null) == null; i++) await Task.Delay(100);
        Assert.NotNull(Field("timer").GetValue(null));
        typeof(ScaleTransferService).GetMethod("StopTimer", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null);
        await TestImports.Drain();
        return db.Queryable<SkuModel>().ToList().ToDictionary(s => s.SkuCode);
    }

    [Fact]
    public async Task PlusBecomeSkus() {
        var service = TestServices.Get<SkuService>();
        db.Storageable(new List<SkuModel> {
            new() { SkuCode = "SK1", SkuName = "Old", Pinyin = "old", Price = 100, IconStatus = IconStatus.Configured },
            new() { SkuCode = "SK2", SkuName = "Batch", Pinyin = "batch", Price = 200 },
        }).ExecuteCommand();
        service.LoadCache();
        Settings.Instance.TransferWeightUnit = TransferWeightUnit.Default;
        Settings.Instance.IsZeroRemovedCode = true;
        var added = ViewModelLocator.ScaleMonitorViewModel.AddNum;
        try {
            var known = Plu("SK1", "梨", 300, PluPriceUnit.G1000);
            known.Pinyin = "li";
            Send(Plu(" SN1 ", "苹果", 120, PluPriceUnit.G500), Plu("SN2", "Egg", 350, PluPriceUnit.Upt100G), known,
                Plu("SK2", "Renamed", 1201, PluPriceUnit.G1000), Plu("0077", "Zero", 5, PluPriceUnit.G1),
                Plu("NONAME", null, 100, PluPriceUnit.G1), Plu("NOPRICE", "NoPrice", 0, PluPriceUnit.G1));
            var skus = await AwaitBatch();

            var n1 = skus["SN1"];
            Assert.Equal(("苹果", "A SN1 ", Utils.GetPinyinString("苹果"), 2400, PriceUnit.Weight, "u SN1 ", IconStatus.Unconfigured),
                (n1.SkuName, n1.SkuItemNo, n1.Pinyin, n1.Price, n1.PriceUnit, n1.UnitName, n1.IconStatus));
            Assert.Equal((350, PriceUnit.Count), (skus["SN2"].Price, skus["SN2"].PriceUnit)); // kept as sent
            Assert.Equal(("梨", "li", 3000, IconStatus.Unconfigured), (skus["SK1"].SkuName, skus["SK1"].Pinyin, skus["SK1"].Price, skus["SK1"].IconStatus));
            Assert.Equal(("Batch", 200), (skus["SK2"].SkuName, skus["SK2"].Price)); // a batch product
            Assert.Equal(5000, skus["77"].Price);
            Assert.False(skus.ContainsKey("0077") || skus.ContainsKey("NONAME") || skus.ContainsKey("NOPRICE"));
            Assert.Equal(added + 3, ViewModelLocator.ScaleMonitorViewModel.AddNum);

            // Per 500 g, the price doubles to per kg.
            Settings.Instance.TransferWeightUnit = TransferWeightUnit.EN_500G;
            Send(Plu("SN1", "苹果", 120, PluPriceUnit.G500));
            Assert.Equal(240, (await AwaitBatch())["SN1"].Price);
        }
        finally {
            Settings.Instance.IsZeroRemovedCode = false;
        }
    }

    [Fact]
    public async Task NothingIsQueuedWhileTransferIsOff() {
        var off = new ScaleTransferMsg { Plu = new PluBatch { PluList = { Plu("OFF1", "Off", 100, PluPriceUnit.G1000) } } }.ToByteArray();
        Settings.Instance.IsEnableScaleTransfer = false;
        var pinned = GCHandle.Alloc(off, GCHandleType.Pinned);
        try {
            ScaleTransferService.DataCallback(pinned.AddrOfPinnedObject(), off.Length);
        }
        finally {
            pinned.Free();
            Settings.Instance.IsEnableScaleTransfer = true;
        }
        // Messages are taken in order, so the first one would be in before this one.
        Send(Plu("ON1", "On", 100, PluPriceUnit.G1000));
        var skus = await AwaitBatch();
        Assert.True(skus.ContainsKey("ON1"));
        Assert.False(skus.ContainsKey("OFF1"));
    }
}
