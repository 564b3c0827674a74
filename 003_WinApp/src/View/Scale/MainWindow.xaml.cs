/*
 * Shows a small popup in the work area's top-right corner. It closes when its view model sets
 * IsClose to true, or five seconds after loading. The static Instance caches one window and
 * creates it on first read; the timer callback closes it on the UI thread, then clears the cache
 * so the next read builds a new window.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using System.Windows;
using WinApp.ViewModels;

namespace WinApp.View.Scale;

/// <summary>
/// MainWindow.xaml 的交互逻辑
/// </summary>
public partial class ScaleMonitorView : Window
{
    #region 后台任务
    /// <summary>
    /// 后台任务
    /// </summary>
    private readonly System.Timers.Timer _timer = new System.Timers.Timer(5000); // 5 秒
    #endregion

    #region 实例对象

    private static ScaleMonitorView _scaleMonitorView;
    /// <summary>
    /// ScaleMonitorView 缓存
    /// </summary>
    public static ScaleMonitorView Instance { 
        get { return _scaleMonitorView ??= new ScaleMonitorView(); }
        set { _scaleMonitorView = value; } 
    }

    #endregion

    public ScaleMonitorView()
    {
        InitializeComponent();
        Loaded += WakeUpView_Loaded;
        // CloseWindowCommand pulses IsClose; the popup closes on it.
        var viewModel = (ScaleMonitorViewModel)DataContext;
        System.ComponentModel.PropertyChangedEventHandler onClose = (s, e) =>
        {
            if (e.PropertyName == nameof(ScaleMonitorViewModel.IsClose) && viewModel.IsClose)
                Close();
        };
        viewModel.PropertyChanged += onClose;
        // Unsubscribing on close stops the view model from keeping the closed window alive or
        // calling Close on it again.
        Closed += (s, e) => viewModel.PropertyChanged -= onClose;

        // 开启一个延迟任务，5s后关闭
        _timer.Elapsed += (s, args) =>
        {
            // 先关闭
            Dispatcher.Invoke(() =>
            {
                Close();
            });

            // 清除当前界面的实例
            Instance = null!;
        };
        _timer.AutoReset = false;
    }


    private void WakeUpView_Loaded(object sender, RoutedEventArgs e)
    {
        //取得工作区大小
        Rect screenSize = SystemParameters.WorkArea;
        // 窗口显示位置为工作区右上角
        Left = screenSize.Right - Width - 5; // 5px 间距
        // For example, a work area with Right 1920 and a 300-pixel-wide window gives Left 1615.
        Top = screenSize.Top + 5;

        // 开启做任务
        _timer.Start(); // 5秒后自动消失
    }

}
