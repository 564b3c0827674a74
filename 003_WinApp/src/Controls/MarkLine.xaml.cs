/*
 * Shows four draggable thumbs on a canvas and keeps them in step with a four-point DataPoints
 * collection. When a new collection is assigned, the property callback places each thumb. When the
 * user drags a thumb, the drag handler writes the thumb's new spot back into the matching point. A
 * thumb's canvas Left and Top are always its point shifted by 50 in each axis. For example, point
 * (120, 80) puts the thumb at Left 70, Top 30.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WinApp.AttachedPropties;
using WinApp.Common;

namespace WinApp.Controls;

/// <summary>
///     Interaction logic for MarkLine.xaml
/// </summary>
public partial class MarkLine : UserControl
{
    /// <summary>
    /// The default is four points at the origin. Any collection assigned here must hold at least
    /// four points, because the callback reads indexes 0 to 3 without checking the count.
    /// </summary>
    public static readonly DependencyProperty DataPointsProperty =
        DependencyProperty.Register(StringTable.StringLookup.Decode(2043133571 ^ 2043098367),
            typeof(PointCollection), typeof(MarkLine),
            new PropertyMetadata(new PointCollection
            {
                new Point(x: 0, y: 0),
                new Point(x: 0, y: 0),
                new Point(x: 0, y: 0),
                new Point(x: 0, y: 0)
            }, SizeChangedFile));

    public MarkLine()
    {
        InitializeComponent();
    }

    public PointCollection DataPoints
    {
        get => (PointCollection)GetValue(DataPointsProperty);
        set => SetValue(DataPointsProperty, value);
    }

    /// <summary>
    /// Only runs the placement when the reported old and new values are different objects. A
    /// notification that names the same collection instance as both old and new leaves the thumbs
    /// where they are.
    /// </summary>
    private static void SizeChangedFile(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var _x = (MarkLine)d;
        if (e.NewValue != e.OldValue)
        {
            var _dataPoints = (PointCollection)e.NewValue;

            Canvas.SetLeft(_x.Point0Thumb, _dataPoints[index: 0].X - 50d);
            Canvas.SetTop(_x.Point0Thumb, _dataPoints[index: 0].Y - 50d);

            Canvas.SetLeft(_x.Point1Thumb, _dataPoints[index: 1].X - 50d);
            Canvas.SetTop(_x.Point1Thumb, _dataPoints[index: 1].Y - 50d);

            Canvas.SetLeft(_x.Point2Thumb, _dataPoints[index: 2].X - 50d);
            Canvas.SetTop(_x.Point2Thumb, _dataPoints[index: 2].Y - 50d);

            Canvas.SetTop(_x.Point3Thumb, _dataPoints[index: 3].Y - 50d);
            Canvas.SetLeft(_x.Point3Thumb, _dataPoints[index: 3].X - 50d);
        }
    }

    /// <summary>
    /// Each drag step marks AppVariables.SaveFourPoints and finds the thumb's slot through the
    /// attached Index property. It then updates the thumb and its point together. For example, Left
    /// 70 plus HorizontalChange 10 gives Left 80 and a point X of 130.
    /// </summary>
    private void thm_DragDelta(object sender, DragDeltaEventArgs e)
    {
        AppVariables.SaveFourPoints = true;
        var thumb = (Thumb)sender;
        var pointNum = CustomAttachedProperty.GetIndex(thumb);
        // A frozen collection cannot be edited, so a clone is stored first. SetCurrentValue keeps
        // any binding on DataPoints in place, where SetValue would replace it.
        if (DataPoints.IsFrozen)
            SetCurrentValue(DataPointsProperty, DataPoints.Clone());
        var _top = Canvas.GetTop(thumb) + e.VerticalChange;
        var _left = Canvas.GetLeft(thumb) + e.HorizontalChange;

        // A step that would put the point (position plus 50) outside 0 to ActualWidth or 0 to
        // ActualHeight is dropped whole, not clamped. The thumb stays at its last valid spot.
        if (_left < -50d
            || _top < -50d
            || _left > ActualWidth - 50d
            || _top > ActualHeight - 50d)
            return;

        Canvas.SetTop(thumb, _top);
        Canvas.SetLeft(thumb, _left);
        DataPoints[pointNum] = new Point(_left + 50d, _top + 50d);
    }
}
