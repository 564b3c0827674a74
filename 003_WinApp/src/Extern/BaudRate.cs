namespace WinApp.Extern
{
    /// <summary>
    ///     串口的波特率
    /// </summary>
    public enum BaudRate
    {
        /// <summary>
        ///     50 波特
        /// </summary>
        B50 = 0x0000,

        /// <summary>
        ///     75 波特
        /// </summary>
        B75 = 0x0001,

        /// <summary>
        ///     110 波特
        /// </summary>
        B110 = 0x0002,

        /// <summary>
        ///     134.5 波特
        /// </summary>
        B134 = 0x0003,

        /// <summary>
        ///     150 波特
        /// </summary>
        B150 = 0x0004,

        /// <summary>
        ///     300 波特
        /// </summary>
        B300 = 0x0005,

        /// <summary>
        ///     600 波特
        /// </summary>
        B600 = 0x0006,

        /// <summary>
        ///     1200 波特
        /// </summary>
        B1200 = 0x0007,

        /// <summary>
        ///     1800 波特
        /// </summary>
        B1800 = 0x0008,

        /// <summary>
        ///     2400 波特
        /// </summary>
        B2400 = 0x0009,

        /// <summary>
        ///     4800 波特
        /// </summary>
        B4800 = 0x000A,

        /// <summary>
        ///     7200 波特
        /// </summary>
        B7200 = 0x000B,

        /// <summary>
        ///     9600 波特
        /// </summary>
        B9600 = 0x000C,

        /// <summary>
        ///     19200 波特
        /// </summary>
        B19200 = 0x000D,

        /// <summary>
        ///     38400 波特
        /// </summary>
        B38400 = 0x000E,

        /// <summary>
        ///     57600 波特
        /// </summary>
        B57600 = 0x000F,

        /// <summary>
        ///     115200 波特
        /// </summary>
        B115200 = 0x0010,

        /// <summary>
        ///     230400 波特
        /// </summary>
        B23040 = 0x0011,

        /// <summary>
        ///     460800 波特
        /// </summary>
        B460800 = 0x0012,

        /// <summary>
        ///     921600 波特
        /// </summary>
        B921600 = 0x0013
    }
}
