using System.IO;
using System.Media;
using WinApp.Class;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 按键提示音（设置中开启时播放程序目录下的 Sound/click.wav）
    /// </summary>
    public static class SoundUtils
    {
        private static readonly string ClickSound = Path.Combine(AppConstants.WorkPath, "Sound", "click.wav");

        public static void Playing()
        {
            if (Settings.Instance.IsKeySoundEnabled && File.Exists(ClickSound))
            {
                new SoundPlayer(ClickSound).Play();
            }
        }
    }
}
