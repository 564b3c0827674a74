/*
 * Stops WPF mouse events that were promoted from stylus or touch input from reaching an element
 * tree. Register hooks one shared handler onto four preview mouse events of the root, and
 * NoRegister detaches that same handler.
 */
using System.Windows;
using System.Windows.Input;
namespace WinApp.Common.Extensions;

public static class PreventTouchToMousePromotion
{
    public static void Register(FrameworkElement root)
    {
        root.PreviewMouseLeftButtonDown += OnPreviewMouseDown;
        root.PreviewMouseDown += OnPreviewMouseDown;
        root.PreviewMouseMove += OnPreviewMouseDown;
        root.PreviewMouseUp += OnPreviewMouseDown;
    }

    private static void OnPreviewMouseDown(object sender, MouseEventArgs e)
    {
        // A non-null StylusDevice marks a mouse event raised from stylus or touch input. Marking
        // it handled in the tunnelling preview phase keeps child elements from receiving it, while
        // genuine mouse events pass through untouched.
        if (e.StylusDevice != null) e.Handled = true;
    }
    
    public static void NoRegister(FrameworkElement root)
    {
        root.PreviewMouseLeftButtonDown -= OnPreviewMouseDown;
        root.PreviewMouseDown -= OnPreviewMouseDown;
        root.PreviewMouseMove -= OnPreviewMouseDown;
        root.PreviewMouseUp -= OnPreviewMouseDown;
    }
}
