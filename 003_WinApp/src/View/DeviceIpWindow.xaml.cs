/*
 * Device IP information window; its only behaviour is closing from its close button.
 */
using System.Windows;

namespace WinApp.View;

/// <summary>
/// 设备ip信息
/// </summary>
public partial class DeviceIpWindow : Window
{
    public DeviceIpWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 关闭按钮事件
    /// </summary>
    private void CloseButton(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
