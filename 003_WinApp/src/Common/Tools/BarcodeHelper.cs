using System.Runtime.InteropServices;
using System.Windows;
using WinApp.Class;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 条码输出到收银软件：先把焦点放到收银软件的输入框，再以键盘输入条码并回车
    /// </summary>
    public static class BarcodeHelper
    {
        /// <summary>
        /// 收银软件窗口句柄；切换收银软件时清零
        /// </summary>
        public static IntPtr ErpHwnd { get; set; } = IntPtr.Zero;

        /// <summary>
        /// 下次输出前要点击的位置（屏幕坐标）
        /// </summary>
        private static Point? commandPoint;

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint flags, int dx, int dy, uint data, UIntPtr extraInfo);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hwnd);

        private const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const uint MOUSEEVENTF_LEFTUP = 0x0004;

        public static void AddCommandInfor(Point point) => commandPoint = point;

        private static void Click(Point point)
        {
            SetCursorPos((int)point.X, (int)point.Y);
            mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// 焦点移到收银软件：鼠标点击方式点击设置中的输入框位置，其他方式激活收银窗口
        /// </summary>
        public static void BarcodeOutupControlFocus(ActiveMode mode)
        {
            if (mode == ActiveMode.MouseClick)
            {
                Click(Settings.Instance.CursorPoint);
            }
            else if (ErpHwnd != IntPtr.Zero)
            {
                SetForegroundWindow(ErpHwnd);
            }
        }

        /// <summary>
        /// 以键盘输入条码并回车；focus 为 true 时先把焦点移到收银软件
        /// </summary>
        public static void SendBarcode(BarcodeOutputModeEnums mode, string barcode, bool focus)
        {
            if (commandPoint is { } point)
            {
                Click(point);
                commandPoint = null;
            }
            if (focus)
            {
                Thread.Sleep(Settings.Instance.ClickDelay);
                BarcodeOutupControlFocus(Settings.Instance.ActiveMode);
            }
            System.Windows.Forms.SendKeys.SendWait(barcode + "{ENTER}");
        }
    }
}
