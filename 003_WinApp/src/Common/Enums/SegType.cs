/*
 * Kinds of data a barcode segment can hold, valued 0 to 4. Each one's Display key is SegType plus
 * the member name in Pascal case, looked up on Language.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common.Enums
{
    /// <summary>
    /// 条码段数据类型
    /// </summary>
    public enum SegType
    {
        /// <summary>
        /// PLU is 0, so a SegType field that is never set reads as PLU.
        /// </summary>
        [Display(Name = "SegTypePlu", ResourceType = typeof(Language))]
        PLU = 0,

        [Display(Name = "SegTypeCode", ResourceType = typeof(Language))]
        CODE = 1,

        [Display(Name = "SegTypeWeight", ResourceType = typeof(Language))]
        WEIGHT = 2,

        [Display(Name = "SegTypePrice", ResourceType = typeof(Language))]
        PRICE = 3,

        [Display(Name = "SegTypeTotalPrice", ResourceType = typeof(Language))]
        TOTAL_PRICE = 4
    }
}
