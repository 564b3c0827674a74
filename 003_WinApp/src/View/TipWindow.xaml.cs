/*
 * Small tip window that opens the main window when clicked. On load it takes a fixed minimum size,
 * restores its saved position clamped to the primary screen, and records its handle in
 * AppVariables. Opening the main window saves the position, hides this window, ends the pause and
 * shows the main window. When the NoPassWin32Message setting is on, a window-procedure hook
 * swallows WM_CLOSE. Dragging works unless the window is locked, and a right click asks whether to
 * exit the application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.View.Message;

namespace WinApp.View
{
    /// <summary>
    /// TipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipWindow
    {
        public TipWindow()
        {
            InitializeComponent();

            //是否设置不抢夺焦点
            if (Settings.Instance.NoPassWin32Message)
            {
                // The setting is read once at construction. The hook is added at SourceInitialized
                // because the native handle exists from then on.
                SourceInitialized += Window1_SourceInitialized;
            }

            Loaded += TipWindow_Loaded;
        }

        /// <summary>
        /// 不抢夺焦点
        /// </summary>
        void Window1_SourceInitialized(object? sender, EventArgs e)
        {
            // Stores the handle only if none is stored yet; the hook itself always uses this
            // window's own handle.
            var handle = new WindowInteropHelper(this).Handle;
            // TipWindow_Loaded later overwrites this value unconditionally with the same window's
            // handle.
            if (AppVariables.tipWindowHandle == IntPtr.Zero)
            {
                AppVariables.tipWindowHandle = handle;
            }

            //设置窗口接收win32消息
            var source = HwndSource.FromHwnd(handle);
            // The null-forgiving operator assumes this window's handle belongs to a live WPF window
            // in this process.
            source!.AddHook(WndProc);
        }

        /// <summary>
        /// 捕获windos发送的win32消息
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            //WM_CLOSE
            if (msg == 0x0010)
            {
                // Marking the message handled stops WPF's default processing, so a WM_CLOSE sent
                // to this window does not close it.
                handled = true;
                return IntPtr.Zero;
            }

            // For every other message, handled is left as it was, so WPF processes the message
            // normally.
            return IntPtr.Zero;
        }

        void TipWindow_Loaded(Object sender, RoutedEventArgs e)
        {
            //设置窗口大小
            Width = AppConstants.TipMinWidth;
            Height = AppConstants.TipMinHeight;

            //设置窗口位置
            var screenWidth = SystemParameters.PrimaryScreenWidth;
            var screenHeight = SystemParameters.PrimaryScreenHeight;

            var tipWindowPostision = Settings.Instance.TipWindowPostision;
            Serilog.Log.Debug($"PrimaryScreenWidth:{screenWidth},PrimaryScreenHeight:{screenHeight}," +
                              $"上次位置X:{tipWindowPostision.X},Y:{tipWindowPostision.Y}");

            Left = tipWindowPostision.X;
            Top = tipWindowPostision.Y;

            // Only the right and bottom edges are clamped. For example, with a 1920 screen, a 200
            // width and a saved X of 1800, 2000 exceeds 1920, so Left becomes 1720. A negative
            // saved X or Y is kept as is.
            if (Width + Left > screenWidth) //窗口+左边位置大于屏幕，取值
            {
                Left = screenWidth - Width;
            }

            if (Height + Top > screenHeight)
            {
                Top = screenHeight - Height;
            }

            Serilog.Log.Debug($"桌晶窗口最终位置X:{Left},Y:{Top}");

            //设置当前窗口句柄
            AppVariables.tipWindowHandle = new WindowInteropHelper(this).Handle;
        }

        void Window_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Serilog.Log.Information($"桌晶窗口-单击窗口.");
            OpenMainWindow();
        }

        void DragAreaGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //左键单击 展开主窗口
            Serilog.Log.Information($"桌晶窗口-单击窗口.");
            OpenMainWindow();
        }

        void OpenMainWindow()
        {
            //保存位置
            Settings.Instance.TipWindowPostision = new(Left, Top);

            Hide(); //隐藏贴边小窗口

            // If the application's main window is not a MainWindow, the tip window is still
            // hidden, but nothing else is shown.
            if (Application.Current.MainWindow is MainWindow t)
            {
                //取消暂停
                ViewModelLocator.PosWindowViewModel.IsPause = false;
                t.ShowWindow("OpenMainWindow"); //展开主窗口
                t.SubmitIfOverMinWeight();
            }
        }

        void TipWindow_Handle(object sender, MouseButtonEventArgs e)
        {
            if (Settings.Instance.IsWindowLocked)
            {
                return;
            }

            // Drags only on a single click, so a double click does not start DragMove.
            if (e.ClickCount == 1)
            {
                DragMove(); //窗口拖动
            }
        }

        void Border_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var showMessageWindow = new DoubleButtonMessageBox(string.Empty,
                "退出软件？",
                ShowMsgType.TextBlock)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();

            // ShowDialog returns a nullable bool. GetValueOrDefault treats a null result as false,
            // so only an explicit confirmation exits the application.
            if (showMessageWindow.GetValueOrDefault()) //点击确定退出
            {
                App.AppExit("Exit");
            }
        }
    }
}
