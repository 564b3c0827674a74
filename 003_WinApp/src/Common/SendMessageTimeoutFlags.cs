using System;

namespace WinApp.Common
{
    /// <summary>
    /// 超时消息行为
    /// </summary>
    [Flags]
    public enum SendMessageTimeoutFlags : uint
    {
        /// <summary>
        /// 往常 执行此操作
        /// </summary>
        SMTO_NORMAL = 0x0,

        /// <summary>
        /// 阻止进程标志
        /// </summary>
        SMTO_BLOCK = 0x1,

        /// <summary>
        /// 挂起进程标志
        /// </summary>
        SMTO_ABORTIFHUNG = 0x2,

        /// <summary>
        /// 没有超时进程标识
        /// </summary>
        SMTO_NOTIMEOUTIFNOTHUNG = 0x8,
    }
}
