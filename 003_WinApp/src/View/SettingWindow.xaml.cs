using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using System.Windows;
using System.Windows.Input;

namespace WinApp.View {
    /// <summary>
    /// SettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingWindow : Window {
        int _DevModeChangeCount = 0;

        public SettingWindow() {
            InitializeComponent();
            this.Top = 0;
            this.Left = 0;
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;
            // The settings are read into the view model when the window loads, and the detection
            // range is sent when it unloads.
            Loaded += (s, e) =>
            {
                ViewModelLocator.SettingViewModel.LoadedCommand.Execute(null);
                ViewModelLocator.DevelopViewModel.LoadDevelopCommand.Execute(null);
                _ = ViewModelLocator.SettingViewModel.LoadCameraSettingsAsync();
            };
            Unloaded += (s, e) => ViewModelLocator.SettingViewModel.UnloadCommand.Execute(null);
            // However the window closes (a tap outside or the title bar), the main window's pause
            // ends and the language setting is re-read.
            Closed += (s, e) => {
                if (AppVariables.IsWin10) Utils.EnableDesktopModeAutoInvoke(0);

                ViewModelLocator.PosWindowViewModel.IsPause = false;
                WeakReferenceMessenger.Default.Send("", "PosUpdateLanguage");//重新检测内部语言设置
            };
        }

        /// <summary>
        /// Tapping outside the settings content closes the window and also resets the tap counter
        /// and hides the developer tab.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            _DevModeChangeCount = 0;
            ViewModelLocator.SettingViewModel.IsShowDevelopMode = false;
            CloseWindow();
        }

        private void CloseWindow() {
            this.Close();
            Application.Current.MainWindow.Activate();
        }

        private void Cut_OnClick(object sender, RoutedEventArgs e) => SettingViewModel.SendCutCommandToPrinter();

        private void border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            _DevModeChangeCount++;
            // The seventh tap toggles the developer tab and resets the count; showing the tab
            // selects the last tab, hiding it returns to the first.
            if (_DevModeChangeCount > 6) {
                _DevModeChangeCount = 0;
                ViewModelLocator.SettingViewModel.IsShowDevelopMode = !ViewModelLocator.SettingViewModel.IsShowDevelopMode;
                SettingTabControl.SelectedIndex = ViewModelLocator.SettingViewModel.IsShowDevelopMode ? SettingTabControl.Items.Count - 1 : 0;
            }
        }
    }
}
