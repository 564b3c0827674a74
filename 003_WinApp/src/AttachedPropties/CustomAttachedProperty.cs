using System.Windows;

namespace WinApp.AttachedPropties
{
    /// <summary>
    /// 识别区域拖动点的序号
    /// </summary>
    public static class CustomAttachedProperty
    {
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.RegisterAttached("Index", typeof(int), typeof(CustomAttachedProperty), new PropertyMetadata(0));

        public static int GetIndex(DependencyObject d) => (int)d.GetValue(IndexProperty);

        public static void SetIndex(DependencyObject d, int value) => d.SetValue(IndexProperty, value);
    }
}
