using Solvinix.JalsaDexPb;

namespace WinApp.Models
{
    /// <summary>
    /// 同步组中的设备，保存到设置 AutoSyncDeviceInfo
    /// </summary>
    public class AutoSyncDevice
    {
        public string DeviceSN { get; set; }

        public string HostName { get; set; }

        public SystemType SystemType { get; set; }

        public uint AlgoModel { get; set; }

        public uint ServicePort { get; set; }

        public List<string> IpAddrList { get; set; }

        public AutoSyncDataSyncRule DataSyncRule { get; set; }

        public bool Status { get; set; }

        public ulong LatestPullAt { get; set; }
    }
}
