namespace WinApp.Common
{
    /// <summary>
    ///     子窗口类型
    /// </summary>
    public enum SubWindowType
    {
        /// <summary>
        ///     无触发
        /// </summary>
        None = 0,

        /// <summary>
        ///     指定商品
        /// </summary>
        SpecifyProduct = 1,

        /// <summary>
        ///     改价窗口
        /// </summary>
        ChangePrice = 2,
        
        /// <summary>
        ///     计数窗口
        /// </summary>
        CountProduct = 3
    }
}
