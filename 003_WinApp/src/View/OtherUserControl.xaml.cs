/*
 * Runs the maintenance actions of the settings window: clearing the local cache, clearing data,
 * restoring factory state, and exporting to or importing from .lq files. Every action except
 * import first shows a modal DoubleButtonMessageBox owned by the enclosing SettingWindow and
 * continues only when its DialogResult is true. The checkboxes the user ticked in that box then
 * decide what the action does. The factory reset works on the static SkuService.SkuCache and
 * Settings.Instance, which other parts of the application also read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Serilog;
using Solvinix.JalsaDexPb;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.DBDataAccess;
using WinApp.Helpers;
using WinApp.Models;
using WinApp.Models.Cloud;
using WinApp.Service;
using WinApp.View.Message;

namespace WinApp.View
{
    public partial class OtherUserControl : UserControl
    {
        /// <summary>
        /// Both services are resolved from ServiceLocator during field initialization, so the
        /// locator must already be configured when this control is constructed.
        /// </summary>
        private readonly SkuService _skuService = ServiceLocator.GetRequiredService<SkuService>();
        private readonly HttpUtils _httpUtils = ServiceLocator.GetRequiredService<HttpUtils>();

        public OtherUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清除本地缓存
        /// </summary>
        private void OpenCleanCacheControl(object? sender, RoutedEventArgs e)
        {
            Log.Information("开始处理OpenCleanCacheControl操作");
            DoubleButtonMessageBox buttonMessageBox =
                new DoubleButtonMessageBox(AppResources.ClearLocalCache, string.Empty,
                    ShowMsgType.RedTextBlock);
            buttonMessageBox.Owner = WinUtil.FindParentWindow<SettingWindow>(this);
            buttonMessageBox.ShowDialog();
            // DialogResult is a nullable bool, so a dialog closed without a choice (null) is
            // treated like an explicit cancel (false).
            var isUpdate = buttonMessageBox.DialogResult;
            if (isUpdate == true)
            {
                // The same reset of SkuModelVersion to 0 also opens the factory-reset path in
                // ClearAllData.
                Settings.Instance.SkuModelVersion = 0;

                //清理壁纸
                ViewModelLocator.SettingViewModel.CleanWallpaper();
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        private async void ClearDb(object? sender, RoutedEventArgs e)
        {
            Log.Information("开始处理ClearDb操作");
            DoubleButtonMessageBox buttonMessageBox =
                new DoubleButtonMessageBox(AppResources.ClearData, AppResources.ClearDataContent,
                    ShowMsgType.TextBlock);
            buttonMessageBox.Owner = WinUtil.FindParentWindow<SettingWindow>(this);
            buttonMessageBox.ShowDialog();
            // Only an explicit confirmation (true) continues; false or null leaves the data
            // untouched.
            var isUpdate = buttonMessageBox.DialogResult;
            if (isUpdate == true)
            {
                ViewModelLocator.SettingViewModel.ClearDataAsync();
            }
        }

        /// <summary>
        /// 恢复出厂
        /// </summary>
        private async void ClearAllData(object? sender, RoutedEventArgs e)
        {
            try
            {
                Log.Information("开始处理ClearAllData操作");
                DoubleButtonMessageBox buttonMessageBox =
                    new DoubleButtonMessageBox(AppResources.RestoreToFactory, string.Empty, ShowMsgType.CheckBox);
                buttonMessageBox.Owner = WinUtil.FindParentWindow<SettingWindow>(this);
                buttonMessageBox.ShowDialog();
                var isUpdate = buttonMessageBox.DialogResult;
                if (isUpdate == true)
                {
                    Settings.Instance.SkuModelVersion = 0;
                    _skuService.ClearDemoData();

                    // 清理图标
                    var skus = new List<SkuModel>();
                    // When icons are kept, each cached SKU is only flagged as deleted. Otherwise
                    // its icon status, name, path and URL are also reset and its source is set
                    // back to Cloud.
                    if (buttonMessageBox.IsIconsSaved)
                    {
                        foreach (var sku in SkuService.SkuCache.Values)
                        {
                            sku.IsDeleted = DeleteState.ISDELETED;
                        }
                    }
                    else
                    {
                        foreach (var sku in SkuService.SkuCache.Values)
                        {
                            sku.IsDeleted = DeleteState.ISDELETED;
                            sku.IconStatus = IconStatus.Unconfigured;
                            sku.IconName = string.Empty;
                            sku.IconPath = string.Empty;
                            sku.IconUrl = string.Empty;
                            sku.SourceType = SourceType.Cloud;
                        }
                    }

                    // The whole cache, including every flag changed above, is written to the
                    // database in one Storageable call. The list built earlier is replaced here.
                    skus = SkuService.SkuCache.Values.ToList();
                    var dbContext = ServiceLocator.GetRequiredService<DbContext>();
                    await dbContext.Storageable(skus).ExecuteCommandAsync();

                    // Reloading after the write makes the in-memory cache match what was just
                    // persisted.
                    _skuService.LoadCache();
                    AppVariables.App.Tip(AppResources.SuccessfulSettings, MsgType.Success);
                }

                Log.Information("结束处理ClearAllData操作");
            }
            catch (Exception ex)
            {
                // A failure is only logged. The user gets no error tip, unlike the export and
                // import paths.
                Log.Error("处理ClearAllData操作失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 一键导出
        /// </summary>
        private async void OpenOneClickExportControl(object? sender, RoutedEventArgs e)
        {
            try
            {
                Log.Information("开始处理OpenOneClickExportControl操作");
                DoubleButtonMessageBox buttonMessageBox =
                    new DoubleButtonMessageBox(AppResources.OneClickExport, string.Empty,
                        ShowMsgType.ExportCheckBox);
                buttonMessageBox.Owner = WinUtil.FindParentWindow<SettingWindow>(this);
                buttonMessageBox.ShowDialog();
                var isUpdate = buttonMessageBox.DialogResult;
                if (isUpdate == true)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "Data files (*.lq)|*.lq";
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // The default file name is the current local time formatted as a 14-digit
                    // year-to-second stamp plus the .lq extension, so repeated exports do not
                    // suggest the same name.
                    saveFileDialog.FileName = $"{DateTime.Now:yyyyMMddHHmmss}.lq";
                    saveFileDialog.DefaultExt = ".lq";
                    saveFileDialog.Title = AppResources.OneClickExport;
                    var dialogResult = saveFileDialog.ShowDialog();
                    // If the save dialog is cancelled, nothing is exported and no tip is shown.
                    if (dialogResult == true)
                    {
                        // 创建导出选项
                        var exportOptions = new Models.ExportOptionsStruct(
                            isLearnData: buttonMessageBox.IsLearnData,
                            isIcons: buttonMessageBox.IsIcons,
                            isDbData: buttonMessageBox.IsDbData,
                            isIniFile: buttonMessageBox.IsIniFile
                        );

                        // ExportHelper receives the four flags together with the chosen path. The
                        // success tip and the end log line are reached only if this call completes
                        // without throwing.
                        await ServiceLocator.GetRequiredService<ExportHelper>().ReadyData(exportOptions, saveFileDialog.FileName);

                        AppVariables.App.Tip(AppResources.SuccessfulSettings, MsgType.Success);
                        Log.Information("结束处理OpenOneClickExportControl操作");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the dialogs or from the export itself, ends in an
                // error tip and a log entry holding only the exception message.
                AppVariables.App.Tip(AppResources.SettingFailed, MsgType.Error);
                Log.Error("处理OpenOneClickExportControl操作失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 一键导入
        /// </summary>
        private async void OpenOneClickImportControl(object? sender, RoutedEventArgs e)
        {
            Log.Information("开始处理OneClickImportControl操作");
            // Import skips any confirmation dialog and goes straight to the file picker.
            OpenFileDialog saveFileDialog = new OpenFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog.Filter = "LQ files (*.lq)|*.lq";
            var dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult == true)
            {
                // If the picked path no longer exists, the handler returns silently with no tip.
                if (!File.Exists(saveFileDialog.FileName)) return;
                // LearnDataImportMode.Full is passed as the import mode. Only exceptions thrown by
                // the import are caught here, while dialog and file-check failures fall outside
                // this try.
                try
                {
                    // 覆盖模式导入
                    await ServiceLocator.GetRequiredService<ImportHelper>().ImportDataAsync(saveFileDialog.FileName, LearnDataImportMode.Full);
                    AppVariables.App.Tip(AppResources.SuccessfulSettings, MsgType.Success);
                    Log.Information("一键导入数据成功");
                }
                catch (Exception ex)
                {
                    // On failure the user sees the generic SettingFailed tip, and the log keeps
                    // only the exception message, not the stack trace.
                    AppVariables.App.Tip(AppResources.SettingFailed, MsgType.Error);
                    Log.Error("一键导入数据失败：" + ex.Message);
                }
            }
        }
    }
}
