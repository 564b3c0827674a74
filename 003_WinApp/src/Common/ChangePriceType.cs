namespace WinApp.Common
{
    /// <summary>
    ///     修改价格类型
    /// </summary>
    public enum ChangePriceType
    {
        /// <summary>
        ///     修改单价
        /// </summary>
        ChangeUnitPrice = 0,

        /// <summary>
        ///     修改总价
        /// </summary>
        ChangeTotalPrice = 1,

        /// <summary>
        ///     修改重量
        /// </summary>
        ChangeWeight = 2,

        // 修改单价永久生效
        ForeverUnitPrice = 3,
        
        /// <summary>
        /// ChangeCount continues the explicit numbering at 4; zero is ChangeUnitPrice, so an unset
        /// value means a unit price change.
        /// </summary>
        ChangeCount = 4,
    }
}
