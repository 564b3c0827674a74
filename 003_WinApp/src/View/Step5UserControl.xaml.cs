/*
 * Code-behind for the fifth step. The next handler fetches ERP info over HTTP, stores it in the
 * settings singleton and rebuilds the view model's handler-type options. The other handlers open
 * capture, screenshot and advanced-settings windows tied to the install window found on Loaded.
 * Only the screenshot window is given that window as Owner.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Common.Tools;

namespace WinApp.View
{
    /// <summary>
    /// Step5.xaml 的交互逻辑
    /// </summary>
    public partial class Step5UserControl : UserControl
    {
        private Window? _stepWindow;

        public Step5UserControl()
        {
            InitializeComponent();
        }

        private void On_UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _stepWindow = WinUtil.FindParentWindow<InstallWindow>(this);
        }

        /// <summary>
        /// 下一步
        /// </summary>
        private async void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var usernameErpInfoListTask = HttpUtils.GetErpInfo();

            var usernameErpInfoList = await usernameErpInfoListTask;
            // A null result leaves the stored list, the options and the selection unchanged.
            if (usernameErpInfoList is not null)
            {
                Class.Settings.Instance.ErpInfoList = usernameErpInfoList;

                // Each entry becomes a combo item whose ID is the numeric ID as text. For example,
                // ID 3 gives "3", which the selection string set below has to match.
                ViewModelLocator.SettingViewModel.ErpHandlerTypeList = new ObservableCollection<ViewModels.ComBoxItemViewModel>(usernameErpInfoList.Select(item => new ViewModels.ComBoxItemViewModel()
                {
                    ID = item.ID.ToString(),
                    Name = item.Name
                }));

                // The selection is restored from the stored handler type after the option list has
                // been replaced.
                ViewModelLocator.SettingViewModel.ErpHandlerType = Class.Settings.Instance.ErpHandlerType.ToString();
            }
        }

        /// <summary>
        /// 截取窗口标题
        /// </summary>
        private void CaptureWindowTitle_Click(object sender, MouseButtonEventArgs e)
        {
            var captureWindow = new CaptureWindow(_stepWindow);
            // An empty handler is attached, so IsFirstAction has a subscriber that does nothing.
            captureWindow.IsFirstAction += focusWindow => { };
            captureWindow.Show();
        }

        /// <summary>
        /// 查看截图
        /// </summary>
        private void ViewAreaTemplateScreenshot_Click(object sender, MouseButtonEventArgs e)
        {
            var showScreenShotWindow = new ShowScreenShotWindow(_stepWindow) { Owner = _stepWindow };
            showScreenShotWindow.Show();
        }

        /// <summary>
        /// 高级设置
        /// </summary>
        private void AdvancedSettings_Click(object? sender, RoutedEventArgs? e)
        {
            var settingFocusWindow = new SettingFocusWindow(_stepWindow);
            settingFocusWindow.Show();
        }

        private void AdvancedSettings_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse-up reuses the click handler, passing null for the sender and arguments it
            // ignores.
            AdvancedSettings_Click(null, null);
        }
    }
}
