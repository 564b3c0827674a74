namespace WinApp.Models
{
    /// <summary>
    /// 摄像头分辨率选项
    /// </summary>
    public class FpsComboBoxData
    {
        public uint Width { get; set; }

        public uint Height { get; set; }

        public uint Fps { get; set; }

        /// <summary>
        /// 显示与比较用的文字，如 1280x720@30
        /// </summary>
        public string Fpsdata => $"{Width}x{Height}@{Fps}";
    }
}
