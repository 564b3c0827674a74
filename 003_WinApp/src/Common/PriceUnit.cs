namespace WinApp.Common
{
    /// <summary>
    /// 价格单位
    /// </summary>
    public enum PriceUnit
    {
        /// <summary>
        /// Weight is zero, so pricing defaults to per weight.
        /// </summary>
        Weight = 0,
        Count = 1
    }
}
