/*
 * Host window for the account settings. The overload that takes a window copies that window's size
 * and places itself at the screen's top-left corner.
 */
using System.Windows;
using System.Windows.Controls;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View
{
    /// <summary>
    /// ShowUpdateAccount.xaml 的交互逻辑
    /// </summary>
    public partial class ShowUpdateAccountWindow
    {
        public ShowUpdateAccountWindow()
        {
            InitializeComponent();
        }

        public ShowUpdateAccountWindow(Window window)
        {
            InitializeComponent();

            //新窗口大小设置与父窗口一样
            Height = window.Height;
            Width = window.Width;
            // Zero is the screen origin, not the passed window's position.
            Left = 0;
            Top = 0;
        }
    }
}
