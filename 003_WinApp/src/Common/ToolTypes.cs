namespace WinApp.Common
{
    /// <summary>
    /// 截图工具
    /// </summary>
    public enum ToolTypes
    {
        /// <summary>
        /// 无效
        /// </summary>
        None = -1,

        // 矩形
        Rect = 0,
        // 椭圆形
        Circle = 1,
        // 箭头
        Arrow = 2,
        // 马赛克
        Mosaic = 3,
        // 文字
        Text = 4,
        // 旋转
        Rotate = 5,
        // 下載
        DownLoad = 6,
        // 引脚
        Ding = 7,
        /// <summary>
        /// Values run on from Ding without gaps; None is minus one, so a default zero selects Rect,
        /// not no tool.
        /// </summary>
        Close = 8,
        OK = 9,
        Pen = 10

    }
}
