/*
 * Host window for the template settings. The overload that takes a window copies only its height
 * and width, then pins this window to the top-left corner of the screen.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View
{
    /// <summary>
    /// ShowUpdateTemplateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShowUpdateTemplateWindow
    {
        public ShowUpdateTemplateWindow()
        {
            InitializeComponent();
        }

        public ShowUpdateTemplateWindow(Window window)
        {
            InitializeComponent();

            //新窗口大小设置与父窗口一样
            Height = window.Height;
            Width = window.Width;
            // The passed window's Left and Top are not used.
            Left = 0;
            Top = 0;
        }
    }
}
