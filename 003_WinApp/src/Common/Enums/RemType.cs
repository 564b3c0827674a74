namespace WinApp.Common.Enums
{
    public enum RemType
    {
        // 强舍强入, 四舍五入, 四舍五入
        // 金额取整模式
        NONE = -1,
        /// <summary>
        /// NONE is minus one, so a default zero means QIANGSHE.
        /// </summary>
        QIANGSHE = 0,
        QIANGRU = 1,
        SISHEWURU = 2
    }
}
