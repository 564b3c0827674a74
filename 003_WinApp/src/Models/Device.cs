using Solvinix.JalsaDexPb;
using WinApp.Class;
using WinApp.Common.Tools;

namespace WinApp.Models
{
    /// <summary>
    /// 本机设备信息：门店、序列号与激活数据（由 Utils.GetDeviceInfo 从识别引擎读取）、本机地址
    /// </summary>
    public class Device
    {
        public static Device Instance { get; } = new();

        private ShopInfo shopInfo = new();

        public ShopInfo ShopInfo
        {
            get => shopInfo;
            set => shopInfo = value ?? new ShopInfo();
        }

        public string DeviceSN { get; set; } = string.Empty;

        public string ActiveCode { get; set; } = string.Empty;

        /// <summary>
        /// 激活到期时间（Unix 秒）
        /// </summary>
        public long ActivateExpireTime { get; set; }

        /// <summary>
        /// 有激活码且未到期时为已激活
        /// </summary>
        public bool IsActivated => !string.IsNullOrEmpty(ActiveCode) && ActivateExpireTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public List<string> IPAddressList { get; set; } = WinUtil.GetIPAddresses();

        /// <summary>
        /// 本机 Web 接口端口；Sqlite1 与识别引擎回调同一端口
        /// </summary>
        public int HttpPort => Settings.Instance.AppHttpServerPort;
    }
}
