/*
 * Lets a Border that sits in a Grid on a Canvas act as a drag handle that resizes that Grid, and
 * each of the four classes moves a different set of edges. Setting the attached value stores the
 * Border and the Action<Grid, Rect> callback, then waits for Loaded, which wires the mouse
 * handlers and walks up to the parent Grid and the grandparent Canvas. Mouse down snapshots the
 * cursor position and the Grid's Canvas.Left/Top and actual size, then captures the mouse. Each
 * move while the button is held turns the cursor offset into a new Rect and passes it to the
 * callback, and mouse up ends the drag. The classes never resize the Grid themselves, because
 * applying the Rect is left to the callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WinApp.AttachedPropties
{
    /// <summary>
    /// Resizes from the right edge: only the width follows horizontal drag, while X, Y and height
    /// keep their values from mouse down.
    /// </summary>
    public class DragResizeAction5Property : BaseAttachedProperty<DragResizeAction5Property, Action<Grid, Rect>>
    {
        /// <summary>
        /// The Border the value was set on; the handlers below all use this one field, so the most
        /// recent OnValueChanged call decides which Border takes and releases capture.
        /// </summary>
        private Border border;
        private Grid targetElement;
        private Canvas overlayElement;
        /// <summary>
        /// True between mouse down and mouse up; while it is false, mouse move does nothing.
        /// </summary>
        private bool isMouseDown = false;
        private Action<Grid, Rect> setBoundsAction;
        /// <summary>
        /// Cursor position at mouse down, in Canvas coordinates; every later offset is measured
        /// against it.
        /// </summary>
        private Point startPosition;
        /// <summary>
        /// Grid bounds at mouse down. Every move computes from this snapshot and not from the
        /// current size, so moving the cursor back to where it started restores the original
        /// bounds.
        /// </summary>
        private Rect startBounds;
        private int sizeDirection = 0;
        public override void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // 确保附加到的元素是Border
            var targetBorder = sender as Border;
            // Targets that are not a Border are ignored, so no handler or callback is stored for
            // them.
            if (targetBorder == null)
            {
                return;
            }

            var name = targetBorder.Name;

            // The Grid and Canvas lookups wait for Border_Loaded, so the Border must be inside its
            // Grid by the time it loads.
            border = targetBorder;
            // 加载事件
            border.Loaded += Border_Loaded;
            // 设置边界调整的 Action
            setBoundsAction = e.NewValue as Action<Grid, Rect>;
        }

        private void Border_MouseMove(object sender, RoutedEventArgs e)
        {
            // 只有在鼠标按下且正在调整大小时，才进行边界调整
            if (isMouseDown)
            {
                var e1 = e as MouseEventArgs;
                if (e1 != null)
                {
                    // Measured against the Canvas and not the Border, so the offset is in the same
                    // coordinates as Canvas.Left/Top even while the Grid, and the Border with it,
                    // moves or changes size.
                    var currentPosition = e1.GetPosition(overlayElement);

                    // 计算鼠标的拖动距离
                    double deltaX = currentPosition.X - startPosition.X;

                    // Example: a width of 200 at mouse down with the cursor now 30 px further
                    // right gives deltaX 30 and a Rect 230 wide at the same X, Y and height.
                    Rect newBounds = GetNewBounds(deltaX);

                    // If the attached value was not an Action<Grid, Rect>, the callback is null,
                    // and the drag computes bounds but changes nothing.
                    setBoundsAction?.Invoke(targetElement, newBounds);
                }
            }
        }
        private Rect GetNewBounds(double deltaX)
        {
            Rect newBounds = new Rect();

            double v = startBounds.X;
            newBounds.X = v;

            double newWidth = startBounds.Width + deltaX;
            // Dragging left past the start width, e.g. width 200 and deltaX -250, gives 1 instead
            // of -50.
            newBounds.Width = Math.Max(1, newWidth); // 确保宽度不为负数
            newBounds.Height = startBounds.Height;
            double v1 = startBounds.Y;
            newBounds.Y = v1;
            return newBounds;
        }
        // 鼠标松开事件
        private void Border_MouseUp(object sender, RoutedEventArgs e)
        {
            isMouseDown = false;
            // Ends the capture taken on mouse down, so other elements receive mouse input again.
            border.ReleaseMouseCapture();

        }
        // 鼠标按下事件
        private void Border_MouseDown(object sender, RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs mouseButtonEventArgs)
            {
                isMouseDown = true;

                // 记录鼠标按下的初始位置
                startPosition = mouseButtonEventArgs.GetPosition(overlayElement);

                // 获取当前 Grid 的位置和大小
                double left = Canvas.GetLeft(targetElement);
                // Canvas.GetLeft/GetTop return NaN when the Grid has no Canvas.Left/Top set, and
                // that NaN would carry into every Rect, so the Grid needs an explicit position on
                // the Canvas.
                double top = Canvas.GetTop(targetElement);
                // ActualWidth/ActualHeight give the rendered size, so a Grid without an explicit
                // Width/Height still starts from its real size.
                double width = targetElement.ActualWidth;
                double height = targetElement.ActualHeight;

                // 保存 Grid 的初始边界

                startBounds = new Rect(left, top, width, height);
            }
            // Capture keeps move and up events coming to the Border when a fast drag leaves the
            // thin handle; without it the resize would stall, or isMouseDown could stay true after
            // release.
            border.CaptureMouse();
        }
        // 加载事件
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            // The true argument also delivers events that are already marked handled, so the
            // resize still runs if a child or another handler handles the mouse events first.
            border.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(Border_MouseDown), true);
            border.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(Border_MouseUp), true);
            // The Border must be a direct child of a Grid; otherwise targetElement is null and
            // reading its Parent throws. That Grid is expected to sit directly on a Canvas.
            border.AddHandler(UIElement.MouseMoveEvent, new RoutedEventHandler(Border_MouseMove), true);

            // 获取 Canvas 中的 Grid
            targetElement = border.Parent as Grid;

            // 获取最外层的 Canvas，即父元素的父 Canvas
            overlayElement = targetElement.Parent as Canvas;

            // Reads this Border's SizeDirectionBorderProperty value once, at load.
            sizeDirection = SizeDirectionBorderProperty.GetValue(border);
        }
    }


    /// <summary>
    /// Resizes from the bottom-left corner: horizontal drag moves the left edge while the right
    /// edge stays fixed, and vertical drag moves the bottom edge.
    /// </summary>
    public class DragResizeAction6Property : BaseAttachedProperty<DragResizeAction6Property, Action<Grid, Rect>>
    {
        private Border border;
        private Grid targetElement;
        private Canvas overlayElement;
        private bool isMouseDown = false;
        private Action<Grid, Rect> setBoundsAction;
        private Point startPosition;
        private Rect startBounds;
        private int sizeDirection = 0;
        public override void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // 确保附加到的元素是Border
            var targetBorder = sender as Border;
            if (targetBorder == null)
            {
                return;
            }

            var name = targetBorder.Name;

            border = targetBorder;
            // 加载事件
            border.Loaded += Border_Loaded;
            // 设置边界调整的 Action
            setBoundsAction = e.NewValue as Action<Grid, Rect>;
        }

        /// <summary>
        /// Same flow as the right-edge class, but both axes of the offset are passed on.
        /// </summary>
        private void Border_MouseMove(object sender, RoutedEventArgs e)
        {
            // 只有在鼠标按下且正在调整大小时，才进行边界调整
            if (isMouseDown)
            {
                var e1 = e as MouseEventArgs;
                if (e1 != null)
                {
                    var currentPosition = e1.GetPosition(overlayElement);

                    // 计算鼠标的拖动距离
                    double deltaX = currentPosition.X - startPosition.X;
                    double deltaY = currentPosition.Y - startPosition.Y;

                    Rect newBounds = GetNewBounds(deltaX, deltaY);

                    setBoundsAction?.Invoke(targetElement, newBounds);
                }
            }
        }
        private Rect GetNewBounds(double deltaX, double deltaY)
        {
            Rect newBounds = new Rect();

            double newWidth = startBounds.Width - deltaX;
            // Once the cursor passes the right edge, the left edge is pinned 1 px inside the
            // original right edge with width 1, e.g. X 100, width 200 and deltaX 250 give X 299,
            // width 1. A deltaX of exactly 200 is not below zero, so it yields X 300, width 0.
            if (newWidth < 0)
            {
                // 计算宽度变为负值后需要增加的 X 坐标偏移量
                newBounds.X = startBounds.X + startBounds.Width - 1;
                newBounds.Width = 1;
            }
            else
            {
                // X moves by the same deltaX that was taken off the width, so the right edge X +
                // Width stays put, e.g. X 100, width 200, deltaX 50 give X 150, width 150, right
                // edge still 300.
                newBounds.X = startBounds.X + deltaX;
                newBounds.Width = newWidth;
            }



            // The top edge is fixed; vertical drag changes only the height.
            newBounds.Y = startBounds.Y;

            double newHeight = startBounds.Height + deltaY;
            // Example: height 120 and deltaY -200 give 1, not -80.
            newBounds.Height = Math.Max(1, newHeight); // 确保高度不为负数


            return newBounds;
        }
        // 鼠标松开事件
        private void Border_MouseUp(object sender, RoutedEventArgs e)
        {
            isMouseDown = false;
            border.ReleaseMouseCapture();

        }
        // 鼠标按下事件
        private void Border_MouseDown(object sender, RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs mouseButtonEventArgs)
            {
                isMouseDown = true;

                // 记录鼠标按下的初始位置
                startPosition = mouseButtonEventArgs.GetPosition(overlayElement);

                // 获取当前 Grid 的位置和大小
                double left = Canvas.GetLeft(targetElement);
                double top = Canvas.GetTop(targetElement);
                double width = targetElement.ActualWidth;
                double height = targetElement.ActualHeight;

                // 保存 Grid 的初始边界
                startBounds = new Rect(left, top, width, height);
            }
            // Captured so the drag continues while the cursor is off the handle.
            border.CaptureMouse();
        }
        // 加载事件
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            // Same registration as the right-edge class, including handled events.
            border.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(Border_MouseDown), true);
            border.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(Border_MouseUp), true);
            border.AddHandler(UIElement.MouseMoveEvent, new RoutedEventHandler(Border_MouseMove), true);

            // 获取 Canvas 中的 Grid
            targetElement = border.Parent as Grid;

            // 获取最外层的 Canvas，即父元素的父 Canvas
            overlayElement = targetElement.Parent as Canvas;

            sizeDirection = SizeDirectionBorderProperty.GetValue(border);
        }
    }
    /// <summary>
    /// Resizes from the bottom edge only: vertical drag changes the height, while X, Y and width
    /// stay as they were at mouse down.
    /// </summary>
    public class DragResizeAction7Property : BaseAttachedProperty<DragResizeAction7Property, Action<Grid, Rect>>
    {
        private Border border;
        private Grid targetElement;
        private Canvas overlayElement;
        private bool isMouseDown = false;
        private Action<Grid, Rect> setBoundsAction;
        private Point startPosition;
        private Rect startBounds;
        private int sizeDirection = 0;
        public override void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // 确保附加到的元素是Border
            var targetBorder = sender as Border;
            if (targetBorder == null)
            {
                return;
            }

            var name = targetBorder.Name;

            border = targetBorder;
            // 加载事件
            border.Loaded += Border_Loaded;
            // 设置边界调整的 Action
            setBoundsAction = e.NewValue as Action<Grid, Rect>;
        }

        private void Border_MouseMove(object sender, RoutedEventArgs e)
        {
            // 只有在鼠标按下且正在调整大小时，才进行边界调整
            if (isMouseDown)
            {
                var e1 = e as MouseEventArgs;
                if (e1 != null)
                {
                    var currentPosition = e1.GetPosition(overlayElement);

                    // 计算鼠标的拖动距离
                    double deltaY = currentPosition.Y - startPosition.Y;

                    // Horizontal movement is not measured, so sideways drift during the drag has
                    // no effect.
                    Rect newBounds = GetNewBounds(deltaY);

                    setBoundsAction?.Invoke(targetElement, newBounds);
                }
            }
        }
        private Rect GetNewBounds(double deltaY)
        {
            Rect newBounds = new Rect();

            double width = startBounds.Width;
            newBounds.Width = width;

            double v = startBounds.X;
            newBounds.X = v;
            double v1 = startBounds.Y;
            newBounds.Y = v1;

            double newHeight = startBounds.Height + deltaY;
            // Example: height 120 with deltaY 40 gives 160, and deltaY -150 gives 1.
            newBounds.Height = Math.Max(1, newHeight); // 确保高度不为负数
            return newBounds;
        }
        // 鼠标松开事件
        private void Border_MouseUp(object sender, RoutedEventArgs e)
        {
            isMouseDown = false;
            border.ReleaseMouseCapture();

        }
        // 鼠标按下事件
        private void Border_MouseDown(object sender, RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs mouseButtonEventArgs)
            {
                isMouseDown = true;

                // 记录鼠标按下的初始位置
                startPosition = mouseButtonEventArgs.GetPosition(overlayElement);

                // 获取当前 Grid 的位置和大小
                double left = Canvas.GetLeft(targetElement);
                double top = Canvas.GetTop(targetElement);
                double width = targetElement.ActualWidth;
                double height = targetElement.ActualHeight;

                // 保存 Grid 的初始边界

                startBounds = new Rect(left, top, width, height);
            }
            // Captured so the drag continues while the cursor is off the handle.
            border.CaptureMouse();
        }
        // 加载事件
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            border.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(Border_MouseDown), true);
            border.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(Border_MouseUp), true);
            border.AddHandler(UIElement.MouseMoveEvent, new RoutedEventHandler(Border_MouseMove), true);

            // 获取 Canvas 中的 Grid
            targetElement = border.Parent as Grid;

            // 获取最外层的 Canvas，即父元素的父 Canvas
            overlayElement = targetElement.Parent as Canvas;

            sizeDirection = SizeDirectionBorderProperty.GetValue(border);
        }
    }
    /// <summary>
    /// Resizes from the bottom-right corner: the top-left point stays fixed while width and height
    /// follow the drag.
    /// </summary>
    public class DragResizeAction8Property : BaseAttachedProperty<DragResizeAction8Property, Action<Grid, Rect>>
    {
        private Border border;
        private Grid targetElement;
        private Canvas overlayElement;
        private bool isMouseDown = false;
        private Action<Grid, Rect> setBoundsAction;
        private Point startPosition;
        private Rect startBounds;
        private int sizeDirection = 0;
        public override void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // 确保附加到的元素是Border
            var targetBorder = sender as Border;
            if (targetBorder == null)
            {
                return;
            }

            var name = targetBorder.Name;

            border = targetBorder;
            // 加载事件
            border.Loaded += Border_Loaded;
            // 设置边界调整的 Action
            setBoundsAction = e.NewValue as Action<Grid, Rect>;
        }

        private void Border_MouseMove(object sender, RoutedEventArgs e)
        {
            // 只有在鼠标按下且正在调整大小时，才进行边界调整
            if (isMouseDown)
            {
                var e1 = e as MouseEventArgs;
                if (e1 != null)
                {
                    var currentPosition = e1.GetPosition(overlayElement);

                    // 计算鼠标的拖动距离
                    double deltaX = currentPosition.X - startPosition.X;
                    double deltaY = currentPosition.Y - startPosition.Y;

                    // Both offsets are taken from the same mouse-down point, so a diagonal drag
                    // changes both sizes in one callback.
                    Rect newBounds = GetNewBounds(deltaX, deltaY);

                    setBoundsAction?.Invoke(targetElement, newBounds);
                }
            }
        }
        private Rect GetNewBounds(double deltaX, double deltaY)
        {
            Rect newBounds = new Rect();


            double v = startBounds.X;
            newBounds.X = v;

            double v1 = startBounds.Y;
            newBounds.Y = v1;

            double newWidth = startBounds.Width + deltaX;
            // Each axis is clamped on its own, e.g. width 200, height 100 with deltaX -300 and
            // deltaY 20 give width 1, height 120.
            newBounds.Width = Math.Max(1, newWidth); // 确保宽度不为负数 
            double newHeight = startBounds.Height + deltaY;
            newBounds.Height = Math.Max(1, newHeight); // 确保高度不为负数
            return newBounds;
        }
        // 鼠标松开事件
        private void Border_MouseUp(object sender, RoutedEventArgs e)
        {
            isMouseDown = false;
            border.ReleaseMouseCapture();

        }
        // 鼠标按下事件
        private void Border_MouseDown(object sender, RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs mouseButtonEventArgs)
            {
                isMouseDown = true;

                // 记录鼠标按下的初始位置
                startPosition = mouseButtonEventArgs.GetPosition(overlayElement);

                // 获取当前 Grid 的位置和大小
                double left = Canvas.GetLeft(targetElement);
                double top = Canvas.GetTop(targetElement);
                double width = targetElement.ActualWidth;
                double height = targetElement.ActualHeight;

                // 保存 Grid 的初始边界

                startBounds = new Rect(left, top, width, height);
            }
            // Captured so the drag continues while the cursor is off the handle.
            border.CaptureMouse();
        }
        // 加载事件
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            border.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(Border_MouseDown), true);
            border.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(Border_MouseUp), true);
            border.AddHandler(UIElement.MouseMoveEvent, new RoutedEventHandler(Border_MouseMove), true);


            // 获取 Canvas 中的 Grid
            targetElement = border.Parent as Grid;

            // 获取最外层的 Canvas，即父元素的父 Canvas
            overlayElement = targetElement.Parent as Canvas;

            // The same parent lookups apply here: the Border's parent must be a Grid, and that
            // Grid is expected to sit on a Canvas.
            sizeDirection = SizeDirectionBorderProperty.GetValue(border);
        }
    }
}
