namespace WinApp.Common
{
    /// <summary>
    /// 修改单价模式
    /// </summary>
    public enum ChangePriceMode
    {
        /// <summary>
        /// 临时修改单价
        /// </summary>
        Temp,

        /// <summary>
        /// 永久修改
        /// </summary>
        Forever,

        /// <summary>
        /// 件数
        /// </summary>
        Count
    }
}
