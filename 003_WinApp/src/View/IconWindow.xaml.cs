/*
 * Code-behind for the icon window; construction only loads its XAML content.
 */
using System.Windows;

namespace WinApp.View
{
    /// <summary>
    /// IconWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IconWindow
    {
        public IconWindow()
        {
            InitializeComponent();
        }

    }
}
