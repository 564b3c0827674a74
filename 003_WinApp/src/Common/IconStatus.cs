/*
 * Whether an icon is configured; 0, the default, means Unconfigured.
 */
namespace WinApp.Common
{
    /// <summary>
    /// 图标状态
    /// </summary>
    public enum IconStatus
    {
        Unconfigured = 0,
        Configured = 1,
    }
}
