namespace WinApp.ViewModels
{
    /// <summary>
    ///     触发显示虚拟键盘类型
    /// </summary>
    public enum ShowKeyboardType
    {
        /// <summary>
        /// MainWindow is zero, so it is the default trigger.
        /// </summary>
        MainWindow = 0, // 主窗体 
        StudyProductListWindow = 1 //主窗体小键盘菜单调出学习品项窗体
    }
}
