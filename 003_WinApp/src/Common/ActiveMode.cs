using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common
{
    /// <summary>
    /// 激活方式枚举
    /// </summary>
    public enum ActiveMode
    {
        /// <summary>
        /// 鼠标点击真实事件
        /// </summary>
        [Display(Name = "ActiveModeMouseClick", ResourceType = typeof(Language))]
        MouseClick = 1,

        /// <summary>
        /// Type 20：Win7
        /// </summary>
        [Display(Name = "ActiveModeWin7A", ResourceType = typeof(Language))]
        Win7A = 20,

        /// <summary>
        /// Type 30：属性值（游标丟失可用）
        /// </summary>
        [Display(Name = "ActiveModeWin10A", ResourceType = typeof(Language))]
        Win10A = 30,

        /// <summary>
        /// Type 31：属性值激活，鼠标的虚拟点击模拟(兼容模式)
        /// </summary>
        [Display(Name = "ActiveModeWin10B", ResourceType = typeof(Language))]
        Win10B = 31,

        /// <summary>
        /// 鼠标坐标切换，模拟真实的鼠标点击事件
        /// </summary>
        [Display(Name = "ActiveModeAutoElement", ResourceType = typeof(Language))]
        AutoElement = 40,
    }
}
