/*
 * Handles the data-sync, camera and printer parts of the settings view model, and holds observable
 * fields for screen size, display toggles, offsets, units, and camera and frame-rate choices.
 * OpenDataSync sends a new sync rule over gRPC, reusing the current pull and import rules.
 * CloseCamera clears the dirty flag, cancels the shared token source and unhooks the refresh timer
 * handler. SendCutCommandToPrinter picks a printer name from the configured type and sends it raw
 * cut bytes.
 */
using SqlSugar;
using Aliyun.OSS;
using Qiniu.Util;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using AduSkin.Controls.Metro;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Windows;
using WinApp.Common;
using WinApp.Extern;
using WinApp.Models;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using WinApp.Common.Enums;
using WinApp.LableEdit;
using System.IO.Compression;
using ZXing.QrCode;
using ZXing.PDF417.Internal;
using ZXing.Common;
using System.Windows.Threading;
using Serilog;
using Swan;
using WinApp.ViewModels;
using ZXing.QrCode.Internal;
using System.Threading;
using Solvinix.JalsaDexPb;
using WinApp.Common.Tools;

namespace WinApp.ViewModels
{
    public partial class SettingViewModel : ObservableObject
  {
        #region 数据同步

        /// <summary>
        /// 保存数据同步设置
        /// </summary>
        /// <param name="rule"></param>
        public static void OpenDataSync(AutoSyncDataSyncRule rule)
        {
            // When AutoSyncInfo is null nothing is sent, because the request needs the current
            // pull and import rules.
            if (Common.AppVariables.AutoSyncInfo != null)
            {
                // The request carries all three rules, so copying the current pull and import
                // rules leaves them unchanged while only the sync rule is replaced.
                var p = new Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams()
                {
                    DataSyncRule = rule,
                    DataPullRule = Common.AppVariables.AutoSyncInfo.DataPullRule,
                    DataImportRule = Common.AppVariables.AutoSyncInfo.DataImportRule,
                };
                // The call is not awaited, so the method returns before the update finishes and
                // any failure is not observed here.
                AiGrpc.Instance.AutoSyncUpdateDataSyncRuleAsync(p);
            }
        }
        /// <summary>
        /// 自动同步频率
        /// </summary>
        public static IEnumerable<ComboBoxData> AutoSyncFrequencyList => Enum.GetValues<AutoSyncCycle>().Select(x => new ComboBoxData()
        { Text = ((int)x).ToString() + StringTable.StringLookup.Decode(unchecked(1010038033 - -1621028859)) + x.GetDisplayName<AutoSyncCycle>(), Value = ((int)x).ToString() });
        #endregion


        #region 摄像头
        /// <summary>
        /// 关闭摄像头
        /// </summary>
        public void CloseCamera()
        {
            isSettingsDirty = false;
            // A cancelled CancellationTokenSource stays cancelled, so work that starts later needs
            // a new source.
            cancellationTokenSource.Cancel();
            // Removing a new delegate instance still works, because delegates compare equal when
            // they share the same target and method.
            autoSyncTimer.Elapsed -= new ElapsedEventHandler(OnRefreshTimerElapsed);
        }
        #endregion

        #region  打印机

        /// <summary>
        /// Each PrinterType value becomes one item, with its display name as Name and its enum name
        /// as ID. The list is rebuilt on every access.
        /// </summary>
        public static IEnumerable<ComBoxItemViewModel> Printers => Enum.GetValues<PrinterType>().Select(x => new ComBoxItemViewModel
        { Name = x.GetDisplayName<PrinterType>(), ID = x.ToString() });
        /// <summary>
        /// 向打印机发送切纸指令
        /// </summary>
        internal static void SendCutCommandToPrinter()
        {
            // Only the NingZhi type uses the name held on the printer object; every other type
            // uses printerName.
            bool isSwitchPrinter = Class.Settings.Instance.CurPrinter == PrinterType.NingZhi;
            RawPrintBase.SendBytesToPrinter(isSwitchPrinter ? Common.AppVariables.printer.NzPrinterName : Common.AppVariables.printerName, Common.AppVariables.cut);
        }
        #endregion

        /// <summary>
        /// Each [ObservableProperty] field gets a generated public property that raises change
        /// notification.
        /// </summary>
        [ObservableProperty]
        private double primaryScreenWidth;

        [ObservableProperty]
        private double primaryScreenHeight;

        [ObservableProperty]
        private double primaryScreenCoreHeight;

        [ObservableProperty]
        private bool isShowDevelopMode;

        [ObservableProperty]
        private bool isShowSecondComboBox;

        [ObservableProperty]
        private bool isShowThirdComboBox;

        [ObservableProperty]
        private bool isWeightOffsetEnabled;

        [ObservableProperty]
        private bool isCountOffsetEnabled;

        [ObservableProperty]
        private bool isAmountOffsetEnabled;

        [ObservableProperty]
        private string selectedActiveModeValue;

        [ObservableProperty]
        private string selectedPosPrintTypeValue;

        [ObservableProperty]
        private WeightUnit weightUnitType;

        [ObservableProperty]
        private TransferWeightUnit transUnitType;

        /// <summary>
        /// Selection is held as a string value beside the list rather than as an item.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ComboBoxData> cameraList;

        [ObservableProperty]
        private string selectedCameraValue;

        [ObservableProperty]
        private ObservableCollection<FpsComboBoxData> fpsList;

        [ObservableProperty]
        private string selectedFpsValue;
    }
}
