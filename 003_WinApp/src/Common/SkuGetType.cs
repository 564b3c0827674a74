/*
 * Where goods records are fetched from, each with a label from the Language resource class. None
 * is 0, and the rest follow implicitly: Database is 1 and SiXun is 2.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    /// <summary>
    ///     商品来源
    /// </summary>
    public enum SkuGetType
    {
        [Display(Name = "SkuGetTypeNone", ResourceType = typeof(Language))]
        None = 0,

        /// <summary>
        ///     本地数据库
        /// </summary>
        [Display(Name = "SkuGetTypeDatabase", ResourceType = typeof(Language))]
        Database,

        /// <summary>
        ///     蜀讯
        /// </summary>
        [Display(Name = "SkuGetTypeSiXun", ResourceType = typeof(Language))]
        SiXun
    }
}
