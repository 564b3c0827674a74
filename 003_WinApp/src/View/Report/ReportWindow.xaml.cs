/*
 * Shows a report window that fills the primary screen. Once loaded, it asks the
 * ReportWindowViewModel resolved from the Ioc container to load reports, so that view model must
 * be registered.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using System;
using System.Windows;
using WinApp.Common;
using WinApp.ViewModels;

namespace WinApp.View.Report;

/// <summary>
/// ReportWindow.xaml 的交互逻辑
/// </summary>
public partial class ReportWindow : Window
{
    public ReportWindow()
    {
        this.InitializeComponent();

        // Sized to the primary screen's full pixel bounds, not the work area, so it can cover the
        // taskbar.
        this.Width = SystemParameters.PrimaryScreenWidth;
        this.Height = SystemParameters.PrimaryScreenHeight;
        //把左上定位
        this.Left = this.Top = 0;
    }

    /// <summary>
    /// 窗口加载完成后，动态生成内容
    /// </summary>
    private async void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // 动态生成内容
        await Ioc.Default.GetRequiredService<ReportWindowViewModel>().LoadReportsAsync();
    } 

    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }


} 
