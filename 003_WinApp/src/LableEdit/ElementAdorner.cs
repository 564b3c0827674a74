/*
 * Lets a user drag an element around its parent Canvas and, for a RadioButton, draws a red
 * selection border around it. A transparent thumb covering the element is the adorner's only
 * visual child. Its drag deltas go through Thumb_DragDelta into one of two clamping methods that
 * write Canvas.Left and Canvas.Top. A left press on the thumb raises MouseDownChanged, checks the
 * button and redraws, so OnRender uses a 2-wide pen when checked and 0 otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WinApp.LableEdit;

public class ElementAdorner : Adorner
{
    private readonly Thumb _myThumb;
    private readonly VisualCollection _myVisualCollection;

    public ElementAdorner(UIElement adornedElement) : base(adornedElement)
    {
        _myVisualCollection = new VisualCollection(this);
        _myVisualCollection.Add(_myThumb = CreateDragThumb());
    }

    /// <summary>
    /// Both overrides expose the thumb to WPF; without them it is neither rendered nor hit-tested.
    /// </summary>
    protected override int VisualChildrenCount => _myVisualCollection.Count;

    protected override Visual GetVisualChild(int index)
    {
        return _myVisualCollection[index];
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        //draw myThumb
        _myThumb.Arrange((new Rect(new Point(0, 0), new Size(RenderSize.Width, RenderSize.Height))));

        if (AdornedElement is RadioButton btn)
        {
            // An unchecked button gets a zero-width pen, so the rectangle is drawn but invisible.
            var s = btn.IsChecked==true ? 2 : 0;
            var renderRect = new Rect(AdornedElement.RenderSize);
            var pen = new Pen(Brushes.Red, s);
            drawingContext.DrawRectangle(null, pen, renderRect);
        }
    }
    
    /// <summary>
    /// 鼠标落下
    /// </summary>
    public event EventHandler? MouseDownChanged;

    private Thumb CreateDragThumb()
    {
        var thumb = new Thumb
        {
            Cursor = Cursors.SizeAll
        };
        thumb.Template = new ControlTemplate(typeof(Thumb))
        {
            VisualTree = ElementFactory(Brushes.Transparent)
        };
        thumb.DragDelta += Thumb_DragDelta;
        thumb.PreviewMouseLeftButtonDown += Thumb_PreviewMouseLeftButtonDown;
        thumb.PreviewMouseLeftButtonUp += (s, e) => { };
        return thumb;
    }
    
    /// <summary>
    /// Keeps the element wholly inside the canvas. For example, on a canvas 300 wide with a child
    /// 100 wide, a requested left of 250 becomes 200 and -20 becomes 0. Nothing moves if the parent
    /// is not a Canvas.
    /// </summary>
    private void SetPositionWithOutRotate(FrameworkElement child, double offsetX, double offsetY)
    {
        if (VisualTreeHelper.GetParent(child) is Canvas canvasParent)
        {
            if (offsetX <= 0)
                offsetX = 0;
            if (offsetY <= 0)
                offsetY = 0;
            if (offsetX+child.ActualWidth > canvasParent.ActualWidth)
                offsetX = canvasParent.ActualWidth - child.ActualWidth;
            if (offsetY+child.ActualHeight > canvasParent.ActualHeight)
                offsetY = canvasParent.ActualHeight - child.ActualHeight;
            Canvas.SetLeft(child, offsetX);
            Canvas.SetTop(child, offsetY);
        }
    }
    /// <summary>
    /// Used for rotated elements. Left may run from minus half the width to the canvas width minus
    /// half the width, e.g. [-50, 250] for a 100-wide child on a 300-wide canvas. Top is clamped as
    /// in the unrotated case.
    /// </summary>
    private void SetPosition(FrameworkElement child, double offsetX, double offsetY)
    {
        if (VisualTreeHelper.GetParent(child) is Canvas canvasParent)
        {
            if (offsetX <= 0-child.ActualWidth/2)
                offsetX = 0-child.ActualWidth/2;
            if (offsetY <= 0)
                offsetY = 0;
            if (offsetX > canvasParent.ActualWidth-child.ActualWidth/2)
                offsetX = canvasParent.ActualWidth - child.ActualWidth/2;
            if (offsetY+child.ActualHeight > canvasParent.ActualHeight)
                offsetY = canvasParent.ActualHeight - child.ActualHeight;
            Canvas.SetLeft(child, offsetX);
            Canvas.SetTop(child, offsetY);
        }
    }
    
    /// <summary>
    /// A Transparent fill, unlike a null one, still takes hit tests, so presses inside the ellipse
    /// reach the thumb.
    /// </summary>
    private FrameworkElementFactory ElementFactory(Brush brush)
    {
        var myFactory = new FrameworkElementFactory(typeof(Ellipse));
        myFactory.SetValue(Shape.FillProperty, brush);
        return myFactory;
    }

    /// <summary>
    /// 刷新装饰器
    /// </summary>
	public void RefreshAdorner()
    {
        InvalidateVisual(); // 重绘
    }
    
    private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (!(AdornedElement is FrameworkElement child)) return;
        var xform = child.RenderTransform;
        
        if (xform != null)
        {
            // Thumb deltas are measured along the element's rotated axes, and applying the same
            // rotation turns them into canvas offsets. For example, at 90 degrees a rightward drag
            // of 10 becomes (0, 10), a move downward.
            if(xform is RotateTransform translateTransform)
            {
                var point = translateTransform.Transform(new Point(e.HorizontalChange, e.VerticalChange));
                SetPosition(child, Canvas.GetLeft(child) + point.X, Canvas.GetTop(child) + point.Y);
                return;
            }
            // Any other transform, including the default identity, takes the unrotated clamp; a
            // null transform moves nothing.
            SetPositionWithOutRotate(child, Canvas.GetLeft(child) + e.HorizontalChange, Canvas.GetTop(child) + e.VerticalChange);
        }
    }

    /// <summary>
    /// Runs as a preview, before the thumb starts dragging, and does not mark the event handled, so
    /// the drag still begins. Elements that are not RadioButtons are ignored.
    /// </summary>
    private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (AdornedElement is not RadioButton button) return;
        MouseDownChanged?.Invoke(this, e);
        button.IsChecked = true;
        RefreshAdorner();
    }
}
