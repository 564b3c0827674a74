/*
 * Number pad for the settings view model. Each key forwards its label text to SettingNumberInput.
 * Cancel tells the view model to close the keyboard, then clears PeeledWindow's shared instance
 * and closes the PeeledWindow that hosts this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Serilog;
using WinApp.Common.Tools;

namespace WinApp.View;

/// <summary>
/// NumKeyboardUserControl2.xaml 的交互逻辑
/// </summary>
public partial class NumKeyboardUserControl2
{
    public NumKeyboardUserControl2()
    {
        InitializeComponent();
    }

    private void B_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Button b)
        {
            return;
        }

        SoundUtils.Playing();
        var random = b.Content.ToString();
        Log.Information("number keyboard input:" + random);
        ViewModelLocator.SettingViewModel.SettingNumberInput(random);
    }

    private void Cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        ViewModelLocator.SettingViewModel.CloseKeyboard();
        // Clearing the shared instance first makes the next PeeledWindow.Instance build a new
        // window, and PeeledWindow's Closed handler then skips its own reset.
        PeeledWindow.SetInstance();
        this.FindParentWindow<PeeledWindow>().Close();
    }
}
