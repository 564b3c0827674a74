/*
 * Check-bit choices from 0 to 8, where each member's value equals the digit in its name, e.g. BIT5
 * is 5. Each is labelled by a SegValueBit key on the Language resource class.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common.Enums
{
    /// <summary>
    /// 校验位
    /// </summary>
    public enum SegValue
    {
        /// <summary>
        /// BIT0 is 0 and so the value a new SegValue field starts with.
        /// </summary>
        [Display(Name = "SegValueBit0", ResourceType = typeof(Language))]
        BIT0 = 0,

        [Display(Name = "SegValueBit1", ResourceType = typeof(Language))]
        BIT1 = 1,

        [Display(Name = "SegValueBit2", ResourceType = typeof(Language))]
        BIT2 = 2,

        [Display(Name = "SegValueBit3", ResourceType = typeof(Language))]
        BIT3 = 3,

        [Display(Name = "SegValueBit4", ResourceType = typeof(Language))]
        BIT4 = 4,

        [Display(Name = "SegValueBit5", ResourceType = typeof(Language))]
        BIT5 = 5,

        [Display(Name = "SegValueBit6", ResourceType = typeof(Language))]
        BIT6 = 6,

        [Display(Name = "SegValueBit7", ResourceType = typeof(Language))]
        BIT7 = 7,

        [Display(Name = "SegValueBit8", ResourceType = typeof(Language))]
        BIT8 = 8
    }
}
