/*
 * Two-button dialog showing the given title. Each button sets DialogResult, which closes a modally
 * shown window and returns false or true to the caller.
 */
using System.Windows;
using WinApp.Common;

namespace WinApp.View;

/// <summary>
/// LittleMessageBox.xaml 的交互逻辑
/// </summary>
public partial class LittleMessageBox
{
    public LittleMessageBox(string title)
    {
        InitializeComponent();
        Loaded += OnLoaded;
        // The window itself is the binding source, so XAML bindings resolve to its own members.
        DataContext = this;
        TitleBlock.Text = title;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        Width = AppConstants.ActiveMinWidth;
    }

    private void Button_Click1(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void Button_Click2(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
