using System.IO;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NORVANOR.SDK;
using Solvinix.JalsaDexPb;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Extern.Transfer;
using WinApp.Models;
using ZXing;

namespace WinApp.ViewModels;

/// <summary>
/// 设置页的绑定属性：改变时写入设置（Set* / Apply* 方法），以及设置页按钮的操作
/// </summary>
public partial class SettingViewModel : ObservableObject
{
    private IRelayCommand loadedCommand;
    private IRelayCommand refreshCommand;
    private IAsyncRelayCommand erpWirelessTransTestCommand;

    [ObservableProperty]
    private string curWeight;

    [ObservableProperty]
    private double cameraAreaWidth;

    [ObservableProperty]
    private double cameraAreaHeight;

    [ObservableProperty]
    private string currentTemplate;

    [ObservableProperty]
    private string selectedPerformanceModeValue;

    [ObservableProperty]
    private string erpHandlerType;

    [ObservableProperty]
    private bool isWindowLocked;

    [ObservableProperty]
    private int selectedWeightVerifyMode;

    [ObservableProperty]
    private bool isShowPreLearnSwitch;

    [ObservableProperty]
    private bool isPreLearnSwitch;

    [ObservableProperty]
    private int minWeight;

    [ObservableProperty]
    private int weightDetectCameraDelay;

    [ObservableProperty]
    private int appendMinDetectWeight;

    [ObservableProperty]
    private int minInputNum;

    [ObservableProperty]
    private bool isClickVoiceChecked;

    [ObservableProperty]
    private bool isNameVoiceChecked;

    [ObservableProperty]
    private bool isPriceVoiceChecked;

    [ObservableProperty]
    private bool inputBoxSecondClick;

    [ObservableProperty]
    private int outputDelayMilliseconds;

    [ObservableProperty]
    private bool isCodeRemoveZeroChecked;

    [ObservableProperty]
    private bool isGetNumTipChecked;

    [ObservableProperty]
    private bool? isBootStartChecked;

    partial void OnSelectedActiveModeValueChanged(string value) => SetActiveMode(value);
    partial void OnSelectedPosPrintTypeValueChanged(string value) => SetBarcodeOutputMode(value);
    partial void OnWeightUnitTypeChanged(WeightUnit value) => SetWeightUnit(value);
    partial void OnTransUnitTypeChanged(TransferWeightUnit value) => SetTransferWeightUnit(value);
    partial void OnSelectedCameraValueChanged(string value) => ScheduleRefresh(value);
    partial void OnSelectedFpsChanged(FpsComboBoxData value) => ScheduleFpsUpdate(value);
    partial void OnStep4Changed(InstallStepState value) => OnInstallStepChanged(value);
    partial void OnErpHandlerTypeChanged(string value) => ApplyErpHandlerType(value);
    partial void OnIsWindowLockedChanged(bool value) => ApplyWindowLock(value);
    partial void OnSelectedWeightVerifyModeChanged(int value) => SetWeightVerifyMode(value);
    partial void OnIsPreLearnSwitchChanged(bool value) => SetPreLearnSwitch(value);
    partial void OnMinWeightChanged(int value) => SetMinWeight(value);
    partial void OnWeightDetectCameraDelayChanged(int value) => SetWeightDetectCameraDelay(value);
    partial void OnAppendMinDetectWeightChanged(int value) => SetAppendMinDetectWeight(value);
    partial void OnMinInputNumChanged(int value) => SetOutputNum(value);
    partial void OnIsClickVoiceCheckedChanged(bool value) => SetKeySoundEnabled(value);
    partial void OnIsNameVoiceCheckedChanged(bool value) => SetVoicePlayName(value);
    partial void OnIsPriceVoiceCheckedChanged(bool value) => SetVoicePlayPrice(value);
    partial void OnInputBoxSecondClickChanged(bool value) => SetBarcodeOutputDoubleClick(value);
    partial void OnOutputDelayMillisecondsChanged(int value) => SetBarcodeOutputBeforeDelay(value);
    partial void OnIsCodeRemoveZeroCheckedChanged(bool value) => SetZeroRemovedCode(value);
    partial void OnIsGetNumTipCheckedChanged(bool value) => SetTipShow(value);
    partial void OnIsBootStartCheckedChanged(bool? value) => ApplyAutoStart(value);

    /// <summary>
    /// 把识别区域四个点换算到识别引擎的画面大小后发送
    /// </summary>
    private void SendDetectionRange()
    {
        var points = AlignmentGuide?.DataPoints;
        if (points == null || points.Count == 0 || CameraAreaWidth <= 0 || CameraAreaHeight <= 0)
        {
            return;
        }
        var dots = points.Select(p => new PlanePositionInfo { X = (uint)Math.Max(0, p.X), Y = (uint)Math.Max(0, p.Y) }).ToArray();
        AiGrpc.Instance.CameraDetectRangeSet((uint)CameraAreaWidth, (uint)CameraAreaHeight, dots);
    }

