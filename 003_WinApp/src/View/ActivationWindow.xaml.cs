/*
 * Activation dialog whose handlers pass work to the shared user info view model. The typed key is
 * submitted for activation, while the other links close the dialog first and then run a package
 * expiry check or try to open the camera.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using WinApp.Common;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// 激活窗口
/// </summary>
public partial class ActivationWindow
{
    private readonly UserInfoViewModel _userInfoViewModel = ViewModelLocator.UserInfoViewModel;
    public ActivationWindow()
    {
        InitializeComponent();
        Loaded+= OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        Width = AppConstants.ActiveMinWidth;
    }

    private async void Activate(object sender, RoutedEventArgs e)
    {
        await _userInfoViewModel.ActivateAsync(ActivationKeyBox.Text);
    }

    private void GoReturn(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// 跳转点餐页面
    /// </summary>
    private async void TurnPos(object sender, MouseButtonEventArgs e)
    {
        Close();
        await _userInfoViewModel.IsFirstCheckPackageExpire();
    }

    private async void OpenCamera(object sender, MouseButtonEventArgs e)
    {
        Close();
        // The camera panel is flagged for display only when opening the camera reports success.
        if (await ViewModelLocator.SettingViewModel.OpenCameraAsync())
        {
            ViewModelLocator.PosWindowViewModel.IsShowCamera = true;
        }

    }
}
