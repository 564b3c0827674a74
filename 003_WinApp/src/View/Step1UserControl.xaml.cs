/*
 * Code-behind for the first setup step. One handler changes the one-click setup button's text on a
 * mouse event. The click handler runs the shared setting view model's one-key setup command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// Step1.xaml 的交互逻辑
/// </summary>
public partial class Step1UserControl : UserControl
{
    readonly SettingViewModel _settingViewModel = ViewModelLocator.SettingViewModel;

    public Step1UserControl()
    {
        InitializeComponent();
    }

    private void Button_NextStep_Click(object sender, MouseButtonEventArgs b)
    {
        OneClickSetupButton.Content = Constant.Step1_OneClickSetup_button3;
    }

    private void Button_NextStep1_Click(object sender, RoutedEventArgs e)
    {
        OneClickSetupButton.IsEnabled = false;
        // The command runs synchronously between disabling and re-enabling the button. If it
        // throws, the button stays disabled and keeps its text.
        _settingViewModel.OnekeySetupCommand();
        OneClickSetupButton.IsEnabled = true;
        OneClickSetupButton.Content = Constant.Step1_OneClickSetup_button4;
    }
}
