using System.Collections.Concurrent;
using System.Speech.Synthesis;
using Serilog;
using WinApp.Class;

namespace SpeechAnnouncer
{
    /// <summary>
    /// 语音播报：称重结果排队，由后台线程依次朗读商品名与金额（按设置）
    /// </summary>
    public static class SpeechService
    {
        private static readonly BlockingCollection<(string name, string total)> queue = new();

        public static void QueueAnnouncement(string skuName, string total) => queue.Add((skuName, total));

        public static void StartSpeechLoop()
        {
            new Thread(() =>
            {
                try
                {
                    using var synthesizer = new SpeechSynthesizer();
                    foreach (var (name, total) in queue.GetConsumingEnumerable())
                    {
                        var text = (Settings.Instance.VoicePlayName ? name + " " : "") + (Settings.Instance.VoicePlayPrice ? total + "元" : "");
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            synthesizer.Speak(text);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"语音播报停止：{ex.Message}");
                }
            }) { IsBackground = true, Name = "SpeechLoop" }.Start();
        }
    }
}