    /// <summary>
    /// 显示识别引擎的识别区域
    /// </summary>
    private void UpdateMarkLinePoints(List<PlanePositionInfo> dots)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            AlignmentGuide ??= new Controls.MarkLine();
            AlignmentGuide.DataPoints = new PointCollection(dots.Select(d => new Point(d.X, d.Y)));
        });
    }

    private void CaptureFourPoints() => SendDetectionRange();

    /// <summary>
    /// 按屏幕缩放保存收银软件输入框的位置（125% 缩放用第二个）
    /// </summary>
    private void SaveCursorPoint(Point normal, Point scaled)
    {
        Settings.Instance.CursorPoint = ApplicationInformation.Instance.DPI > 96 ? scaled : normal;
    }

    /// <summary>
    /// 去皮键盘输入
    /// </summary>
    public void SettingNumberInput(string key)
    {
        if (key == AppConstants.BackspaceKey)
        {
            KeboardInputString = KeboardInputString.Length > 0 ? KeboardInputString[..^1] : string.Empty;
        }
        else
        {
            KeboardInputString += key;
        }
        PresetPeelTempWeightText = int.TryParse(KeboardInputString, out var weight) ? weight : 0;
    }

    public void CloseKeyboard() => KeboardInputString = string.Empty;

    /// <summary>
    /// 清理截图壁纸
    /// </summary>
    public void CleanWallpaper()
    {
        if (Directory.Exists(AppConstants.ScreenPath))
        {
            Directory.Delete(AppConstants.ScreenPath, true);
        }
    }

    /// <summary>
    /// 一键设置：重新读取识别引擎的摄像头与性能设置，并初始化电子秤
    /// </summary>
    public void OnekeySetupCommand()
    {
        _ = Init();
        Extern.Weight.Instance.InitElectronicScale();
    }

    /// <summary>
    /// 复制本机配置地址：本机 Web API 的数据库设置（GET 读取，POST 保存）
    /// </summary>
    public void CopyConfigureAddress()
    {
        Clipboard.SetText($"http://{Device.Instance.IPAddressList.FirstOrDefault("127.0.0.1")}:{Settings.Instance.AppHttpServerPort}/api/v1/database/setting");
    }

    /// <summary>
    /// 上传学习数据
    /// </summary>
    public Task ExportData() => UploadStudyData();

    /// <summary>
    /// 手动同步门店商品
    /// </summary>
    public Task ManualSync() => TransferData.PullData(SkuSourceType.Manual);

    /// <summary>
    /// 同步组心跳：检查组的设备与名称
    /// </summary>
    private Task GroupGetPingPost(string groupID) => CheckGroupUpdateEvent(groupID);

    /// <summary>
    /// 显示摄像头画面
    /// </summary>
    private void Photograph(ReadOnlyMemory<byte> jpeg)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(jpeg.ToArray());
            image.EndInit();
            PreviewImage = image;
        });
    }

    /// <summary>
    /// 从摄像头画面读取条码（激活码），没有时返回 null
    /// </summary>
    private static string ExtractBarcodes(ReadOnlyMemory<byte> jpeg)
    {
        var decoder = new System.Windows.Media.Imaging.JpegBitmapDecoder(new MemoryStream(jpeg.ToArray()), System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
        var frame = new System.Windows.Media.Imaging.FormatConvertedBitmap(decoder.Frames[0], PixelFormats.Bgra32, null, 0);
        var pixels = new byte[frame.PixelWidth * frame.PixelHeight * 4];
        frame.CopyPixels(pixels, frame.PixelWidth * 4, 0);
        var source = new RGBLuminanceSource(pixels, frame.PixelWidth, frame.PixelHeight, RGBLuminanceSource.BitmapFormat.BGRA32);
        return new BarcodeReaderGeneric().Decode(source)?.Text;
    }
}

/// <summary>
/// 切换摄像头分辨率
/// </summary>
public class CameraApplyContext
{
    public FpsComboBoxData Resolution { get; set; }

    public SettingViewModel Owner { get; set; }

    public async Task LoadResolutionAsync()
    {
        await AiGrpc.Instance.CameraChangeAsync(Owner.SelectedCameraValue, new CameraResolutionInfo
        {
            Width = Resolution.Width,
            Height = Resolution.Height,
            Fps = Resolution.Fps,
        });
    }
}
