using NORVANOR.SDK;
using System.Windows;
using Serilog;
using WinApp.Models;
using Ai = Solvinix.JalsaDexPb;
namespace WinApp.Common
{
    /// <summary>
    /// 应用配置常量类
    /// </summary>
    public class AppType
    {
        /// <summary>
        /// 获取应用类型的操作码
        /// </summary>
        public const uint GetAppType = 10402;
        /// <summary>
        /// API基础URL
        /// </summary>
        public const string ApiBaseUrl = "https://api.vendor.example";
        /// <summary>
        /// 客户端标识
        /// </summary>
        public static string ClientId = "视觉计算";
        /// <summary>
        /// 客户端密钥
        /// </summary>
        public static string ClientSecret = "视觉核心";
    }
}   
