using System.Timers;
using Timer = System.Timers.Timer;
using WinApp.Extern.Transfer.Enums;

namespace WinApp.Extern.Transfer
{
    /// <summary>
    /// 传输数据库时间器
    /// </summary>
    public class TransferDatabaseTimer : Timer
    {
        /// <summary>
        /// 周期来源
        /// </summary>
        public SyncCycle CycleSource { get; set; }
    }
}
