using System.IO;
using System.Text.RegularExpressions;

namespace WinApp.Common
{
    /// <summary>
    /// 应用常量：目录、默认地址、窗口尺寸等
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// 程序所在目录，以分隔符结尾
        /// </summary>
        public static readonly string WorkPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 工作目录名
        /// </summary>
        public const string WorkFolderName = "WinApp";

        /// <summary>
        /// 用户数据目录（系统的应用数据目录下），数据库、截图都在这里
        /// </summary>
        public static string ApplicationData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), WorkFolderName);

        /// <summary>
        /// 本地数据库文件，DbContext 打开的 win.dat
        /// </summary>
        public static string DatabasePath => Path.Combine(ApplicationData, "win.dat");

        /// <summary>
        /// 配置文件 OneSDK.ini 所在目录
        /// </summary>
        public static string AppFolder => Path.Combine(ApplicationData, "Cyterel", "OneSDK");

        public static string IniFilePath => Path.Combine(AppFolder, "OneSDK.ini");

        /// <summary>
        /// 商品图标目录（程序目录下的 Icons）：商品的 IconPath 存为 "Icons/文件名"，卡片按程序目录加 IconPath 读取
        /// </summary>
        public static string IconsPath => Path.Combine(WorkPath, "Icons");

        public static string ScreenPath => Path.Combine(ApplicationData, "Screen");

        /// <summary>
        /// 静默更新的安装包目录
        /// </summary>
        public static string InstallFolder => Path.Combine(ApplicationData, "Install");

        public static readonly string Asset = Path.Combine(WorkPath, "Asset");

        public static readonly string LicensePath = Path.Combine(WorkPath, "License.exe");

        /// <summary>
        /// 没有学习图片时显示的图片
        /// </summary>
        public static readonly string TestPath = Path.Combine(WorkPath, "Images", "daltenia.png");

        public static readonly string LableJsonPath = Path.Combine(WorkPath, "Lable", "lable.json");

        /// <summary>
        /// 设置加密用的 AES 密钥，同时作 IV，16 字节
        /// </summary>
        public const string ENCRYPT_KEY = "WinAppSettingKey";

        /// <summary>
        /// 云端地址；配置文件 ApiBaseUrl 未设置时使用。正式地址不在本仓库，这里的 .invalid 地址不会解析
        /// </summary>
        public const string BASIC_API_URL = "https://cloud.invalid";

        public const string ApiBaseUrl = BASIC_API_URL;

        /// <summary>
        /// ERP 服务默认地址（本机）
        /// </summary>
        public const string BasicErpServerIp = "127.0.0.1";

        public static readonly Regex NumberRegex = new(@"^\d+$");

        /// <summary>
        /// 改价输入：整数或最多两位小数
        /// </summary>
        public static readonly Regex DecimalRegex = new(@"^\d+(\.\d{0,2})?$");

        public const int POS_MIN_WIDTH = 1366;
        public const int POS_MIN_Height = 768;
        public const int POS_Keyboard_Height = 439;
        public const int ActiveMinWidth = 600;
        public const int PeeledMinWidth = 600;
        public const int TipMinWidth = 400;
        public const int TipMinHeight = 200;

        /// <summary>
        /// 标签条码图片宽度，随打印机改变
        /// </summary>
        public static int imageWidth = 200;

        /// <summary>
        /// 标签金额单位
        /// </summary>
        public const string UnitAmount = "元";

        /// <summary>
        /// 改价键盘的退格键
        /// </summary>
        public const string BackspaceKey = "Back";

        public const string CantLearnPackages = "包装商品不能学习";

        /// <summary>
        /// 按商品编码筛选的消息标识
        /// </summary>
        public const string SkuCodeFilterToken = "SkuCodeFilter";
    }
}
