namespace WinApp.Extern.Transfer.Enums
{
    /// <summary>
    /// 自动执行计划
    /// </summary>
    public enum AutoResetTask
    {
        /// <summary>
        /// 屏蔽行
        /// </summary>
        WEB_CHECK,
        /// <summary>
        /// 强制更新
        /// </summary>
        WEB_SQLEXEC
    }
}
