namespace WinApp.Common.Enums
{
    /// <summary>
    /// 金额计算取整模式
    /// </summary>
    public enum PriceRoundType
    {
        /// <summary>
        /// Modes start at one; RoundOne is marked as the default.
        /// </summary>
        RoundOne = 1, // 四舍五入金额到分,默认
        RoundTwo = 2, // 四舍五入金额到角
        RoundThree = 3, // 四舍六入五成双
        RoundFour = 4, // 直接抹掉到分
    }
}
