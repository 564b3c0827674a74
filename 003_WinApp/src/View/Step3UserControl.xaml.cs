/*
 * Code-behind for the third step. It opens account and template windows owned by the enclosing
 * install window, and asks the setting view model to copy a configuration address. The install
 * window is looked up when the control loads, so before Loaded has run the windows get a null
 * owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Serilog;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// Step3.xaml 的交互逻辑
/// </summary>
public partial class Step3UserControl : UserControl
{
    private Window? _stepWindow;

    public Step3UserControl()
    {
        InitializeComponent();
    }

    private void On_UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // The parent InstallWindow is cached for use as owner by the click handlers below.
        _stepWindow = WinUtil.FindParentWindow<InstallWindow>(this);
    }

    /// <summary>
    /// 上传模板数据按钮点击
    /// </summary>
    private void Button_UploadAccountTemplate_Click(object o, MouseButtonEventArgs e)
    {
        try
        {
            //显示账户表格界面
            var updateAccountWindow = new ShowUpdateAccountWindow(_stepWindow) { Owner = _stepWindow };
            updateAccountWindow.Show();

            // The template is initialised after the window is shown. An exception from creating,
            // showing or initialising is logged rather than rethrown.
            ViewModelLocator.ShowUpdateAccountViewModel.IninTemplate();
        }
        catch (Exception ex)
        {
            Log.Error(Constant.Error + ex.Message);
        }
    }

    /// <summary>
    /// 点击标准账户模板
    /// </summary>
    private void Button_StandardAccountTemplate_Click(object o, MouseButtonEventArgs e)
    {
        var updateTemplateWindow = new ShowUpdateTemplateWindow(_stepWindow) { Owner = _stepWindow };
        updateTemplateWindow.Show();
    }

    /// <summary>
    /// 复制配置地址
    /// </summary>
    private void OpenBrowser_Click(object sender, MouseButtonEventArgs e)
    {
        ViewModelLocator.SettingViewModel.CopyConfigureAddress();
    }
}
