/*
 * Dialog whose buttons report cancel (false) or confirm (true) through DialogResult, then close
 * the window.
 */
using System.Windows;

namespace WinApp.View;

public partial class UpdateGroup : Window
{
    public UpdateGroup()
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
