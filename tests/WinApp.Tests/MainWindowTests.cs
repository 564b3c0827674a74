using System.Reflection;
using System.Runtime.CompilerServices;
using WinApp.Common;
using WinApp.Extern.Transfer;
using WinApp.Models;
using WinApp.Service;
using WinApp.View;
using WinApp.ViewModels;

namespace WinApp.Tests;

/// <summary>
/// The main window's view models are WPF-bound in their constructors; these tests reach the
/// non-WPF members they run through objects made without those constructors.
/// </summary>
[Collection("Engine")]
public class MainWindowTests {
    [Fact]
    public async Task ACardShowsTheIconDownloadedForItsSku() {
        await TestCloud.Http.PutAsync("/files/icons/kiwi.png", new ByteArrayContent(new byte[] { 1 }));
        var kiwi = new SkuModel { SkuCode = "ICON1", SkuName = "Kiwi", SkuItemNo = "", IconUrl = TestCloud.Url + "/files/icons/kiwi.png" };
        Directory.CreateDirectory(AppConstants.IconsPath); // made by the web API's start in the app
        await TestServices.Get<TransferServer>().DownloadImg(kiwi);
        var file = Path.Combine(AppConstants.IconsPath, "kiwi.png");
        for (var i = 0; i < 50 && !File.Exists(file); i++) await Task.Delay(100);

        SkuService.SkuCache[kiwi.SkuCode] = kiwi;
        var pos = (PosWindowViewModel2)RuntimeHelpers.GetUninitializedObject(typeof(PosWindowViewModel2));
        var card = pos.CreateProductCard("ICON1");
        Assert.Equal((Path.GetFullPath(file), true), (Path.GetFullPath(card.Path), card.ImageShow));
    }

    [Fact]
    public void APermanentPriceChangeOfACountProductTotalsOnePiece() {
        var change = (ChangePriceViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ChangePriceViewModel));
        void Set(string field, object value) => typeof(ChangePriceViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(change, value);
        Set("mainWindowBase", new MainWindowBase(null, TestServices.Get<MatchingService>()));
        Set("skuModel", new SkuModel { SkuCode = "EGG", SkuName = "Egg", Price = 250, PriceUnit = PriceUnit.Count });
        // HandleForeverPrice recalculates a count-priced product's total with AddNum.
        typeof(ChangePriceViewModel).GetMethod("ComputerCount", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(change, new object[] { Constants.MessageType.AddNum });
        Assert.Equal("2.50", change.TotalPrice);
    }
}
