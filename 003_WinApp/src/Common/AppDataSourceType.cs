/*
 * Data source choices, each labelled through a Display key that is looked up on the Language
 * resource class.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    /// <summary>
    /// 应用数据来源类型
    /// </summary>
    public enum AppDataSourceType
    {
        /// <summary>
        /// 本地数据库
        /// </summary>
        [Display(Name = "AppDataSourceTypeDatabase", ResourceType = typeof(Language))]
        Database = 0,

        /// <summary>
        /// 服务器
        /// </summary>
        [Display(Name = "AppDataSourceTypeServer", ResourceType = typeof(Language))]
        Server,
        
        /// <summary>
        /// Pinned to 3, so no member has the value 2; Server takes 1 implicitly after Database 0.
        /// </summary>
        [Display(Name = "AppDataSourceTypeScaleTransfer", ResourceType = typeof(Language))]
        ScaleTransfer = 3,
        
        [Display(Name = "AppDataSourceTypeLocalNet", ResourceType = typeof(Language))]
        LocalNet = 4,
    }
}
