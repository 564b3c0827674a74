/*
 * Code-behind for the fourth step, which shows an example-image window owned by the install
 * window. It keeps one reference so that later clicks can reuse that window instead of always
 * building a new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Common.Tools;

namespace WinApp.View;

/// <summary>
/// Step4.xaml 的交互逻辑
/// </summary>
public partial class Step4UserControl : UserControl
{
    private Window? _stepWindow;
    private ShowExampleWindow? _showExampleWindow;

    public Step4UserControl()
    {
        InitializeComponent();
    }

    private void On_UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        _stepWindow = WinUtil.FindParentWindow<InstallWindow>(this);
    }

    /// <summary>
    /// 点击展示例图
    /// </summary>
    private void Button_ShowExample_Click(object sender, MouseButtonEventArgs e)
    {
        if (_showExampleWindow == null)
        {
            ShowExampleImage();
        }
        else
        {
            // A window still flagged IsShow is redisplayed with ShowWindow. When none exists yet,
            // or its flag is false, a new one is created.
            if (_showExampleWindow.IsShow)
            {
                _showExampleWindow.ShowWindow();
            }
            else
            {
                ShowExampleImage();
            }
        }
    }

    private void ShowExampleImage()
    {
        _showExampleWindow = new ShowExampleWindow(_stepWindow);
        // IsShow is set before showing, so the next click takes the reuse path.
        _showExampleWindow.IsShow = true;
        _showExampleWindow.Owner = _stepWindow;
        _showExampleWindow.ShowWindow();
    }
}
