using System.Windows;

namespace WinApp.AttachedPropties
{
    /// <summary>
    /// 添加自定义附加属性
    /// </summary>
    public class SizeDirectionBorderProperty : BaseAttachedProperty<SizeDirectionBorderProperty, int>
    {
    }
}
