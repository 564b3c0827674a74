using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using NORVANOR.SDK;
using Serilog;
using Solvinix.JalsaDexPb;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.Models;
using WinApp.Service;
using WinApp.View;

namespace WinApp.ViewModels;

/// <summary>
/// 设备账号：激活、套餐到期检查、切换与离开门店、升级包下载
/// </summary>
[Export]
public partial class UserInfoViewModel(SkuService skuService) : ObservableObject
{
    /// <summary>
    /// 激活码；输入或扫码得到后即向识别引擎激活设备
    /// </summary>
    [ObservableProperty]
    private string activationKey;

    /// <summary>
    /// 升级包下载进度（0-100）
    /// </summary>
    [ObservableProperty]
    private double downloadProgress;

    partial void OnActivationKeyChanged(string value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            _ = ActivateAsync(value);
        }
    }

    /// <summary>
    /// 向识别引擎激活设备，成功后重新读取设备信息
    /// </summary>
    public async Task<StatusCode> ActivateAsync(string code)
    {
        var (_, status, msg) = await AiGrpc.Instance.DeviceActivateAsync(code, Device.Instance.ShopInfo);
        if (status == StatusCode.Success)
        {
            await Utils.GetDeviceInfo();
            AppVariables.App?.Tip(AiGrpc.GetErrorPrompt(status), MsgType.Success);
        }
        else
        {
            Log.Error($"设备激活失败 {status} {msg}");
            AppVariables.App?.Tip($"{AiGrpc.GetErrorPrompt(status)} {msg}", MsgType.Error);
        }
        return status;
    }

    /// <summary>
    /// 未激活时打开激活窗口；主窗口尚未显示时由提示窗口持有
    /// </summary>
    public async Task LoginActive(Window owner)
    {
        if (Device.Instance.IsActivated)
        {
            return;
        }
        await Application.Current.Dispatcher.InvokeAsync(() => new ActivationWindow { Owner = owner.IsVisible ? owner : AppVariables.TipWindow }.ShowDialog());
    }

    /// <summary>
    /// 重新读取激活信息；未激活或已到期时提示
    /// </summary>
    public async Task IsFirstCheckPackageExpire()
    {
        await Utils.GetDeviceInfo();
        if (!Device.Instance.IsActivated)
        {
            var status = string.IsNullOrEmpty(Device.Instance.ActiveCode) ? StatusCode.ErrDeviceNotActivate : StatusCode.ErrDeviceActivateExpire;
            AppVariables.App?.Tip(AiGrpc.GetErrorPrompt(status), MsgType.Warm);
        }
    }

    /// <summary>
    /// 清理本地数据：删除下载的升级包；clearProducts 为 true 时同时清空本地商品并恢复演示数据
    /// </summary>
    public async Task CleanLocalData(Window owner, bool clearProducts)
    {
        Path.Combine(AppConstants.ApplicationData, "UpgradePath").DeleteDirectory();
        if (clearProducts)
        {
            await skuService.ClearData();
            skuService.LoadDemoData();
        }
    }

    /// <summary>
    /// 切换设备：清除激活码并重新打开激活窗口
    /// </summary>
    public async Task LeaveUser(Window owner, bool showActivation)
    {
        ActivationKey = string.Empty;
        if (showActivation)
        {
            await Application.Current.Dispatcher.InvokeAsync(() => new ActivationWindow { Owner = owner }.ShowDialog());
        }
    }

    /// <summary>
    /// 离开门店：解除门店绑定并清空本地商品
    /// </summary>
    public async Task LeaveShopAsync()
    {
        var (status, msg) = await AiGrpc.Instance.DeviceShopChangeAsync(new ShopInfo());
        if (status != StatusCode.Success)
        {
            AppVariables.App?.Tip($"{AiGrpc.GetErrorPrompt(status)} {msg}", MsgType.Error);
            return;
        }
        await Utils.GetDeviceInfo();
        await CleanLocalData(null, true);
    }

    /// <summary>
    /// 下载升级包，校验 MD5 后运行；静默更新时存入 InstallFolder，下次启动运行
    /// </summary>
    public async Task DownloadFileAsync(string url, string version, string md5, bool silent = false)
    {
        var folder = silent ? AppConstants.InstallFolder : Path.Combine(AppConstants.ApplicationData, "UpgradePath", "新点餐系统V");
        folder.CreateDirectory();
        var localPath = Path.Combine(folder, version + "_posHD.exe");
        try
        {
            await HttpUtils.DownLoadFile(url, localPath, percent => DownloadProgress = percent);
        }
        catch (Exception ex)
        {
            Log.Error($"升级包下载失败：{ex.Message}");
            return;
        }
        if (Utils.ComputeMD5HashFromFile(localPath) != md5)
        {
            Log.Error($"升级包校验失败：{localPath}");
            File.Delete(localPath);
            return;
        }
        // A silent update is run by the next start (App.OnStartup), which reads UpdateType and runs
        // the folder's last installer, so the checked one is the only installer left there.
        if (silent)
        {
            foreach (var older in Directory.GetFiles(folder, "*.exe").Where(file => Path.GetFileName(file) != Path.GetFileName(localPath)))
                File.Delete(older);
            Settings.Instance.UpdateType = UpdateType.SilentUpdate;
        }
        else
            Utils.UpdateProgram(localPath);
    }
}
