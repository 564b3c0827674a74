/*
 * Writes each message to the console with a local timestamp and level tag, then posts the tagged
 * text to the callback server's log endpoint on a background task that nobody awaits.
 */
namespace NORVANOR.Plugins.Sqlite.Tools {
    public class Log {
        public static void Information(object msg) {
            Console.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")} [INFO]  {msg}");
            Task.Run<string>(() => Utils.HttpPost(Settings.Url + "/log/info", null, $"[INFO]  {msg}"));
        }

        public static void Error(object msg) {
            Console.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")} [ERROR] {msg}");
            Task.Run<string>(() => Utils.HttpPost(Settings.Url + "/log/error", null, $"[ERROR] {msg}"));
        }
    }
}
