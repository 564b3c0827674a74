namespace WinApp.Common;

/// <summary>
/// 本地数据标识
/// </summary>
public enum LocalDemoFlag
{
    /// <summary>
    /// Normal is zero, so data defaults to non-demo unless flagged.
    /// </summary>
    Normal = 0,
    Demo = 1,
}
