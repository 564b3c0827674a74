using System.Runtime.CompilerServices;

namespace NORVANOR.SDKLib
{
    /// <summary>
    /// 轻量日志输出器：每条日志连同调用方的文件、方法和行号交给 Print；未设置 Print 时不输出。
    /// </summary>
    public class AiLogger
    {
        public delegate void Print(string level, string filename, string methodName, int lineNum, string msg);

        private Print? print;

        public void SetPrint(Print? logPrint)
        {
            print = logPrint;
        }

        public void Debug(string msg, [CallerFilePath] string filename = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNum = 0)
            => print?.Invoke("DEBUG", filename, methodName, lineNum, msg);

        public void Info(string msg, [CallerFilePath] string filename = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNum = 0)
            => print?.Invoke("INFO", filename, methodName, lineNum, msg);

        public void Warn(string msg, [CallerFilePath] string filename = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNum = 0)
            => print?.Invoke("WARN", filename, methodName, lineNum, msg);

        public void Error(string msg, [CallerFilePath] string filename = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNum = 0)
            => print?.Invoke("ERROR", filename, methodName, lineNum, msg);

        public void Fatal(string msg, [CallerFilePath] string filename = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNum = 0)
            => print?.Invoke("FATAL", filename, methodName, lineNum, msg);
    }
}
