using System.Windows;

namespace WinApp.AttachedPropties
{
    /// <summary>
    /// 附加属性基类：每个子类注册一个名为 Value 的附加属性，值变化时交给子类的单例处理
    /// </summary>
    public abstract class BaseAttachedProperty<Parent, Property> where Parent : BaseAttachedProperty<Parent, Property>, new()
    {
        private static readonly Parent Instance = new();

        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value", typeof(Property), typeof(BaseAttachedProperty<Parent, Property>),
            new PropertyMetadata(default(Property), (d, e) => Instance.OnValueChanged(d, e)));

        public static Property GetValue(DependencyObject d) => (Property)d.GetValue(ValueProperty);

        public static void SetValue(DependencyObject d, Property value) => d.SetValue(ValueProperty, value);

        public virtual void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
