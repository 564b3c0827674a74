/*
 * A RadioButton holding a TextBlock, used as a draggable, rotatable text element. Setting Angle
 * rebuilds the RenderTransform as a rotation about the top-left corner. Each text property pushes
 * its value into the TextBlock and then raises PropertyChanged. Once a template is applied, an
 * ElementAdorner is attached for dragging and the selection border, and its mouse-down event is
 * re-raised here as MouseDownChanged. Unchecking redraws the adorner, so the border disappears
 * when another button in the same group is checked.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WinApp.LableEdit;

public class TransformLayout : RadioButton, INotifyPropertyChanged
{
    #region 依赖属性

    /// <summary>
    /// The callback fires only on a change, so an element left at the default 0 keeps its identity
    /// RenderTransform and drags through the unrotated clamp.
    /// </summary>
    public static readonly DependencyProperty AngleProperty =
        DependencyProperty.Register(nameof(Angle), typeof(double), typeof(TransformLayout), new PropertyMetadata(0.0, AngleChanged));

    #endregion
    /// <summary>
    /// 角度
    /// </summary>
	public double Angle
    {
        get => (double)GetValue(AngleProperty);
        set => SetValue(AngleProperty, value);
    }

    /// <summary>
    /// 角度改变
    /// </summary>
	private static void AngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TransformLayout rotateControl) return;
        rotateControl.SetRotate();
    }
    
    /// <summary>
    /// 旋转
    /// </summary>
	private void SetRotate()
    {
        // A new transform is made on each change, centred at (0, 0), so the element turns about
        // its top-left corner, which is also its Canvas.Left/Top point.
        var myRotateTransform = new RotateTransform
        {
            Angle = Angle,
            CenterX = 0,
            CenterY = 0
        };
        RenderTransform = myRotateTransform;
    }

    /// <summary>
    /// 样式覆盖
    /// </summary>
	static TransformLayout()
    {
        // Resolves the default style by TransformLayout instead of RadioButton. OnApplyTemplate,
        // and with it the adorner, runs only once a template is applied.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(TransformLayout), new FrameworkPropertyMetadata(typeof(TransformLayout)));
    }

    private ElementAdorner? _elementAdorner;

    /// <summary>
    /// 应用样式
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        //设置装饰器
        AddAdorner();
        Unchecked += TransformLayout_Unchecked;
    }

    private void TransformLayout_Unchecked(object sender, RoutedEventArgs e)
    {
        _elementAdorner?.RefreshAdorner();
    }
    
    /// <summary>
    /// 添加装饰器
    /// </summary>
    private void AddAdorner()
    {
        // The layer is null when no adorner layer sits above the element, e.g. before it joins a
        // window's visual tree; then no adorner is added.
        var layer = AdornerLayer.GetAdornerLayer(this);
        if (layer != null)
        {
            var myAdorners = layer.GetAdorners(this);
            if (myAdorners != null)
            {
                // Dropping earlier ElementAdorners keeps one per element when the template is
                // applied again.
                foreach (var myAdorner in myAdorners)
                {
                    if (myAdorner is ElementAdorner elementAdorner)
                    {
                        layer.Remove(elementAdorner);
                    }
                }
            }
            _elementAdorner = new ElementAdorner(this);
            _elementAdorner.MouseDownChanged -= ElementAdorner_MouseDownChanged;
            _elementAdorner.MouseDownChanged += ElementAdorner_MouseDownChanged;
            layer.Add(_elementAdorner);
        }
    }

    /// <summary>
    /// 落下事件
    /// </summary>
    public event EventHandler? MouseDownChanged;
    /// <summary>
    /// Re-raises the event with this control as sender, so subscribers get the element rather than
    /// the adorner.
    /// </summary>
    private void ElementAdorner_MouseDownChanged(object? sender, EventArgs e)
    {
        MouseDownChanged?.Invoke(this, e);
    }

    /// <summary>
    /// 属性改变
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;
    public void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Every text setter below styles this TextBlock; if Content is replaced, they only store the
    /// value and notify.
    /// </summary>
    public TransformLayout()
    {
        Content = new TextBlock();
    }
    
    public FieldType FieldType { get; set; }

    /// <summary>
    /// 文字
    /// </summary>
    private string? contentSet;

    [LsPropertyGrid(PROPERTYType.TextBox, "属性", "内容")]
    public string? ContentSet
    {
        get => contentSet;
        set
        {
            contentSet = value;
            if (Content is TextBlock textBlock)
            {
                textBlock.Text = value;
            }
            OnPropertyChanged(nameof(ContentSet));
        }
    }

    /// <summary>
    /// 粗体
    /// </summary>
    private bool bold;

    [LsPropertyGrid(PROPERTYType.CheckBox, "属性", "粗体")]
    public bool Bold
    {
        get => bold;
        set
        {
            bold = value;
            if (Content is TextBlock textBlock)
            {
                textBlock.FontWeight = value ? FontWeights.Bold : FontWeights.Normal;
            }
            OnPropertyChanged(nameof(Bold));
        }
    }

    /// <summary>
    /// 斜体
    /// </summary>
    private bool italic;

    [LsPropertyGrid(PROPERTYType.CheckBox, "属性", "斜体")]
    public bool Italic
    {
        get => italic;
        set
        {
            italic = value;
            if (Content is TextBlock textBlock)
            {
                textBlock.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;
            }
            OnPropertyChanged(nameof(Italic));
        }
    }

    /// <summary>
    /// 文字大小
    /// </summary>
    private string? fontSizeSet;

    [LsPropertyGrid(PROPERTYType.ComboBox, "属性", "字体", Tag = "12,18,20,22,25,27,30,40,45,50,60,70,80")]
    public string? FontSizeSet
    {
        get => fontSizeSet;
        set
        {
            fontSizeSet = value;
            if (Content is TextBlock textBlock)
            {
                // Parses with the current culture. A null or non-numeric value throws after the
                // field is already set, so the field changes but PropertyChanged is not raised.
                textBlock.FontSize = double.Parse(value!);
            }
            OnPropertyChanged(nameof(FontSizeSet));
        }
    }



}
