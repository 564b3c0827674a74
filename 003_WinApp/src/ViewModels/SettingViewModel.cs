using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using NORVANOR.Common.Enums;
using WinApp.Service;
using CommunityToolkit.Mvvm.Messaging;
using WinApp.Controls;
using WinApp.Extern;
using WinApp.Models;

namespace WinApp.ViewModels
{
    public partial class SettingViewModel : ObservableObject
    {
        #region data fields

        private string _strValue3 = ">";

        private Dictionary<RemType, string> roundingModeLabels = new()
        {
            { RemType.QIANGSHE, "" },
            { RemType.QIANGRU, "" },
            { RemType.SISHEWURU, "" }
        };

        #endregion data fields

        #region ComboBox

        #region ComboBox--EN_称重类型选择框

        /// <summary>
        /// 获取重量类型数组
        /// </summary>
        public static IEnumerable<ComBoxItemViewModel> Weights => Enum.GetValues<WeightEnums>().Select(p => new ComBoxItemViewModel { ID = ((int)p).ToString(), Name = Utils.GetDescription(p) }).OrderBy(m => m.Name);

        /// <summary>
        /// 选中的称重类型
        /// </summary>
        public string WeightSelected
        {
            // The first read fills comPortName, which holds the selected weight-type ID as a
            // numeric string, from the stored setting; a stored type of 0 is shown as Toledo
            // instead. Later reads return the cached value without touching the settings.
            get
            {
                if (string.IsNullOrEmpty(comPortName))
                {
                    comPortName = ((int)Settings.Instance.WeightData.Type).ToString();
                    if ((int)Settings.Instance.WeightData.Type == 0)
                    {
                        comPortName = ((int)WeightEnums.Toledo).ToString();
                    }
                }
                return comPortName;
            }
            set
            {
                // SetProperty raises the change notification first. The string ID is then parsed
                // back to WeightEnums, where a non-numeric value makes int.Parse throw. The
                // updated WeightData is stored, and only then is the scale reinitialised with the
                // new type.
                SetProperty(ref comPortName, value);
                // Reading WeightData, changing it and assigning it back keeps the update working
                // whether the setting comes back as a copy or as a shared object.
                var model = Settings.Instance.WeightData;
                model.Type = (WeightEnums)int.Parse(comPortName = value);
                Settings.Instance.WeightData = model;
                // The scale is reinitialised after the new value is stored, so the initialisation
                // runs with the new settings already in place.
                Weight.Instance.InitElectronicScale();
            }
        }

        #endregion ComboBox--EN_称重类型选择框

        #region ComboBox--串口号

        /// <summary>
        /// 获取所有串口号
        /// </summary>
        public static IEnumerable<ComBoxItemViewModel> SerialPorts => WinUtil.GetPortNames()
            .Select(p => new ComBoxItemViewModel
            {
                ID = p,
            });

        /// <summary>
        /// 选中的串口号
        /// </summary>
        public string SerialPortSelected
        {
            get
            {
                // baudRateText caches the selected serial port name. It is loaded once from
                // settings, and the first detected port is used when no port is stored.
                if (string.IsNullOrEmpty(baudRateText))
                {
                    baudRateText = Settings.Instance.WeightData.SerialPort;
                    // With no stored port the first detected port is used; with no ports FirstOrDefault
                    // returns an empty item, whose ID is null, and the selection stays empty.
                    if (string.IsNullOrEmpty(baudRateText))
                    {
                        baudRateText = SerialPorts.FirstOrDefault().ID;
                    }
                }
                return baudRateText;
            }
            set
            {
                // The port name is persisted and the scale is reinitialised, so choosing a port
                // reconnects the scale straight away.
                SetProperty(ref baudRateText, value);
                var model = Settings.Instance.WeightData;
                model.SerialPort = (baudRateText = value);
                Settings.Instance.WeightData = model;
                Weight.Instance.InitElectronicScale();
            }
        }

        #endregion ComboBox--串口号

        #region ComboBox--波特率

        /// <summary>
        /// 获取所有波特率
        /// </summary>
        public IEnumerable<ComBoxItemViewModel> BaudRates => availablePorts.Select(p => new ComBoxItemViewModel
        {
            ID = p,
        });

