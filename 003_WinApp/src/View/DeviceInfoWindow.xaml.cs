/*
 * Device information window that hides the window owning it while it is open and acts as a hub for
 * child dialogs. Each child (activation, device IP, version detail) is shown modally with this
 * window as its owner, and this window hides itself meanwhile. When the child returns, this window
 * reappears and its owner is hidden again. It also copies the activation code to the clipboard and
 * hands device switching and leaving the shop to the shared user info view model.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Serilog;
using WinApp.Common;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// 设备信息
/// </summary>
public partial class DeviceInfoWindow : Window
{
    public DeviceInfoWindow()
    {
        InitializeComponent();
        // Closing by the title bar shows the main window again, as the window's own buttons do.
        Closed += (s, e) => Owner.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// 窗口初始化完成事件
    /// </summary>
    private void DeviceInfoWindow_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Hides the owner once loaded; any close restores it through the Closed handler.
        Owner.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// 关闭按钮事件
    /// </summary>
    private void CloseButton(object sender, RoutedEventArgs e)
    {
        Owner.Visibility = Visibility.Visible;
        Close();
    }

    /// <summary>
    /// 激活码
    /// </summary>
    private void ActivateCode_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only a left click opens the activation dialog; other buttons do nothing.
        if (e.ChangedButton == MouseButton.Left)
        {
            var activationWindow = new ActivationWindow();
            activationWindow.Owner = this;
            //注册激活窗口
            Visibility = Visibility.Hidden;
            // ShowDialog blocks until the child closes, so the visibility changes below run only
            // after it is gone.
            activationWindow.ShowDialog();
            Visibility = Visibility.Visible;
            Owner.Visibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// 激活码复制
    /// </summary>
    private void Copy_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // A clipboard failure is logged, and no success tip is shown.
        try {
            Clipboard.SetDataObject(ActivateCode.Text);
            AppVariables.App.Tip("复制成功", MsgType.Success);
        }
        catch (Exception exception)
        {
            Log.Error("复制失败:" + exception.Message);
        }
    }

    /// <summary>
    /// 设备IP信息
    /// </summary>
    private void DeviceIp(object sender, RoutedEventArgs e)
    {
        var deviceIpWindow = new DeviceIpWindow();
        deviceIpWindow.Owner = this;
        Visibility = Visibility.Hidden;
        deviceIpWindow.ShowDialog();
        Visibility = Visibility.Visible;
        Owner.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// 版本详情
    /// </summary>
    private void VersionDetail(object sender, MouseButtonEventArgs e)
    {
        var versionDetailWindow = new VersionDetailWindow();
        versionDetailWindow.Owner = this;
        Visibility = Visibility.Hidden;
        versionDetailWindow.ShowDialog();
        Visibility = Visibility.Visible;
        Owner.Visibility = Visibility.Hidden;
    }

    private void DeviceInfoTitle_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {

    }

    /// <summary>
    /// 设备切换
    /// </summary>
    private async void TurnDevice(object sender, MouseButtonEventArgs e)
    {
        // This handler neither closes the window nor restores the owner; it passes itself and true
        // to the view model.
        await ViewModelLocator.UserInfoViewModel.LeaveUser(this, true);
    }

    /// <summary>
    /// 设备离开
    /// </summary>
    private async void DeviceLeave(object sender, MouseButtonEventArgs e)
    {
        await ViewModelLocator.UserInfoViewModel.LeaveShopAsync();
        Owner.Visibility = Visibility.Visible;
        Close();
    }
}
