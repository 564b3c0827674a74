using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Win32Interop
{
    /// <summary>
    /// user32/kernel32 调用，句柄用 HWND
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
        internal static extern HWND FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        internal static extern HWND GetParent(HWND hwnd);

        [DllImport("user32.dll")]
        internal static extern HWND GetForegroundWindow();

        [DllImport("user32.dll")]
        internal static extern int GetSystemMetrics(ScreenAxis.SystemMetric index);

        [DllImport("user32.dll")]
        internal static extern bool IsWindowVisible(HWND hwnd);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPos(HWND hwnd, HWND insertAfter, int x, int y, int cx, int cy, NativeWindowApi.WindowPosFlags flags);

        [DllImport("kernel32.dll", EntryPoint = "GlobalAddAtomW", CharSet = CharSet.Unicode)]
        internal static extern ushort AddAtom(string name);

        [DllImport("user32.dll")]
        internal static extern bool RegisterHotKey(HWND hwnd, int id, WinApp.Common.Tools.HotKey.HotKeyModifiers modifiers, uint key);

        [DllImport("user32.dll")]
        internal static extern bool UnregisterHotKey(HWND hwnd, int id);
    }

    internal static class NativeWindowApi
    {
        [Flags]
        internal enum WindowPosFlags : uint
        {
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOACTIVATE = 0x0010,
            SWP_SHOWWINDOW = 0x0040,
        }
    }

    internal static class ScreenAxis
    {
        internal enum SystemMetric
        {
            SM_CXSCREEN = 0,
            SM_CYSCREEN = 1,
        }
    }
}

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 热键修饰键
    /// </summary>
    internal static class HotKey
    {
        [Flags]
        internal enum HotKeyModifiers : uint
        {
            NoRepeat = 0x4000,
        }
    }

    internal static class WindowsApi
    {
        [DllImport("user32.dll")]
        internal static extern nint GetForegroundWindow();

        [DllImport("user32.dll")]
        internal static extern uint GetWindowThreadProcessId(nint hwnd, out uint processId);

        [DllImport("shell32.dll")]
        internal static extern void SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);
    }
}
