/*
 * Barcode symbologies numbered from 1, so the enum's default 0 matches no member; labels come from
 * the Language resource class.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common.Enums
{
    /// <summary>
    /// eancode
    /// </summary>
    public enum Eancode
    {
        [Display(Name = "EancodeEAN8", ResourceType = typeof(Language))]
        EAN8 = 1,

        [Display(Name = "EancodeEAN13", ResourceType = typeof(Language))]
        EAN13 = 2,

        [Display(Name = "EancodeEAN128", ResourceType = typeof(Language))]
        EAN128 = 3
    }
}
