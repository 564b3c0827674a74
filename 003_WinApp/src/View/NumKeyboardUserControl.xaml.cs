/*
 * Number pad that passes each key's label to the change-price view model and confirms the price on
 * OK. Each key press plays a sound, logs the label and passes it on unchanged, so the view model
 * decides what the label means. The OK press goes through the Debounce held by this control, and
 * its action then awaits ChangePrice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Serilog;
using WinApp.Common.Tools;
using WinApp.Helpers;

namespace WinApp.View;

/// <summary>
/// NumKeyboardUserControl.xaml 的交互逻辑
/// </summary>
public partial class NumKeyboardUserControl
{
    private readonly Debounce _debounce;

    public NumKeyboardUserControl()
    {
        InitializeComponent();

        // One Debounce per control instance, so repeated OK presses on the same keypad all share
        // it.
        _debounce = new Debounce(500);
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
        ViewModelLocator.ChangePriceViewModel.HandleKeyboardInput(random);
    }

    private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        _debounce.Trigger(async () =>
        {
            // Dispatcher.InvokeAsync runs ChangePrice on this control's UI thread, whichever
            // thread the debounced action runs on.
            await Dispatcher.InvokeAsync(async () =>
            {
                await ViewModelLocator.ChangePriceViewModel.ChangePrice();
            });
        });
    }
}
