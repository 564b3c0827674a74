using System.Runtime.CompilerServices;
using WinApp.Class;
using WinApp.ViewModels;

namespace WinApp.Tests;

/// <summary>
/// SettingViewModel is WPF-bound in its constructor; the till choice is reached through an object
/// made without it.
/// </summary>
[Collection("Engine")]
public class SettingWindowTests {
    [Fact]
    public void ChoosingATillStoresItBeforeAnyErpListIsParsed() {
        var setting = (SettingViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingViewModel));
        // The settings load sets ErpHandlerType first; an id with no stored ERP entry keeps the id.
        setting.ErpHandlerType = "7";
        Assert.Equal(7, Settings.Instance.ErpHandlerType);
    }
}
