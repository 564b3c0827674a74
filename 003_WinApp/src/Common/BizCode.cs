using System.ComponentModel;

namespace WinApp.Common
{
    /// <summary>
    /// 业务状态码
    /// </summary>
    public enum BizCode
    {
        /// <summary>
        /// 系统异常
        /// </summary>
        [Description("系统异常")] Error = -1,
    }
}
