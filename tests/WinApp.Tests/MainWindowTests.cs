using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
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
    public void ANewPageOfCardsShowsTheEditToggleAndTheSelectTip() {
        Settings.Instance.IsShowEditButton = true;
        var pos = (PosWindowViewModel2)RuntimeHelpers.GetUninitializedObject(typeof(PosWindowViewModel2));
        // A page turn assigns a new collection (PageTurnUtils), which raises no CollectionChanged.
        pos.CurProductCards = new ObservableCollection<ProductionCardModel> { new() { Code = "P1" } };
        Assert.Equal((true, WinApp.Resource.Language.TipWindowHint_SelectProduct), (pos.IsShowEditButton, pos.AppOperateTipInfo));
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

    [Fact]
    public void PagesAreCountedFromOneAsTheirCallersTurnThem() {
        ObservableCollection<int> page = new();
        int index;
        // A search (StudyProductListViewModel) sets index 0 and moves to the next page: page 1.
        var three = Enumerable.Range(1, 3).ToList();
        index = 0;
        page = PageTurnUtils.GetNextPage(three, page, 6, 1, ref index, false);
        Assert.Equal((1, 3), (index, page.Count));
        Assert.Same(page, PageTurnUtils.GetNextPage(three, page, 6, 1, ref index, false)); // no page 2

        var thirteen = Enumerable.Range(1, 13).ToList();
        index = 0;
        var seen = new List<(int, int)>();
        for (var i = 0; i < 4; i++) { page = PageTurnUtils.GetNextPage(thirteen, page, 6, 3, ref index, false); seen.Add((index, page[0])); }
        for (var i = 0; i < 3; i++) { page = PageTurnUtils.GetPreviousPage(thirteen, page, 6, 3, ref index); seen.Add((index, page[0])); }
        Assert.Equal(new[] { (1, 1), (2, 7), (3, 13), (3, 13), (2, 7), (1, 1), (1, 1) }, seen);

        // A refresh keeps the current page: 0 (PosWindowViewModel2's new list) is the first, the
        // page count (StudiedProductViewModel's newly learned image) the last, past it the last.
        foreach (var (from, to, first) in new[] { (0, 1, 1), (3, 3, 13), (5, 3, 13) }) {
            index = from;
            page = PageTurnUtils.GetNextPage(thirteen, page, 6, 3, ref index, true);
            Assert.Equal((to, first), (index, page[0]));
        }
    }
}
