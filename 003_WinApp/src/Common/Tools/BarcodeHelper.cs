using System.Runtime.InteropServices;
using System.Windows;
using Win32Interop;
using WinApp.Class;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 条码输出到收银软件：先把焦点放到收银软件的输入框，再按设置的输出方式输入条码并回车
    /// </summary>
    public static class BarcodeHelper
    {
        /// <summary>
        /// 收银软件窗口句柄：输出条码时在前台的非本程序窗口；切换收银软件时清零
        /// </summary>
        public static IntPtr ErpHwnd { get; set; } = IntPtr.Zero;

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint flags, int dx, int dy, uint data, UIntPtr extraInfo);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte vk, byte scan, uint flags, UIntPtr extraInfo);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern short VkKeyScan(char ch);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool GetGUIThreadInfo(uint threadId, ref GuiThreadInfo info);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadKeyboardLayout(string id, uint flags);

        [StructLayout(LayoutKind.Sequential)]
        private struct GuiThreadInfo
        {
            public int Size, Flags;
            public IntPtr Active, Focus, Capture, MenuOwner, MoveSize, Caret;
            public int CaretLeft, CaretTop, CaretRight, CaretBottom;
        }

        private const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const uint MOUSEEVENTF_LEFTUP = 0x0004;
        private const uint KEYEVENTF_KEYUP = 0x0002;
        private const byte VK_SHIFT = 0x10;
        private const byte VK_RETURN = 0x0D;
        private const uint WM_INPUTLANGCHANGEREQUEST = 0x0050;
        private const uint WM_KEYDOWN = 0x0100;
        private const uint WM_KEYUP = 0x0101;
        private const uint WM_CHAR = 0x0102;

        /// <summary>
        /// 点击指定位置（如搜索到的唯一商品），立即执行
        /// </summary>
        public static void AddCommandInfor(Point point) => Click(point);

        private static void Click(Point point)
        {
            SetCursorPos((int)point.X, (int)point.Y);
            mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// 焦点移到收银软件：鼠标点击方式点击设置中的输入框位置（设置二次点击时点两次），其他方式激活收银窗口
        /// </summary>
        public static void BarcodeOutupControlFocus(ActiveMode mode)
        {
            if (mode == ActiveMode.MouseClick)
            {
                Click(Settings.Instance.CursorPoint);
                if (Settings.Instance.BarcodeOutputDoubleClick)
                {
                    Thread.Sleep(Settings.Instance.ClickDelay);
                    Click(Settings.Instance.CursorPoint);
                }
            }
            else if (ErpHwnd != IntPtr.Zero)
            {
                SetForegroundWindow(ErpHwnd);
            }
        }

        /// <summary>
        /// 前台窗口不属于本程序的进程时，记为收银窗口；返回它是否本程序的窗口
        /// </summary>
        public static bool KeepErpWindow(IntPtr foreground)
        {
            WindowsApi.GetWindowThreadProcessId(foreground, out uint processId);
            var isOwnWindow = processId == Environment.ProcessId;
            if (!isOwnWindow && foreground != IntPtr.Zero)
            {
                ErpHwnd = foreground;
            }
            return isOwnWindow;
        }

        /// <summary>
        /// 输入条码并回车；focus 为 true 时先把焦点移到收银软件，等待输出前延时后输出
        /// </summary>
        public static void SendBarcode(BarcodeOutputModeEnums mode, string barcode, bool focus)
        {
            var isOwnWindow = KeepErpWindow(WindowsApi.GetForegroundWindow());
            if (focus)
            {
                Thread.Sleep(Settings.Instance.ClickDelay);
                BarcodeOutupControlFocus(Settings.Instance.ActiveMode);
                Thread.Sleep(Settings.Instance.BarcodeOutputBeforeDelay);
            }
            switch (mode)
            {
                // 接管系统键盘：逐键输入真实按键，如同扫描枪
                case BarcodeOutputModeEnums.Handle:
                    TypeKeys(barcode);
                    break;
                // 智能：本程序窗口在前台时直接写入收银窗口，否则模拟按键
                case BarcodeOutputModeEnums.Intelligent when isOwnWindow && ErpHwnd != IntPtr.Zero:
                case BarcodeOutputModeEnums.Injection:
                    Inject(ErpHwnd, barcode);
                    break;
                // 智能二：先把收银窗口的输入法切换为英文，再逐键输入
                case BarcodeOutputModeEnums.Intelligent2:
                    PostMessage(ErpHwnd != IntPtr.Zero ? ErpHwnd : WindowsApi.GetForegroundWindow(), WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, LoadKeyboardLayout("00000409", 1));
                    TypeKeys(barcode);
                    break;
                default:
                    System.Windows.Forms.SendKeys.SendWait(barcode + "{ENTER}");
                    break;
            }
        }

        private static void TypeKeys(string text)
        {
            foreach (var ch in text)
            {
                var scan = VkKeyScan(ch);
                var shift = (scan & 0x100) != 0;
                if (shift) keybd_event(VK_SHIFT, 0, 0, UIntPtr.Zero);
                keybd_event((byte)scan, 0, 0, UIntPtr.Zero);
                keybd_event((byte)scan, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                if (shift) keybd_event(VK_SHIFT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            }
            keybd_event(VK_RETURN, 0, 0, UIntPtr.Zero);
            keybd_event(VK_RETURN, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        /// <summary>
        /// 注入：字符直接发到收银窗口中有焦点的控件，不经过键盘
        /// </summary>
        private static void Inject(IntPtr window, string text)
        {
            var info = new GuiThreadInfo { Size = Marshal.SizeOf<GuiThreadInfo>() };
            var target = window != IntPtr.Zero && GetGUIThreadInfo(WindowsApi.GetWindowThreadProcessId(window, out _), ref info) && info.Focus != IntPtr.Zero
                ? info.Focus : window;
            foreach (var ch in text)
            {
                PostMessage(target, WM_CHAR, ch, IntPtr.Zero);
            }
            PostMessage(target, WM_KEYDOWN, VK_RETURN, IntPtr.Zero);
            PostMessage(target, WM_CHAR, '\r', IntPtr.Zero);
            PostMessage(target, WM_KEYUP, VK_RETURN, IntPtr.Zero);
        }
    }
}
