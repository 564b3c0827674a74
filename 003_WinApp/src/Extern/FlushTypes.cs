namespace WinApp.Extern
{
    /// <summary>
    /// Values zero to two are plain choices, not flags, so Both is not In combined with Out.
    /// </summary>
    public enum FlushTypes
    {
        /// <summary>
        ///     输入
        /// </summary>
        In = 0x00,

        /// <summary>
        ///     输出
        /// </summary>
        Out = 0x01,

        /// <summary>
        ///     全部
        /// </summary>
        Both = 0x02
    }
}
