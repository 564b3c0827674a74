/*
 * Mirrors the global IsEnableScaleTransfer setting on a developer page: the load command copies it
 * in once, and every later change to the property is written straight back to Settings.Instance.
 */
using WinApp.Class;
using WinApp.Common;
using WinApp.Service;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;


namespace WinApp.ViewModels
{
    /// <summary>
    /// 开发人员页面
    /// </summary>
    [Export]
    public partial class DevelopViewModel : SettingViewModel
    {
        [ObservableProperty]
        bool isEnableScaleTransfer;

        bool isLoaded = false;

        [RelayCommand]
        private void LoadDevelop()
        {
            // Repeat loads are ignored, so reopening the page never overwrites the current
            // property value.
            if (isLoaded)
                return;
            isLoaded = true;
            IsEnableScaleTransfer = Settings.Instance.IsEnableScaleTransfer;
        }

        partial void OnIsEnableScaleTransferChanged(bool value)
        {
            Settings.Instance.IsEnableScaleTransfer = value;
        }
    }
}
