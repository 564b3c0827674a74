using System.Windows;
using Serilog;

namespace WinApp.Common.AOP
{
    /// <summary>
    /// 全局异常记录
    /// </summary>
    public static class ExceptionHelper
    {
        public static void Handle()
        {
            AppDomain.CurrentDomain.UnhandledException += (_, e) => Log.Fatal(e.ExceptionObject as Exception, "未处理的异常");
            TaskScheduler.UnobservedTaskException += (_, e) =>
            {
                Log.Error(e.Exception, "未观察的任务异常");
                e.SetObserved();
            };
            if (Application.Current != null)
            {
                Application.Current.DispatcherUnhandledException += (_, e) =>
                {
                    Log.Error(e.Exception, "界面线程异常");
                    e.Handled = true;
                };
            }
        }
    }
}
