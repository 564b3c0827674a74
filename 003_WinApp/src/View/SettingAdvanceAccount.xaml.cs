/*
 * Account settings panel hosted inside ShowUpdateAccountWindow. Saving calls SaveSettings on the
 * view model held by ViewModelLocator and then closes the host window; the close button only
 * closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View
{
    /// <summary>
    /// SettingAdvanceAccount.xaml 的交互逻辑
    /// </summary>
    public partial class SettingAdvanceAccountUserControl : UserControl
    {
        /// <summary>
        /// Taken from ViewModelLocator, so SaveSettings acts on the instance held there.
        /// </summary>
        readonly ShowUpdateAccountViewModel showUpdateAccountViewModel = ViewModelLocator.ShowUpdateAccountViewModel;

        public SettingAdvanceAccountUserControl()
        {
            InitializeComponent();
        }

        private void Button_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            showUpdateAccountViewModel.SaveSettings();
            Close();
        }

        private void CloseButton_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Close walks up the visual tree to a ShowUpdateAccountWindow, so this control expects to
        /// be hosted in one.
        /// </summary>
        private void Close()
        {
            //上级窗口关闭
            WinUtil.FindParentWindow<ShowUpdateAccountWindow>(this).Close();
        }
    }
}
