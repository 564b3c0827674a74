namespace WinApp.Models
{
    /// <summary>
    /// 云端下发的收银软件（ERP）信息：编号、名称，以及判断正在收银的窗口
    /// </summary>
    public class ErpInfo
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public List<CashWindowInfo> CashList { get; set; } = new();

        /// <summary>
        /// 各屏幕分辨率下收银软件输入框的位置（后缀 _125 为 125% 缩放）
        /// </summary>
        public FocusLocation FocusLocation { get; set; }
    }

    public class FocusLocation
    {
        public System.Windows.Point W1024_768 { get; set; }
        public System.Windows.Point W1024_768_125 { get; set; }
        public System.Windows.Point W1280_720 { get; set; }
        public System.Windows.Point W1280_720_125 { get; set; }
        public System.Windows.Point W1280_768 { get; set; }
        public System.Windows.Point W1280_768_125 { get; set; }
        public System.Windows.Point W1366_768 { get; set; }
        public System.Windows.Point W1366_768_125 { get; set; }
    }

    /// <summary>
    /// 收银窗口的类名与标题，为空时不限
    /// </summary>
    public class CashWindowInfo
    {
        public string ClassName { get; set; }

        public string WindowName { get; set; }
    }

    /// <summary>
    /// /pos/ErpInfo 的返回
    /// </summary>
    public class ErpInfoRoot
    {
        public int Code { get; set; }

        public List<ErpInfo> Data { get; set; }
    }
}
