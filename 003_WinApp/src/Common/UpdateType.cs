/*
 * Update modes; None is 0 and so the default, and the other three follow as 1 to 3.
 */
namespace WinApp.Common;

public enum UpdateType
{
    None = 0,
    PopupUpdate = 1,          // 弹窗更新
    SilentUpdate = 2,         // 静默更新
    ForceUpdate = 3,           // 强制更新
}
