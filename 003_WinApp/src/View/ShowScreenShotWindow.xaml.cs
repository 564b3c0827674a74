/*
 * Window for a screenshot view; the second constructor takes its size from another window and
 * places it at the screen's top-left corner.
 */
using System.Windows;

namespace WinApp.View
{
    /// <summary>
    /// ShowScreenShotWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShowScreenShotWindow : Window
    {

        public ShowScreenShotWindow()
        {
            InitializeComponent();
        }

        public ShowScreenShotWindow(Window window)
        {
            InitializeComponent();
            Height = window.Height;
            Width = window.Width;
            Left = 0;
            Top = 0;
        }
    }
}
