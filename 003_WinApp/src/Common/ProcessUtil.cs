using System.IO;
using System.Diagnostics;

namespace WinApp.Common
{
    public static class ProcessUtil
    {
        /// <summary>
        /// 启动外部程序，参数以空格连接，不等待其结束
        /// </summary>
        public static Process RunProcess(string exe, params string[] args)
        {
            return Process.Start(new ProcessStartInfo(exe, string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(exe),
            });
        }
    }
}
