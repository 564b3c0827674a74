namespace WinApp.Common
{
    /// <summary>
    /// 同步状态
    /// </summary>
    public enum ScaleTransferState
    {
        /// <summary>
        /// In progress is zero, so a new record starts in that state.
        /// </summary>
        IN_PROGRESS = 0, // 进行中
        COMPLETED = 1
    }
}
