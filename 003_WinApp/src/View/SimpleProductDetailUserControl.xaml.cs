/*
 * Code-behind that only loads the simple product detail XAML layout; the class adds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using Serilog;
using WinApp.Common.Tools;

namespace WinApp.View;

/// <summary>
/// SimpleProductDetailUserControl.xaml 的交互逻辑
/// </summary>
public partial class SimpleProductDetailUserControl : UserControl
{
    public SimpleProductDetailUserControl()
    {
        InitializeComponent();
    }
}
