using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WinApp.Class;
using WinApp.Service.Cash;

namespace WinApp.View;

/// <summary>
/// 截取窗口标题：铺满屏幕的半透明窗口，点击处下方窗口的标题存入 CashMonitorHandle 并交给 IsFirstAction
/// </summary>
public class CaptureWindow : Window
{
    [DllImport("user32.dll")]
    private static extern IntPtr WindowFromPoint(System.Drawing.Point point);

    [DllImport("user32.dll")]
    private static extern IntPtr GetAncestor(IntPtr hwnd, uint flags);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int count);

    public event Action<string> IsFirstAction;

    public CaptureWindow(Window owner)
    {
        // The owner (the full-screen wizard) is hidden while capturing, so the click reaches the
        // window beneath it; it is shown again when this window closes.
        owner.Hide();
        Closed += (s, e) => owner.Show();
        WindowStyle = WindowStyle.None;
        AllowsTransparency = true;
        Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
        WindowState = WindowState.Maximized;
        Topmost = true;
        Cursor = Cursors.Cross;
        MouseLeftButtonUp += OnCapture;
    }

    private void OnCapture(object sender, MouseButtonEventArgs e)
    {
        var position = PointToScreen(e.GetPosition(this));
        Hide();
        var hwnd = GetAncestor(WindowFromPoint(new System.Drawing.Point((int)position.X, (int)position.Y)), 2);
        var title = new StringBuilder(256);
        GetWindowText(hwnd, title, title.Capacity);
        var captured = title.ToString();
        // The title joins the comma-separated list of payment windows that CashService watches.
        var handles = Settings.Instance.CashMonitorHandle;
        Settings.Instance.CashMonitorHandle = string.IsNullOrEmpty(handles) ? captured : $"{handles},{captured}";
        CashService.Instance.ClearHandle();
        IsFirstAction?.Invoke(captured);
        Close();
    }
}
