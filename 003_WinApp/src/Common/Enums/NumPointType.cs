/*
 * Decimal-place modes: each value counts the X's in its name, and NONE is -1.
 */
namespace WinApp.Common.Enums
{
    public enum NumPointType
    {
        // 商品编号小数点模式
        NONE = -1,
        Y = 0,
        YX = 1,
        YXX = 2,
        YXXX = 3,
    }
}
