/*
 * Kitchen printer models labelled from the Language resource class; values are implicit, so PaiDa
 * is 0, YanKe 1 and NingZhi 2.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    /// <summary>
    ///     厨房打印机类型
    /// </summary>
    public enum PrinterType
    {
        /// <summary>
        ///     派达
        /// </summary>
        [Display(Name = "PrinterTypePaiDa", ResourceType = typeof(Language))]
        PaiDa,

        /// <summary>
        ///     严克
        /// </summary>
        [Display(Name = "PrinterTypeYanKe", ResourceType = typeof(Language))]
        YanKe,
        
        /// <summary>
        /// Adding new members after this one leaves the earlier values unchanged.
        /// </summary>
        [Display(Name = "PrinterTypeNingZhi", ResourceType = typeof(Language))]
        NingZhi,
    }
}
