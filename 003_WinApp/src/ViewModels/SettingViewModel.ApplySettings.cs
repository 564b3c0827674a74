/*
 * Turns each changed setting into a write on the shared Settings.Instance object. Some values are
 * also pushed to the AI service through AiGrpc.Instance.AdvancedConfigSet, mirrored onto the POS
 * window view model through ViewModelLocator, or passed to printer and start-up helpers in Utils.
 * Each public property compares the new value, raises PropertyChanging, stores it in its backing
 * field, calls the matching Set method and then raises PropertyChanged. Several Set methods clamp
 * out-of-range input, and the clamped stored value is what gets sent on. Camera work is queued on
 * the WPF dispatcher under the shared cancellationTokenSource, which OnInstallStepChanged cancels
 * and replaces when the install step changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Serilog;
using Solvinix.JalsaDexPb;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using NORVANOR.SDK;
using Win32Interop;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using WinApp.Models;

namespace WinApp.ViewModels
{
    /// <summary>
    /// 设置页面绑定ViewModel
    /// </summary>
    public partial class SettingViewModel : ObservableObject
    {
        public bool IsEnableLablePrint
        {
            get
            {
                return isLablePrintEnabled;
            }
            set
            {
                // The equality check skips both notifications and the settings write when the
                // value is unchanged, so rebinding the same value causes no side effects.
                if (!Equals(isLablePrintEnabled, value))
                {
                    OnPropertyChanging(nameof(IsEnableLablePrint));
                    isLablePrintEnabled = value;
                    // The Set call runs before PropertyChanged, so anything reacting to the
                    // notification already sees the new value in Settings.Instance.
                    SetLablePrint(value);
                    OnPropertyChanged(nameof(IsEnableLablePrint));
                }
            }
        }

        public int CurPrinter
        {
            get
            {
                return curPrinterIndex;
            }
            set
            {
                if (!Equals(curPrinterIndex, value))
                {
                    OnPropertyChanging(nameof(CurPrinter));
                    curPrinterIndex = value;
                    // The selected index is passed as is and later cast to PrinterType, so index 0
                    // selects PrinterType value 0.
                    SetCurPrinter(value);
                    OnPropertyChanged(nameof(CurPrinter));
                }
            }
        }

        /// <summary>
        /// 使能标签
        /// </summary>
        public bool IsEnableErpWirelessTrans
        {
            get
            {
                // The value is kept in the isAdminUser field and copied to
                // Settings.Instance.IsEnableErpWirelessTrans by the setter.
                return isAdminUser;
            }
            set
            {
                if (!Equals(isAdminUser, value))
                {
                    OnPropertyChanging(nameof(IsEnableErpWirelessTrans));
                    isAdminUser = value;
                    SetErpWirelessTrans(value);
                    OnPropertyChanged(nameof(IsEnableErpWirelessTrans));
                }
            }
        }

        /// <summary>
        /// 标签机地址
        /// </summary>
        [MemberNotNull(nameof(erpWirelessTransAddress))]
        public string ErpWirelessTransAddress
        {
            get
            {
                return erpWirelessTransAddress;
            }
            set
            {
                // The static Equals accepts null on either side, so assigning null for the first
                // time still counts as a change.
                if (!Equals(erpWirelessTransAddress, value))
                {
                    OnPropertyChanging(nameof(ErpWirelessTransAddress));
                    erpWirelessTransAddress = value;
                    SetErpWirelessTransAddress(value);
                    OnPropertyChanged(nameof(ErpWirelessTransAddress));
                }
            }
        }

        private void SetActiveMode(string a)
        {
            // int.Parse throws on empty or non-numeric text, and the result is cast without a
            // range check, so "2" becomes ActiveMode value 2 whether or not that member is
            // defined.
            Settings.Instance.ActiveMode = (Common.ActiveMode)int.Parse(a);
        }

        private void SetBarcodeOutputMode(string a)
        {
            Settings.Instance.BarcodeOutputMode = (BarcodeOutputModeEnums)int.Parse(a);
        }

        /// <summary>
        /// Non-numeric keys are ignored entirely. A numeric key resets BarcodeHelper.ErpHwnd to
        /// IntPtr.Zero, stores the id and looks it up in ErpInfoList. Without a matching entry or a
        /// FocusLocation, it returns after storing the id and saves no cursor point.
        /// </summary>
        private void ApplyErpHandlerType(string key)
        {
            if (int.TryParse(key, out int outId))
            {
                BarcodeHelper.ErpHwnd = IntPtr.Zero;
                Settings.Instance.ErpHandlerType = outId;
                var curfocu = Settings.Instance.ErpInfoList.FirstOrDefault(c => c.ID == outId);
                if (curfocu is null || curfocu.FocusLocation is null)
                {
                    return;
                }
                // These are the primary screen's width and height in pixels, used to pick the
                // focus point stored for that resolution.
                int width = NativeMethods.GetSystemMetrics(ScreenAxis.SystemMetric.SM_CXSCREEN);
                int height = NativeMethods.GetSystemMetrics(ScreenAxis.SystemMetric.SM_CYSCREEN);
                Log.Information($"当前选中的焦点 Id={Settings.Instance.ErpHandlerType},DPI = {ApplicationInformation.Instance.DPI},width={width},height={height}");
                // Only 1024 wide (any height), 1280x720, 1280x768 and 1366 wide (any height) are
                // matched. A 1920x1080 screen matches none of them, so no cursor point is saved.
                // Each match passes both the plain and the 125 variant to SaveCursorPoint.
                if (width == 1024)
                {
                    SaveCursorPoint(curfocu.FocusLocation.W1024_768, curfocu.FocusLocation.W1024_768_125);
                }
                if (width == 1280)
                {
                    if (height == 720)
                    {
                        SaveCursorPoint(curfocu.FocusLocation.W1280_720, curfocu.FocusLocation.W1280_720_125);
                    }

                    if (height == 768)
                    {
                        SaveCursorPoint(curfocu.FocusLocation.W1280_768, curfocu.FocusLocation.W1280_768_125);
                    }
                }
                if (width == 1366)
                {
                    SaveCursorPoint(curfocu.FocusLocation.W1366_768, curfocu.FocusLocation.W1366_768_125);
                }
            }
        }

        private void ApplyWindowLock(bool _isLocked)
        {
            Settings.Instance.IsWindowLocked = _isLocked;
            // Locking removes resizing entirely, and unlocking restores the resize grip.
            Application.Current.MainWindow.ResizeMode = _isLocked ? ResizeMode.NoResize : ResizeMode.CanResizeWithGrip;
            // Snapshots the current main window position as the locked position.
            Settings.Instance.LockedMainWindowPostision = Settings.Instance.MainWindowPostision;
        }

        private void SetWeightVerifyMode(int a)
        {
            Settings.Instance.WeightVerifyMode = a;
            // The value is stored locally, then sent to the AI service as the weight detect mode.
            AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.WeightDetectMode, (uint)a);
        }

        private void SetPreLearnSwitch(bool _isEnable)
        {
            Log.Information($"Switch_CheckedChanged_PreLearn{_isEnable}");
            Settings.Instance.PreLearnSwitch = _isEnable;
            AiGrpc.Instance.AdvancedConfigSet<bool>(AdvancedConfigKey.PreLearnSwitch, _isEnable);
        }

        private void SetMinWeight(int _minWeight)
        {
            // Values below 1 become 2, so 0 is stored as 2 and 5 stays 5. The stored value, not
            // the raw input, is what gets sent.
            Settings.Instance.MinWeight = _minWeight < 1 ? 2 : _minWeight;
            AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.WeightDetectMinValue, (uint)Settings.Instance.MinWeight);
        }

        private void SetWeightDetectCameraDelay(int _outScale)
        {
            // A negative delay is stored as 0, so the uint sent to the service is never a wrapped
            // negative.
            Settings.Instance.WeightDetectCameraDelay = _outScale < 0 ? 0 : _outScale;
            AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.WeightDetectCameraDelay, (uint)Settings.Instance.WeightDetectCameraDelay);
        }

        private void SetAppendMinDetectWeight(int _inScale)
        {
            // Values below 1 become 1 before being stored and sent.
            Settings.Instance.AppendMinDetectWeight = _inScale < 1 ? 1 : _inScale;
            AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.WeightDetectAppendMinValue, (uint)Settings.Instance.AppendMinDetectWeight);
        }

        private void SetOutputNum(int _outputNum)
        {
            // Values below 1 fall back to 3, so 0 is stored and sent as 3.
            Settings.Instance.OutputNum = _outputNum < 1 ? 3 : _outputNum;
            AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.MaxOutputNum, (uint)Settings.Instance.OutputNum);
        }


        private void SetKeySoundEnabled(bool _IsOpen)
        {
            Settings.Instance.IsKeySoundEnabled = _IsOpen;
        }

        private void SetVoicePlayName(bool _IsOpen)
        {
            Settings.Instance.VoicePlayName = _IsOpen;
        }

        private void SetVoicePlayPrice(bool _IsOpen)
        {
            Settings.Instance.VoicePlayPrice = _IsOpen;
        }

        private void SetBarcodeOutputDoubleClick(bool _IsOpen)
        {

            Settings.Instance.BarcodeOutputDoubleClick = _IsOpen;
        }

        private void SetBarcodeOutputBeforeDelay(int _beforeSwitchTime)
        {
            // A negative delay is stored as 0.
            Settings.Instance.BarcodeOutputBeforeDelay = _beforeSwitchTime < 0 ? 0 : _beforeSwitchTime;
        }

        private void ApplyAutoStart(bool? _IsOpen)
        {
            Settings.Instance.IsBootStartEnabled = _IsOpen;
            // The nullable is stored first. Reading .Value then throws InvalidOperationException
            // if it is null.
            if (_IsOpen.Value)
            {
                Utils.AutoStart();
            }
            else
            {
                Utils.DelAutoStart();
            }
        }

        private void SetWeightUnit(WeightUnit a)
        {
            Settings.Instance.WeightUnit = a;
        }

        private void SetTransferWeightUnit(TransferWeightUnit a)
        {
            Settings.Instance.TransferWeightUnit = a;
        }

        private void SetTipShow(bool _IsOpen)
        {
            Settings.Instance.IsTipShow = _IsOpen;
        }

        private void SetZeroRemovedCode(bool _IsOpen)
        {
            Settings.Instance.IsZeroRemovedCode = _IsOpen;
        }

        private void SetRemType(object a)
        {
            Settings.Instance.RemType = (RemType)a;

            // Rebuilds the ExamplePrice preview from the sample value 1249.6. The result of
            // Utils.GetAmount is divided by 100 and formatted with WeightDecimalDigits decimal
            // places. If GetAmount returned 1250 with two digits, the preview would read
            // 12.50元/公斤.
            decimal temp = (decimal)Utils.GetAmount(1249.6m) / 100;
            ExamplePrice = $"{temp.ToString("0." + new string('0', Settings.Instance.WeightDecimalDigits))}元/公斤";
        }

        /// <summary>
        /// 保留小数位数
        /// </summary>
        private void SetNumPointType(object a)
        {
            Settings.Instance.NumPointType = (NumPointType)a;
            // The sample is the whole number 1249 here, unlike the 1249.6 in SetRemType. The
            // result goes through the same divide-by-100 and format steps.
            decimal temp = (decimal)Utils.GetAmount(1249m) / 100;
            ExamplePrice = $"{temp.ToString("0." + new string('0', Settings.Instance.WeightDecimalDigits))}元/公斤";
        }

        /// <summary>
        /// 固定按照KG输出
        /// </summary>
        private void SetFixedOutputInKG(bool _IsOpen)
        {
            Settings.Instance.IsFixedOutputInKG = _IsOpen;
        }

        private void SetSyncEnable(bool _IsOpen)
        {
            Settings.Instance.SyncEnable = _IsOpen;   //同步开关
        }

        private void SetLearnDataServerIp(string _dataCenterIP)
        {
            Settings.Instance.LearnDataServerIPAddress = string.IsNullOrEmpty(_dataCenterIP) ? "http://" : _dataCenterIP;
        }

        private void SetShowDeleteButton(bool _IsOpen)
        {
            Settings.Instance.IsShowDeleteButton = _IsOpen;

            // Mirrored onto the POS window view model so the main screen follows the setting
            // without a reload.
            ViewModelLocator.PosWindowViewModel.IsShowDeleteButton = _IsOpen;
        }

        private void UpdateCanAutoPeel(int _num)
        {
            var _val = _num < 0 ? 0 : _num;
            // A negative count becomes 0. If the app zero key was pressed, the peel weight is just
            // this value; otherwise the preset is added. With preset 50 and input 20, that gives
            // 20 or 70.
            ViewModelLocator.PosWindowViewModel.PeelWeight = AppVariables.IsPressedAppZero ? _val : Settings.Instance.PresetPeelWeight + _val;
        }

        private void ResetKeyboardInput(int _length)
        {
            // Only a length of zero clears the keyboard input string; other lengths leave it
            // untouched.
            if (_length == 0)
            {
                KeboardInputString = string.Empty;
            }
        }

        private void SetPresetPeelWeight(int _minWeight)
        {
            // The comparison uses the raw input, but a negative value is stored as 0. Clearing
            // IsPressedAppZero makes later UpdateCanAutoPeel calls add the preset again. The
            // chained assignment writes the same clamped value to the settings and to the POS
            // window.
            if (Settings.Instance.PresetPeelWeight != _minWeight)
            {
                AppVariables.IsPressedAppZero = false;
                ViewModelLocator.PosWindowViewModel.PeelWeight = Settings.Instance.PresetPeelWeight = _minWeight < 0 ? 0 : _minWeight;
            }
        }

        private void SetShowEditButton(bool _IsOpen)
        {
            //编辑按钮显示
            ViewModelLocator.PosWindowViewModel.IsShowEditButton = Settings.Instance.IsShowEditButton = _IsOpen;
        }

        private void SetShowPriceButton(bool _IsOpen)
        {
            //定价按钮显示
            ViewModelLocator.PosWindowViewModel.IsShowPriceButton = Settings.Instance.IsShowPriceButton = _IsOpen;
        }

        private void SetShowPeeledButton(bool _IsOpen)
        {
            // The user's choice is stored as given. The peeled button is only shown, and
            // IsShowPeeled only set, when the POS window is also in single-weight display.
            Settings.Instance.IsShowPeeledButton = _IsOpen;

            ////去皮按钮显示
            ViewModelLocator.PosWindowViewModel.IsShowPeeledButton = Settings.Instance.IsShowPeeled = _IsOpen && ViewModelLocator.PosWindowViewModel.IsSingleWeightShow;
        }

        private void SetMarkEnabled(bool _IsOpen)
        {
            Settings.Instance.IsMarkEnabled = _IsOpen;
        }

        private void SetZeroPrint(bool _IsOpen)
        {
            Settings.Instance.IsZeroPrint = _IsOpen;
        }

        private void SetShowBarcode(bool _IsOpen)
        {
            Settings.Instance.IsShowBarcode = _IsOpen;
        }

        private void SetShowPrice(bool _IsOpen)
        {
            Settings.Instance.IsShowPrice = _IsOpen;
        }

        private void SetPrintAtStableNum(int _stableNum)
        {
            Settings.Instance.PrintAtStableNum = _stableNum;
        }

        /// <summary>
        /// 计量单位改变时的事件
        /// </summary>
        private void SetDisplayCountUnit(CountPriceUnit _selectCountUnit)
        {
            Settings.Instance.DisplayCountUnit = _selectCountUnit;
        }

        private void ApplyDataSyncRule(bool _IsOpen)
        {
            // The toggle maps to either a duplex rule or disabling sync, and OpenDataSync applies
            // it.
            OpenDataSync(_IsOpen ? AutoSyncDataSyncRule.Duplex : AutoSyncDataSyncRule.Disable);
        }

        private void SetHaveSyncGroup(bool _IsOpen)
        {
            Settings.Instance.IsHaveSyncGroup = _IsOpen;
        }

        private void SetAutoSyncCycle(string _value)
        {
            // Non-numeric text is ignored. The parsed number is cast to AutoSyncCycle and, only
            // when AutoSyncInfo exists, sent with its broadcast interval. The async call is not
            // awaited, so its outcome is not observed here.
            if (uint.TryParse(_value, out uint cycle))
            {
                Settings.Instance.AutoSyncCycle = (AutoSyncCycle)(int)cycle;
                if (AppVariables.AutoSyncInfo != null)
                {
                    NORVANOR.SDK.AiGrpc.Instance.AutoSyncSetIntervalTimeAsync(AppVariables.AutoSyncInfo.BroadcastInterval, cycle);
                }
            }
        }

        private void SetPriceTagOpened(bool _IsOpen)
        {
            Settings.Instance.IsPriceTagOpened = _IsOpen;
        }

        private void SetErpIpAddress(string value)
        {
            Settings.Instance.ErpIpAddress = value;
        }

        private void SetLablePrint(bool value)
        {
            Settings.Instance.IsLablePrint = value;
        }

        private void SetCurPrinter(int value)
        {
            var printerType = (PrinterType)value;
            Settings.Instance.CurPrinter = printerType;
            // The printer is reinitialised right after the new type is stored.
            Utils.InitPrinter(printerType);
        }

        private void SetErpWirelessTrans(bool value)
        {
            Settings.Instance.IsEnableErpWirelessTrans = value;
        }

        private void SetErpWirelessTransAddress(string value)
        {
            Settings.Instance.ErpWirelessTransAddress = value;
        }

        private void ScheduleRefresh(string? value)
        {
            if (value == null)
            {
                return;
            }
            // Null is ignored. The latest value is kept for ChangeCameraAsync, and the change is
            // queued on the dispatcher with the current token. If that token is cancelled before
            // the operation starts, the dispatcher aborts it.
            lastValue = value;
            Application.Current.Dispatcher.InvokeAsync(new Func<Task>(ChangeCameraAsync), DispatcherPriority.Normal, cancellationTokenSource.Token);
        }

        private void ScheduleFpsUpdate(FpsComboBoxData? value)
        {
            // The context carries the chosen resolution and this view model. When no resolution is
            // given, nothing is queued.
            var context = new CameraApplyContext();
            context.Resolution = value;
            context.Owner = this;
            if (context.Resolution == null)
            {
                return;
            }
            Application.Current.Dispatcher.InvokeAsync(new Func<Task>(context.LoadResolutionAsync), DispatcherPriority.Normal, cancellationTokenSource.Token);
        }

        private void SendAdvancedUintConfig(string? value)
        {
            if (value == null)
            {
                return;
            }
            // Non-numeric text is ignored. The value is sent to the service as the image detect
            // ignore threshold and is not stored in Settings.
            if (uint.TryParse(value, out uint size))
            {
                NORVANOR.SDK.AiGrpc.Instance.AdvancedConfigSet<uint>(AdvancedConfigKey.ImageDetectIgnoreThreshold, size);
            }
        }

        private void OnInstallStepChanged(InstallStepState value)
        {
            // Any step change first cancels pending camera work. Entering the active step hooks
            // and starts the auto-sync timer, creates a fresh token and reloads camera settings on
            // the thread pool. Any other state unhooks the timer handler and sends the detection
            // range.
            cancellationTokenSource.Cancel();
            if (value == InstallStepState.Active)
            {
                autoSyncTimer.Elapsed += OnRefreshTimerElapsed;
                autoSyncTimer.Start();
                cancellationTokenSource = new CancellationTokenSource();
                Task.Run(ReloadCameraSettings, cancellationTokenSource.Token);
            }
            else
            {
                autoSyncTimer.Elapsed -= OnRefreshTimerElapsed;
                SendDetectionRange();
            }
        }

        /// <summary>
        /// The settings window fills its recognition tab as the wizard does. A wizard step change
        /// may have cancelled the token, so the camera and resolution picked there get a fresh one.
        /// </summary>
        public Task LoadCameraSettingsAsync()
        {
            // Init is run against a live token, so camera work it queues is not dropped because of
            // an earlier cancel.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource = new CancellationTokenSource();
            }
            return Init();
        }

        public IRelayCommand LoadedCommand
        {
            get
            {
                // Created on first access and then reused, so every binding shares one command
                // instance.
                return loadedCommand ?? (loadedCommand = new RelayCommand(Loaded));
            }
        }

        public IRelayCommand UnloadCommand
        {
            get
            {
                // Despite the name, this command runs CaptureFourPoints, and it is cached in
                // refreshCommand.
                return refreshCommand ?? (refreshCommand = new RelayCommand(CaptureFourPoints));
            }
        }

        public IAsyncRelayCommand ErpWirelessTransTestCommand
        {
            get
            {
                // AsyncRelayCommand by default reports CanExecute false while
                // ErpWirelessTransEvent is running, so the test cannot be started twice at once.
                return erpWirelessTransTestCommand ?? (erpWirelessTransTestCommand = new AsyncRelayCommand(ErpWirelessTransEvent));
            }
        }
    }
}
