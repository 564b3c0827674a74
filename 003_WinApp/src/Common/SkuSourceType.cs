/*
 * Goods source kinds numbered 1 to 4; 0 names none of them.
 */
namespace WinApp.Common
{
    /// <summary>
    /// 商品来源类型
    /// </summary>
    public enum SkuSourceType
    {
        StartUp = 1,
        Manual = 2,
        Scheduled = 3,
        Server = 4
    }
}
