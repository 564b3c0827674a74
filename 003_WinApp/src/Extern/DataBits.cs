namespace WinApp.Extern
{
    /// <summary>
    ///     数据位
    /// </summary>
    public enum DataBits
    {
        /// <summary>
        ///     5位
        /// </summary>
        Five = 0x00,

        /// <summary>
        ///     6位
        /// </summary>
        Six = 0x01,

        /// <summary>
        ///     7位
        /// </summary>
        Seven = 0x02,

        /// <summary>
        ///     8位
        /// </summary>
        Eight = 0x03
    }
}
