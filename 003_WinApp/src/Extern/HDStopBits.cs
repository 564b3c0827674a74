namespace WinApp.Extern
{
    /// <summary>
    ///     停止位
    /// </summary>
    public enum HDStopBits
    {
        /// <summary>
        ///     1位
        /// </summary>
        One = 0x00,

        /// <summary>
        ///     2位
        /// </summary>
        Two = 0x01
    }
}