        /// <summary>
        /// 选中的波特率
        /// </summary>
        public string BaudRateSelected
        {
            get
            {
                // skuCode caches the selected baud rate. Unlike the serial port there is no
                // fallback here, so a missing stored value leaves the selection empty and the
                // getter tries the settings again on the next read.
                if (string.IsNullOrEmpty(skuCode))
                {
                    skuCode = Settings.Instance.WeightData.BaudRate;
                }
                return skuCode;
            }
            set
            {
                SetProperty(ref skuCode, value);
                var model = Settings.Instance.WeightData;
                // This chained assignment writes the same value into both the cache and the model
                // before the model is stored.
                model.BaudRate = skuCode = value;
                Settings.Instance.WeightData = model;
                Weight.Instance.InitElectronicScale();
            }
        }

        #endregion ComboBox--波特率

        #region ComboBox--邮牌格式

        /// <summary>
        /// 获取邮牌格式
        /// </summary>
        public static IEnumerable<ComBoxItemViewModel> Encodes => Enum.GetValues<Eancode>().Select(p => new ComBoxItemViewModel { ID = ((int)p).ToString(), Name = Utils.GetDescription(p) });

        #endregion ComboBox--邮牌格式

        #region ComboBox--卖场类型

        /// <summary>
        /// 获取卖场类型
        /// </summary>
        public static IEnumerable<ComBoxItemViewModel> SegTypes => Enum.GetValues<SegType>().Select(p => new ComBoxItemViewModel { ID = ((int)p).ToString(), Name = Utils.GetDescription(p) });

        #endregion ComboBox--卖场类型

        #endregion ComboBox

