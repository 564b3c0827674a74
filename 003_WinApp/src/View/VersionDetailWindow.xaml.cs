/*
 * Version detail window; its only behaviour is closing from its close button.
 */
using System.Windows;

namespace WinApp.View;

/// <summary>
/// 版本详情
/// </summary>
public partial class VersionDetailWindow
{
    public VersionDetailWindow()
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
