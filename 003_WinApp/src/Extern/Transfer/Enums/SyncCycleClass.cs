using System.Collections.Generic;

namespace WinApp.Extern.Transfer.Enums;

/// <summary>
/// 定义定时同步的不同选项及其对应的间隔时间（毫秒）
/// </summary>
public class SyncCycleClass
{
    /// <summary>
    /// 定义定时同步的不同选项及其对应的间隔时间（毫秒）
    /// </summary>
    public static IDictionary<SyncCycle, long> Intervals = new Dictionary<SyncCycle, long>
    {
        { SyncCycle.Every1M, 1000 * 60 },
        { SyncCycle.Every3M, 1000 * 60 * 3 },
        { SyncCycle.Every5M, 1000 * 60 * 5 },
        { SyncCycle.Every10M, 1000 * 60 * 10},
        { SyncCycle.Every30M, 1000 * 60 * 30 },
        { SyncCycle.Every1H, 1000 * 60 * 60},
        { SyncCycle.Every3H, 1000 * 60 * 60 * 3},
        { SyncCycle.Every6H, 1000 * 60 * 60 * 6 }
    };
}
