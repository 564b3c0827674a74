/*
 * Byte-backed weight units; EN_500G is 3 here but 2 in WeightUnit.
 */
namespace WinApp.Common.Enums
{
    /// <summary>
    ///     重量单位（字节数据类型）
    /// </summary>
    public enum TransferWeightUnit : byte
    {
        Default = 1, // 默认重量单位（kg）
        EN_KG = 2,
        EN_500G = 3,
        EN_G = 4
    }
}
