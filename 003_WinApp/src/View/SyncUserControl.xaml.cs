/*
 * Code-behind for a WPF settings panel that handles data sync and auto-sync groups. The
 * radio-button handlers each write one SyncDataType value into the SettingViewModel held by the
 * control, and most buttons pass straight through to async view-model operations. The group
 * handlers open modal dialogs owned by the enclosing SettingWindow. After a confirmed dialog they
 * call the AiGrpc client and reload the auto-sync info through Utils. GetAutoSyncGroupInfo then
 * copies the matching group's name and devices into the view model and into Settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solvinix.JalsaDexPb;
using NORVANOR.SDK;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Models;
using WinApp.ViewModels;


namespace WinApp.View;

public partial class SyncUserControl
{
    /// <summary>
    /// Read once from ViewModelLocator when the control is created; every handler below goes
    /// through this reference.
    /// </summary>
    private readonly SettingViewModel ViewModel = ViewModelLocator.SettingViewModel;

    public SyncUserControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each of the five radio handlers runs on the tunnelling mouse-up, before the button's own
    /// click handling, and sets exactly one SyncDataType value.
    /// </summary>
    private void RadioButton_OnPreviewMouseLeftButtonUp(object a, MouseButtonEventArgs b)
    {
        ViewModel.SyncDataType = SyncDataType.Manual;
    }
    
    private void RadioButton_OnPreviewMouseLeftButtonUp2(object a, MouseButtonEventArgs b)
    {
        ViewModel.SyncDataType = SyncDataType.Data;
    }

    private void RadioButton_OnPreviewMouseLeftButtonUp3(object a, MouseButtonEventArgs b)
    {
        ViewModel.SyncDataType = SyncDataType.Auto;
    }

    private void RadioButton_OnPreviewMouseLeftButtonUp4(object a, MouseButtonEventArgs b)
    {
        ViewModel.SyncDataType = SyncDataType.Cloud;
    }

    private void RadioButton_OnPreviewMouseLeftButtonUp5(object a, MouseButtonEventArgs b)
    {
        ViewModel.SyncDataType = SyncDataType.PriceTag;
    }

    /// <summary>
    /// The async void handlers hand control back to the dispatcher at the first await, so the UI
    /// stays responsive while the view-model operation runs.
    /// </summary>
    private async void Button_OnClick(object a, RoutedEventArgs b)
    {
        await ViewModel.ExportData();
    }

    private async void Sync_OnPreviewMouseLeftButtonUp(object a, MouseButtonEventArgs b)
    {
        await ViewModel.ManualSync();
    }

    private async void LocalUpgrade_OnClick(object a, RoutedEventArgs b)
    {
        await ViewModel.LearningDataAsync();
    }

    private async void CloudLearningData_OnClick(object a, RoutedEventArgs b)
    {
        await ViewModel.CloudLearningDataAsync();
    }

    private async void CloudConfigUpdate_OnClick(object a, RoutedEventArgs b)
    {
        await ViewModel.CloudConfigUpdateAsync();
    }

    private async void Btn_Create_OnClick(object a, MouseButtonEventArgs b)
    {
        CreateGroup createGroup = new()
        {
            Owner = WinUtil.FindParentWindow<SettingWindow>(this)
        };
        // ShowDialog blocks until the dialog closes, and DialogResult is true only when it was
        // confirmed; a null or false result skips all group work.
        createGroup.ShowDialog();
        if (createGroup.DialogResult == true)
        {
            string groupName = createGroup.GroupName.Text.Trim();
            var t = await AiGrpc.Instance.AutoSyncCreateGroupAsync(groupName);
            // The reload comes before the lookup, so the AutoSyncInfo.GroupID read next reflects
            // the refreshed info.
            await Utils.LoadAutoSyncInfoAsync();

            await GetAutoSyncGroupInfo(AppVariables.AutoSyncInfo.GroupID);
            
        }

        // This runs only when the dialog was confirmed. If auto sync is already on, sync is
        // reopened with the All rule; otherwise turning the flag on is left to the view model.
        if (createGroup.DialogResult != true)
        {
            return;
        }
        if (ViewModel.IsAutoSyncEnable)
        {
            SettingViewModel.OpenDataSync(AutoSyncDataSyncRule.Duplex);
        }
        else
        {
            ViewModel.IsAutoSyncEnable = true;
        }
    }

    private async void Btn_Add_OnClick(object a, MouseButtonEventArgs b)
    {
        GroupList groupList = new()
        {
            Owner = WinUtil.FindParentWindow<SettingWindow>(this)
        };
        groupList.ShowDialog();
        if (groupList.DialogResult == true)
        {
            // Looks up the group chosen in the list dialog by its ID, not the ID stored in
            // AutoSyncInfo.
            await GetAutoSyncGroupInfo(groupList.SelectedGroup.ID);
            await Utils.LoadAutoSyncInfoAsync();
        }
        
        if (groupList.DialogResult != true)
        {
            return;
        }
        if (ViewModel.IsAutoSyncEnable)
        {
            SettingViewModel.OpenDataSync(AutoSyncDataSyncRule.Duplex);
        }
        else
        {
            ViewModel.IsAutoSyncEnable = true;
        }
        
    }

    private async void Logout_OnClick(object a, RoutedEventArgs b)
    {
        // The group flag is cleared before the exit call, so the panel drops the group view
        // without waiting for the reply.
        ViewModel.IsHaveSyncGroup = false;
        var t = await AiGrpc.Instance.AutoSyncExitGroupAsync();
        await Utils.LoadAutoSyncInfoAsync();
        // After the reload, auto sync stays enabled only if the DataSyncRule is not the enum's
        // default value.
        ViewModel.IsAutoSyncEnable = AppVariables.AutoSyncInfo.DataSyncRule != default;
    }

    private async void EditGroup_OnClick(object a, RoutedEventArgs b)
    {
        UpdateGroup updateGroup = new()
        {
            Owner = WinUtil.FindParentWindow<SettingWindow>(this)
        };
        updateGroup.ShowDialog();
        if (updateGroup.DialogResult == true)
        {
            var groupName = updateGroup.GroupName.Text.Trim();
            var t = await AiGrpc.Instance.AutoSyncUpdateGroupNameAsync(groupName);
            await Utils.LoadAutoSyncInfoAsync();
            // The displayed name comes from the dialog text, not from a server reply.
            ViewModel.SyncGroupName = groupName;
        }
    }

    /// <summary>
    /// Fetches every group and keeps the first one whose GroupID matches; a non-Success status,
    /// null Data or no match returns with the view model unchanged.
    /// </summary>
    private async Task GetAutoSyncGroupInfo(string groupID)
    {
        var t = await AiGrpc.Instance.AutoSyncGetGroupsInfoAsync();
        var reply = t.Item1;

        if (t is { Item2: StatusCode.Success } && reply?.Data != null)
        {
            var autoSyncGroupInfo = reply.Data.Groups.FirstOrDefault(x => x.GroupID == groupID);
            if (autoSyncGroupInfo is null)
            {
                return;
            }

            ViewModel.SyncGroupName = autoSyncGroupInfo.GroupName;
            Settings.Instance.SyncGroupID = autoSyncGroupInfo.GroupID;
            // Editing is enabled only when the group's ID equals this device's serial; for
            // example, group "X1" with DeviceSN "X1" enables it.
            ViewModel.IsEditGroupEnable = autoSyncGroupInfo.GroupID == AppVariables.AutoSyncInfo.DeviceSN;

            // Maps each reply device into an AutoSyncDevice, and ToList copies the IP addresses
            // into a new list.
            List<AutoSyncDevice> devices = autoSyncGroupInfo.DeviceInfoList.Select(x =>
                new AutoSyncDevice
                {
                    DeviceSN = x.DeviceSN,
                    HostName = x.HostName,
                    SystemType = x.SystemType,
                    AlgoModel = x.AlgoModel,
                    ServicePort = x.ServicePort,
                    IpAddrList = x.IpAddrList.ToList(),
                    DataSyncRule = x.DataSyncRule,
                    Status = x.Status,
                    LatestPullAt = x.LatestPullAt

                }).ToList();

            // Assigns a new collection instead of changing the existing one.
            ViewModel.AutoSyncDevices = new(devices);

            // The same device list is stored as Newtonsoft JSON in Settings.
            Settings.Instance.AutoSyncDeviceInfo = Newtonsoft.Json.JsonConvert.SerializeObject(devices);
        
            // Set last, so this flag becomes true only once a matching group has filled in the
            // name and devices.
            ViewModel.IsHaveSyncGroup = true;
        }
        
    }

    private async void TextBlock_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // The device ID is carried in the TextBlock's Tag; any other sender, or a Tag that is not
        // a string, does nothing.
        if (sender is TextBlock { Tag: string deviceID })
        {
            var t = await AiGrpc.Instance.AutoSyncRemoveDeviceAsync(Settings.Instance.SyncGroupID, deviceID);
            // Shows the reply's msg text as a Success tip.
            AppVariables.App.Tip(t.msg, MsgType.Success);
        }
    }
}
