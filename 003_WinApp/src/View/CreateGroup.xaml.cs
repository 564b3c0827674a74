/*
 * Dialog shell whose two buttons close the window, reporting cancel (false) or confirm (true)
 * through DialogResult to its caller.
 */
using System.Windows;

namespace WinApp.View;

/// <summary>
/// CreateGroup.xaml 的交互逻辑
/// </summary>
public partial class CreateGroup : Window
{
    public CreateGroup()
    {
        InitializeComponent();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }


    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
