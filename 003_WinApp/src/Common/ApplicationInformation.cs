using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace WinApp.Common
{
    /// <summary>
    /// 程序信息：名称、版本、DPI，以及可选的品牌资源库
    /// </summary>
    public class ApplicationInformation
    {
        public static ApplicationInformation Instance { get; } = new();

        /// <summary>
        /// 品牌资源库 WinApp.Library.dll（图标、启动图、厂商编码），不存在时为 null
        /// </summary>
        public static Assembly AssetLibraryAssembly { get; } = LoadAssetLibrary();

        private static Assembly LoadAssetLibrary()
        {
            var path = Path.Combine(AppConstants.WorkPath, "WinApp.Library.dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }

        /// <summary>
        /// 可执行文件名，如 WinApp.exe
        /// </summary>
        public string AppName => Path.GetFileName(Environment.ProcessPath);

        public string Version => Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                                 ?? Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

        public double DPI => Application.Current?.MainWindow is { } window ? VisualTreeHelper.GetDpi(window).PixelsPerInchX : 96;

        /// <summary>
        /// 安装检查：安装包安装的程序目录带有卸载程序 unins000.exe；没有时返回 true，检查不通过
        /// </summary>
        public bool Exists() => !File.Exists(Path.Combine(AppConstants.WorkPath, "unins000.exe"));
    }

    public static class AssemblyMetadata
    {
        public static string GetProduct() => Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
    }
}
