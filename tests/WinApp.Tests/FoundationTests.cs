using System.ComponentModel.DataAnnotations;
using System.Reflection;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Extern.Transfer.Domain;
using WinApp.Models;
using WinApp.Resource;

namespace WinApp.Tests;

public class FoundationTests {
    [Fact]
    public void SettingsAreWrittenToTheIniFileAndReadBack() {
        Settings.Instance.HideWindowTime = 77;
        Assert.Contains("HideWindowTime=77", File.ReadAllText(AppConstants.IniFilePath));
        Assert.Equal(77, new Settings().HideWindowTime);

        Settings.Instance.DatabaseSetting = new DatabaseSetting {
            Sql = "SELECT Code FROM goods", Source = new DatabaseSource { DbType = DbTypes.WXSqliteRC, Host = "shop.db", Password = "secret" }
        };
        Assert.DoesNotContain("secret", File.ReadAllText(AppConstants.IniFilePath));
        var read = new Settings().DatabaseSetting;
        Assert.Equal(("SELECT Code FROM goods", DbTypes.WXSqliteRC, "secret"), (read.Sql, read.Source.DbType, read.Source.Password));
    }

    [Fact]
    public void EveryEnumMemberGetsItsDisplayNameFromLanguage() {
        Utils.InitEnumDictionary();
        var types = new[] { typeof(WinApp.Common.Enums.Eancode), typeof(WinApp.Common.Enums.SegType), typeof(WinApp.Common.Enums.SegValue),
                            typeof(WinApp.Extern.Transfer.Enums.SyncCycle), typeof(WinApp.Common.Enums.WeightEnums), typeof(AppDataSourceType),
                            typeof(ActiveMode), typeof(BarcodeOutputModeEnums), typeof(AutoSyncCycle), typeof(PrinterType), typeof(SkuGetType) };
        foreach (var type in types) {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static)) {
                var display = field.GetCustomAttribute<DisplayAttribute>();
                if (display == null) continue;
                var text = Language.ResourceManager.GetString(display.Name);
                Assert.False(string.IsNullOrEmpty(text), $"{type.Name}.{field.Name}");
                var name = typeof(Utils).GetMethod(nameof(Utils.GetDisplayName))!.MakeGenericMethod(type).Invoke(null, new[] { field.GetValue(null) });
                Assert.Equal(text, name);
            }
        }
    }
}
