namespace WinApp.Common;

public enum SyncType
{
    /// <summary>
    /// Types start at one, so zero is neither incremental nor full.
    /// </summary>
    Incremental = 1,  // 增量更新
    Full = 2          // 全量更新
}
