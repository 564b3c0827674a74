/*
 * Automatic sync intervals whose integer values equal their length in minutes, each labelled
 * through a Display key resolved on the Language resource class. No member is 0.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    // AutoSyncCycle 枚举类
    public enum AutoSyncCycle
    {
        [Display(Name = "SyncCycleEvery1M", ResourceType = typeof(Language))]
        Every1M = 1,

        [Display(Name = "SyncCycleEvery5M", ResourceType = typeof(Language))]
        Every5M = 5,

        [Display(Name = "SyncCycleEvery10M", ResourceType = typeof(Language))]
        Every10M = 10,

        [Display(Name = "SyncCycleEvery30M", ResourceType = typeof(Language))]
        Every30M = 30,

        [Display(Name = "SyncCycleEvery1H", ResourceType = typeof(Language))]
        Every1H = 60,

        [Display(Name = "SyncCycleEvery3H", ResourceType = typeof(Language))]
        Every3H = 180,

        [Display(Name = "SyncCycleEvery6H", ResourceType = typeof(Language))]
        Every6H = 360,

        [Display(Name = "SyncCycleEvery12H", ResourceType = typeof(Language))]
        Every12H = 720,

        /// <summary>
        /// 24 hours is 24 × 60 = 1440 minutes; likewise Every3H is 3 × 60 = 180 and Every12H is
        /// 720.
        /// </summary>
        [Display(Name = "SyncCycleEvery24H", ResourceType = typeof(Language))]
        Every24H = 1440,
    }
}
