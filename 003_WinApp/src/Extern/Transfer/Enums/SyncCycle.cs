/*
 * Sync schedules labelled from the Language resource class. Unlike AutoSyncCycle, the values are
 * implicit declaration positions, not minutes: Manual 0, Start 1, Every1M 2, up to Every6H 9.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Extern.Transfer.Enums
{
    /// <summary>
    /// 同步周期枚举
    /// </summary>
    public enum SyncCycle
    {
        [Display(Name = "SyncCycleManual", ResourceType = typeof(Language))]
        Manual, // 手动

        [Display(Name = "SyncCycleStart", ResourceType = typeof(Language))]
        Start, // 启动程序时

        [Display(Name = "SyncCycleEvery1M", ResourceType = typeof(Language))]
        Every1M, // 每1分钟

        [Display(Name = "SyncCycleEvery3M", ResourceType = typeof(Language))]
        Every3M, // 每3分钟

        [Display(Name = "SyncCycleEvery5M", ResourceType = typeof(Language))]
        Every5M, // 每5分钟

        [Display(Name = "SyncCycleEvery10M", ResourceType = typeof(Language))]
        Every10M, // 每10分钟 

        [Display(Name = "SyncCycleEvery30M", ResourceType = typeof(Language))]
        Every30M, // 每30分钟

        [Display(Name = "SyncCycleEvery1H", ResourceType = typeof(Language))]
        Every1H, // 每小时

        [Display(Name = "SyncCycleEvery3H", ResourceType = typeof(Language))]
        Every3H, // 每3小时

        [Display(Name = "SyncCycleEvery6H", ResourceType = typeof(Language))]
        Every6H, // 每6小时

        /// <summary>
        /// None has no Display attribute, so it carries no localized label; as the last member it
        /// is 10, while the default 0 is Manual.
        /// </summary>
        None, // 不同步
    }
}
