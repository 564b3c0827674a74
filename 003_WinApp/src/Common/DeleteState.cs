namespace WinApp.Common
{
    /// <summary>
    ///     软删除类型
    /// </summary>
    public enum DeleteState
    {
        /// <summary>
        ///     未删除
        /// </summary>
        UNDELETED = 0,

        /// <summary>
        ///     已删除
        /// </summary>
        ISDELETED = 1
    }
}