        /// <summary>
        /// The auto-sync loop is started on a long-running task whose handle is not kept.
        /// CloseWindow is what later cancels cancellationTokenSource and detaches the timer
        /// handler.
        /// </summary>
        public SettingViewModel()
        {
            Task.Factory.StartNew(StartAutoSyncAsync, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// This constructor chains to the parameterless one, so the sync task also starts here. It
        /// then subscribes to scale readings and listens on the WINDOW_FROM_LOGIN_TO_MAIN channel,
        /// which runs CloseWindow.
        /// </summary>
        public SettingViewModel(SkuService skuService) : this()
        {
            Weight.Instance.WeightEvent += Weight_Listener;
            this.skuService = skuService;
            WeakReferenceMessenger.Default.Register<string, string>(this, ConstEvents.WINDOW_FROM_LOGIN_TO_MAIN, CloseWindow);
        }

        /// <summary>
        /// Display values are written to the instance held by ViewModelLocator, not necessarily to
        /// this object. Any status ordered after Stable shows "0" with the status description in
        /// place of a unit.
        /// </summary>
        private void Weight_Listener(int weight, WeightStatus weightState)
        {
            if (weightState > WeightStatus.Stable)
            {
                ViewModelLocator.SettingViewModel.CurWeight = "0";
                ViewModelLocator.SettingViewModel.CurWeightUnit =
                    Utils.GetDescription(weightState);
            }
            else
            {
                // A stable or lesser status converts the raw reading with Utils.GetWeight and
                // shows three decimals, for example 1.5 becomes "1.500". The unit shown comes from
                // the configured WeightUnit.
                ViewModelLocator.SettingViewModel.CurWeight =
                    Utils.GetWeight(weight).ToString("0.000");
                ViewModelLocator.SettingViewModel.CurWeightUnit =
                    Utils.GetDescription(Settings.Instance.WeightUnit);
            }
        }

        private void CloseWindow(object recipient, string message)
        {
            // The steps run in order: first the background sync is cancelled, then the detection
            // range is sent, and finally the timer handler is removed so elapsed ticks no longer
            // refresh this view model.
            cancellationTokenSource.Cancel();
            SendDetectionRange();
            autoSyncTimer.Elapsed -= OnRefreshTimerElapsed;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        private void Loaded()
        {
            // hasUnsavedChanges works as a once-only guard. The first Loaded call sets it and
            // copies the settings into the properties, and later calls return at once so values
            // already edited on the page are not overwritten.
            if (hasUnsavedChanges)
            {
                return;
            }
            hasUnsavedChanges = true;
            IsWindowLocked = Settings.Instance.IsWindowLocked;
            //初始化ERP数据同步列表相关信息
            ErpHandlerType = (string)$"{Settings.Instance.ErpHandlerType}";
            // The sync type always starts as Manual on load, whatever was chosen before.
            SyncDataType = Common.SyncDataType.Manual;
            LearnDataServerIPAddress = Settings.Instance.LearnDataServerIPAddress;
            //设置按秤类型
            SelectedWeightVerifyMode = Settings.Instance.WeightVerifyMode;
            //设置测试延迟时间
            WeightDetectCameraDelay = Settings.Instance.WeightDetectCameraDelay;
            //设置最小重量
            MinWeight = Settings.Instance.MinWeight;
            //追加最小检重增量
            AppendMinDetectWeight = Settings.Instance.AppendMinDetectWeight;

            //设置输出数量限制
            MinInputNum = Settings.Instance.OutputNum;
            IsClickVoiceChecked = Settings.Instance.IsKeySoundEnabled;
            IsNameVoiceChecked = Settings.Instance.VoicePlayName;
            IsPriceVoiceChecked = Settings.Instance.VoicePlayPrice;
            InputBoxSecondClick = Settings.Instance.BarcodeOutputDoubleClick;
            OutputDelayMilliseconds = Settings.Instance.BarcodeOutputBeforeDelay;
            IsDatabaseChecked = Settings.Instance.SyncEnable;
            IsCodeRemoveZeroChecked = Settings.Instance.IsZeroRemovedCode;
            IsGetNumTipChecked = Settings.Instance.IsTipShow;
            IsBootStartChecked = Settings.Instance.IsBootStartEnabled;
            // Enum settings are turned into their numeric strings so they match the ID strings
            // used by the ComboBox item lists.
            SelectedActiveModeValue = ((int)Settings.Instance.ActiveMode).ToString();
            SelectedPosPrintTypeValue = ((int)Settings.Instance.BarcodeOutputMode).ToString();
            WeightUnitType = Settings.Instance.WeightUnit;
            TransUnitType = Settings.Instance.TransferWeightUnit;

            SelectedNumPoint = Settings.Instance.NumPointType;
            SelectedRem = Settings.Instance.RemType;
            PresetPeelWeight = Settings.Instance.PresetPeelWeight;
            IsShowEditButton = Settings.Instance.IsShowEditButton;
            IsShowPriceButton = Settings.Instance.IsShowPriceButton;
            IsShowPeeledButton = Settings.Instance.IsShowPeeledButton;
            IsMarkEnabled = Settings.Instance.IsMarkEnabled;
            IsZeroPrint = Settings.Instance.IsZeroPrint;
            IsShowBarcode=Settings.Instance.IsShowBarcode;
            CurrentTemplate = Settings.Instance.CurrentTemplate;
            DisplayCountUnit = Settings.Instance.DisplayCountUnit;
            // When no auto-sync info is available, the group-related properties keep their current
            // values.
            if (AppVariables.AutoSyncInfo != null)
            {
                IsAutoSyncEnable = AppVariables.AutoSyncInfo.DataSyncRule != Solvinix.JalsaDexPb.AutoSyncDataSyncRule.Disable;
                // Group editing is enabled only when the stored sync group ID equals this device's
                // serial number.
                IsEditGroupEnable = Settings.Instance.SyncGroupID == AppVariables.AutoSyncInfo.DeviceSN;
                SyncGroupName = AppVariables.AutoSyncInfo.GroupName;
            }
            // The device list is rebuilt from the JSON text stored in settings, so that text must
            // hold a JSON array of AutoSyncDevice objects.
            AutoSyncDevices = JsonConvert.DeserializeObject<ObservableCollection<AutoSyncDevice>>(Settings.Instance.AutoSyncDeviceInfo);
            IsHaveSyncGroup = Settings.Instance.IsHaveSyncGroup;
            SelectedAutoSyncFrequencyValue = ((int)Settings.Instance.AutoSyncCycle).ToString();

            // The pre-learn switch is hidden only for the Snack product version, although its
            // stored value is still loaded.
            var isSnackVersion = AppVariables.ProductVersion == ProductVersion.Snack;
            IsShowPreLearnSwitch = !isSnackVersion;
            IsPreLearnSwitch = Settings.Instance.PreLearnSwitch;
            ErpIpAddress = Settings.Instance.ErpIpAddress;
            IsPriceTagOpened = Settings.Instance.IsPriceTagOpened;
            IsEnableLablePrint = Settings.Instance.IsLablePrint;
            // The stored printer setting is cast to int so it can be bound as a numeric index.
            CurPrinter = (int)Settings.Instance.CurPrinter;
            IsEnableErpWirelessTrans = Settings.Instance.IsEnableErpWirelessTrans;
            ErpWirelessTransAddress = Settings.Instance.ErpWirelessTransAddress;
            IsShowPrice = Settings.Instance.IsShowPrice;
            IsFixedOutputInKG = Settings.Instance.IsFixedOutputInKG;
            // The stable-count setting is loaded directly without conversion, unlike the
            // enum-based selections above.
            SelectedStableNumValue = Settings.Instance.PrintAtStableNum;
            IsShowDeleteButton= Settings.Instance.IsShowDeleteButton;
        }
    }
}
