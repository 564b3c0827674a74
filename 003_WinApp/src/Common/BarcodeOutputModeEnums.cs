using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    /// <summary>
    /// 输出模式
    /// </summary>
    public enum BarcodeOutputModeEnums
    {
        /// <summary>
        /// 默认,模拟按键,截取侧码使用
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsSimulate", ResourceType = typeof(Language))]
        Simulate = 1,

        /// <summary>
        /// 接管系统键盘,扫描枪使用
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsHandle", ResourceType = typeof(Language))]
        Handle = 2,

        /// <summary>
        /// 智能,系统没有焦点的情况下,模拟按键,系统有焦点的时候拦截按键
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsIntelligent", ResourceType = typeof(Language))]
        Intelligent = 3,

        /// <summary>
        /// 注入输出入,直接输入到主窗体,比较猛的输出模式
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsInjection", ResourceType = typeof(Language))]
        Injection = 4,

        /// <summary>
        /// 智能模式二-修改輸入類型
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsIntelligent2", ResourceType = typeof(Language))]
        Intelligent2 = 5,

        /// <summary>
        /// 默认,模拟按键,截取侧码使用
        /// </summary>
        [Display(Name = "BarcodeOutputModeEnumsSimulate2", ResourceType = typeof(Language))]
        Simulate2 = 10,
    }
}
