/*
 * Code-behind for the second step; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WinApp.View;

/// <summary>
/// Step2.xaml 的交互逻辑
/// </summary>
public partial class Step2UserControl : UserControl
{
    public Step2UserControl()
    {
        InitializeComponent();
    }
}
