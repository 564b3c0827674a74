using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 全局低级键盘钩子：每次按下（非程序注入的）按键交给 KeyPress 的处理者，任一处理者返回 true 时拦截该按键
    /// </summary>
    [Export]
    public class KeyboardHook
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int LLKHF_INJECTED = 0x10;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int hookId, HOOKPROC proc, IntPtr module, uint threadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        private static extern LRESULT CallNextHookEx(IntPtr hook, int code, WPARAM wParam, LPARAM lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string name);

        public event KeyPressEvent KeyPress;

        private IntPtr hook = IntPtr.Zero;

        // Kept in a field so the delegate is not collected while the hook is installed.
        private readonly HOOKPROC proc;

        public KeyboardHook()
        {
            proc = OnHook;
        }

        public void InstallHook()
        {
            if (hook == IntPtr.Zero)
            {
                hook = SetWindowsHookEx(WH_KEYBOARD_LL, proc, GetModuleHandle(Process.GetCurrentProcess().MainModule?.ModuleName), 0);
            }
        }

        public void UninstallHook()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hook);
                hook = IntPtr.Zero;
            }
        }

        private LRESULT OnHook(int code, WPARAM wParam, LPARAM lParam)
        {
            var message = (int)(nuint)wParam;
            // KBDLLHOOKSTRUCT: vkCode, scanCode, flags. Only real key presses are raised: a key's
            // release and keys injected by a program, such as the app's own barcode output, pass.
            var injected = (Marshal.ReadInt32((nint)lParam, 8) & LLKHF_INJECTED) != 0;
            if (code >= 0 && KeyPress != null && !injected && (message == WM_KEYDOWN || message == WM_SYSKEYDOWN))
            {
                var key = (Keys)Marshal.ReadInt32((nint)lParam);
                var handled = false;
                foreach (KeyPressEvent handler in KeyPress.GetInvocationList())
                {
                    handled |= handler(KeyActions.Down, key);
                }
                if (handled)
                {
                    return (LRESULT)(nint)1;
                }
            }
            return CallNextHookEx(hook, code, wParam, lParam);
        }
    }
}
