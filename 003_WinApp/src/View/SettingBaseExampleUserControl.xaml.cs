/*
 * Example panel hosted in a ShowExampleWindow. Pressing its flat button by mouse or touch hides
 * that parent window instead of closing it, so the same window can be shown again.
 */
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Common.Tools;

namespace WinApp.View;

/// <summary>
/// SettingBaseExampleUserControl.xaml 的交互逻辑
/// </summary>
public partial class SettingBaseExampleUserControl : UserControl
{
    public SettingBaseExampleUserControl()
    {
        InitializeComponent();
    }

    private void AduFlatButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        this.FindParentWindow<ShowExampleWindow>().Hide();
    }
    private void AduFlatButton_PreviewTouchDown(object? sender, TouchEventArgs e)
    {
        this.FindParentWindow<ShowExampleWindow>().Hide();
    }
}
