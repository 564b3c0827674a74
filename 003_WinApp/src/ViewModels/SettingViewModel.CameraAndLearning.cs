/*
 * Manages the settings camera preview and pulls learning data, icons and SKU master data from the
 * configured server. OpenCameraAsync enumerates cameras through the AI gRPC service, then starts
 * fetching frames right away and again on each autoSyncTimer tick, all through
 * RefreshCameraSettings. That method swaps each new frame into latestFrame, shows it, and while
 * isSettingsDirty is set, scans it for a barcode to fill an empty activation key. The upgrade
 * methods fetch data over HTTP on ports 18088, 8091 and 8093 of the same host, then import it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Google.Protobuf;
using Serilog;
using Solvinix.JalsaDexPb;
using System;
using System.IO;
using System.Reflection.Metadata;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NORVANOR.SDK;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Controls;
using WinApp.Helpers;
using WinApp.Models;
using WinApp.Properties;
using WinApp.Service;
using ZXing;

namespace WinApp.ViewModels;

public partial class SettingViewModel : ObservableObject
{
    /// <summary>
    /// If enumeration fails, the method returns false before changing the timer, the token source
    /// or isSettingsDirty.
    /// </summary>
    public async Task<bool> OpenCameraAsync()
    {
        // 初始化摄像头
        var (reply, status, statusMessage) = await AiGrpc.Instance.CameraEnumAsync();

        if (status != StatusCode.Success)
        {
            AppVariables.App.Tip(Properties.Resources.OpenDeviceFail, MsgType.Error);
            return false;
        }
        
        // While this flag is set, RefreshCameraSettings scans each frame for a barcode.
        isSettingsDirty = true;

        //停止之前的事件和任务
        cancellationTokenSource.Cancel();

        //订阅事件
        autoSyncTimer.Elapsed += OnRefreshTimerElapsed;
        autoSyncTimer.Start();
        
        // 继续执行取图任务
        cancellationTokenSource = new CancellationTokenSource();
        // Fetches one frame at once instead of waiting for the first timer tick.
        Task.Run(RefreshCameraSettings, cancellationTokenSource.Token);

        return true;
    }

    private void OnRefreshTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) => RefreshCameraSettings();

    /// <summary>
    /// 清零数据检查同步数据
    /// </summary>
    public async void ClearDataAsync()
    {
        Log.Information("开始清零数据");
        // Clearing is awaited before demo data is loaded, so the clear does not remove the demo
        // rows.
        await skuService.ClearData();
        skuService.LoadDemoData();
        AppVariables.App.Tip(Properties.Resources.ClearSuccess, MsgType.Success);
    }

    /// <summary>
    /// 本地升级学习数据
    /// </summary>
    public async Task LearningDataAsync()
    {
        try
        {
            Log.Information("开始加载本地学习数据加载...");
            AppVariables.App.Tip(Properties.Resources.LocalUpgradeStart, MsgType.Info);
            var getLearnDataServerIPAddress = "http://" + Settings.Instance.LearnDataServerIPAddress.Trim() + ":18088";
            string zipFilePath = Path.Combine(Path.GetTempPath(), "download.zip"); // 下载的 ZIP 文件路径

            // Removes any archive left from an earlier run before the new download writes to the
            // same temp path.
            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }
            // The product-and-icons flag fills both the second and third positions, and the last
            // is always false.
            var exportOptions = new ExportOptionsStruct(IsLearnDataOpened, IsProductAndIconsOpened, IsProductAndIconsOpened, false);

            //保存zip到本地
            await HttpUtils.DownloadExport(getLearnDataServerIPAddress, zipFilePath, exportOptions, 600);

            // A checked new-product box selects IncrSku; otherwise IncrFeat is used.
            var mode = IsNewProductChecked ? LearnDataImportMode.IncrSku : LearnDataImportMode.IncrFeat;
            await ServiceLocator.GetRequiredService<ImportHelper>().ImportDataAsync(zipFilePath, mode);

            AppVariables.App.Tip(Properties.Resources.LocalUpgradeComplete, MsgType.Info);
            Log.Information("加载本地学习数据完成...");
            zipFilePath = null;
        }
        catch (Exception ex)
        {
            // Any failure in the download or the import ends up here; only the exception message
            // is logged.
            AppVariables.App.Tip(Properties.Resources.LocalUpgradeFail, MsgType.Error);
            Log.Error($"加载本地学习数据失败={ex.Message}");
        }
    }

    /// <summary>
    /// 云端升级学习数据
    /// </summary>
    public async Task CloudLearningDataAsync()
    {
        try
        {
            var getLearnDataServerIPAddress = "http://" + Settings.Instance.LearnDataServerIPAddress.Trim() + ":18088";

            AppVariables.App.Tip(Properties.Resources.CloudUpgradeSuccess, MsgType.Success);

            // A null body means the server had nothing to import, so the method returns before
            // calling gRPC.
            var zipData = await HttpUtils.HttpGet(getLearnDataServerIPAddress, 600);
            if (zipData == null)
            {
                AppVariables.App.Tip(Properties.Resources.MsgCloudLearnNull, MsgType.Success);
                Log.Information("云端集群数据为空");
                return;
            }

            // Unlike the local path, the archive stays in memory and is copied into a protobuf
            // ByteString for the gRPC call.
            var zipFileData = ByteString.CopyFrom(zipData);
            var mode = IsNewProductChecked ? LearnDataImportMode.IncrSku : LearnDataImportMode.IncrFeat;
            var (status, message) = await AiGrpc.Instance.LearnDataImportAsync(zipFileData, mode);

            if (status == StatusCode.Success)
            {
                AppVariables.App.Tip(Properties.Resources.CloudUpgradeComplete, MsgType.Success);
                Log.Information("加载云端学习数据完成...");
            }
            else
            {
                AppVariables.App.Tip(Properties.Resources.MsgCloudLearnFail, MsgType.Success);
                Log.Information($"加载云端学习数据失败{message}");
            }
        }
        catch (Exception ex)
        {
            Log.Error($"加载云端学习数据失败：{ex}");
        }
    }
    
    /// <summary>
    /// 发送请求以推送配置文件
    /// </summary>
    public async Task CloudConfigUpdateAsync()
    {
        try
        {
            // Resolves SkuService from the Ioc container and clears its demo data before real
            // master data is synced.
            var skuService= CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<SkuService>();
            skuService.ClearDemoData();

            //请求配置数据
            AppVariables.App.Tip(Properties.Resources.CloudUpgradeSuccess, MsgType.Success);
            // Icons come from port 8091 and are extracted into AppConstants.IconsPath.
            var getLearnDataServerIPAddress = "http://" + Settings.Instance.LearnDataServerIPAddress.Trim() + ":8091";
            var zipPath=Path.Combine(AppConstants.IconsPath);
            // Icon download and SKU sync share this try, so a failed icon download skips the SKU
            // sync.
            try
            {
                await HttpUtils.DownloadAndExtractZip(getLearnDataServerIPAddress, zipPath);
                Log.Information($"图标全部获取成功");
                
                //保存物料主数据
                getLearnDataServerIPAddress = "http://" + Settings.Instance.LearnDataServerIPAddress.Trim() + ":8093";
                await HttpUtils.SyncSkuFromUrl(getLearnDataServerIPAddress,IsProductAndIconsOpened);
                AppVariables.App.Tip(Properties.Resources.CloudUpgradeComplete, MsgType.Success);
            }
            catch (Exception ex)
            {
                Log.Error($"云端图标下载失败 : {ex}");
                AppVariables.App.Tip(Properties.Resources.MsgCloudLearnFail, MsgType.Error);
            }
        }
        catch (Exception ex)
        {
            // Catches failures outside the inner block, such as resolving the service or clearing
            // demo data.
            Log.Error($"云端配置更新失败 : {ex.Message}");
        }
    }

    /// <summary>
    /// Runs from both Task.Run and the timer; as async void, its exceptions never reach a caller.
    /// </summary>
    private async void RefreshCameraSettings()
    {
        var (reply, status, statusMessage) = await AiGrpc.Instance.CameraFrameAsync(cancellationTokenSource);
        
        // Stores reply in latestFrame and gets back the frame stored there before, so data is that
        // earlier frame.
        var data = Interlocked.Exchange(ref latestFrame, reply);
        //合法图像并且取图正常
        if (data is { Data.ImageData: not null } && status == StatusCode.Success)
        {
            var jpegSpan = data.Data.ImageData.Memory;
            this.Photograph(jpegSpan);

            if (isSettingsDirty)
            {
                // The barcode is read from the same JPEG memory that was just displayed.
                var barcode = ExtractBarcodes(jpegSpan);
                var activationKey = ViewModelLocator.UserInfoViewModel.ActivationKey;
                // Only acts when a barcode was found and no activation key is set yet, so an
                // existing key is never overwritten.
                if (!string.IsNullOrWhiteSpace(barcode) && string.IsNullOrWhiteSpace(activationKey))
                {
                    ViewModelLocator.PosWindowViewModel.IsShowCamera = false;
                    // The camera is closed before the key is assigned, so later frames do not
                    // repeat this step.
                    CloseCamera();
                    ViewModelLocator.UserInfoViewModel.ActivationKey = barcode;
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                    });
                }
            }
        }
        else
        {
            Log.Error($"相机中获取图片失败：{statusMessage}");
        }
    }
}
