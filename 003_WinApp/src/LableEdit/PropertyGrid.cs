/*
 * Builds an editing panel by reflection for whatever object is assigned to ShowProp. Setting
 * ShowProp clears the panel and walks the object's public properties, fields and methods. Each
 * member tagged with LsPropertyGridAttribute becomes a row, grouped under a heading per Plate into
 * a two-column Grid cached in pgDic. CreatePropertyUI picks the editor from the attribute's
 * TypeName and binds it two-way to the member's name. MethodSeBinding then hooks control events to
 * methods of the shown object, and RelationSeBinding binds other control properties such as
 * visibility to sibling members. Both helpers read sProp, so it must be set before any member is
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace WinApp.LableEdit
{
    public class PropertyGrid : StackPanel
    {
        #region 依赖属性
        /// <summary>
        /// Registered in the static constructor with OnDataChanged, so assigning a different object
        /// rebuilds the whole panel.
        /// </summary>
        public static readonly DependencyProperty ShowPropProperty;

        public object ShowProp
        {
            get { return (object)GetValue(ShowPropProperty); }
            set { SetValue(ShowPropProperty, value); }
        }
        /// <summary>
        /// Holds the last non-null object shown; MethodSeBinding and RelationSeBinding take their
        /// method owner and binding source from here rather than from a parameter.
        /// </summary>
        private object sProp;
        #endregion
        static PropertyGrid()
        {
            ShowPropProperty = DependencyProperty.Register("ShowProp", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, new PropertyChangedCallback(OnDataChanged)));
            // Makes the control look up a default style keyed by its own type instead of
            // StackPanel's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }
        private static void OnDataChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var sender = s as PropertyGrid;
            // Children and pgDic are cleared together so the plate cache never points at Grids
            // that are no longer displayed; without this, a second object's rows would land in
            // detached grids.
            sender.Children.Clear();
            sender.pgDic.Clear();
            var prop = e.NewValue;
            if (prop != null)
            {
                var type = prop.GetType();
                // Set before any Init call because the binding helpers reached from Create read
                // sProp.
                sender.sProp = prop;
                // Properties are processed first, then fields, then methods, so a plate's heading
                // appears where its first tagged member is met in that sequence.
                var f = type.GetProperties();
                foreach (PropertyInfo item in f)
                {
                    Init(sender, prop, item);

                }
                var f2 = type.GetFields();
                foreach (FieldInfo item in f2)
                {
                    Init(sender, prop, item);

                }
                var f3 = type.GetMethods();
                foreach (MethodInfo item in f3)
                {
                    Init(sender, prop, item);

                }
            }
        }
        private static void Init(PropertyGrid sender, object Source, MemberInfo memberInfo)
        {
            // Only the first LsPropertyGridAttribute is used; members without one produce no UI.
            var attrs = memberInfo.GetCustomAttributes(typeof(LsPropertyGridAttribute), true);
            if (attrs.Length > 0)
            {
                var attr = attrs[0] as LsPropertyGridAttribute;
                if (attr != null)
                {
                    Create(sender, attr, Source, memberInfo);
                }
            }
        }


        #region 自动创建界面
        /// <summary>
        /// Maps a Plate name to its section Grid, so members sharing a Plate append rows to one
        /// section instead of creating a new heading.
        /// </summary>
        Dictionary<string, Grid> pgDic = new Dictionary<string, Grid>();
        /// <summary>
        /// Converter instances shared by every binding RelationSeBinding creates on this panel.
        /// </summary>
        VisibilityBoolConverter VisibilityBC = new VisibilityBoolConverter();
        VisibilityValueConverter VisibilityVC = new VisibilityValueConverter();

        /// <summary>
        /// 创建界面
        /// </summary>
        public static void Create(PropertyGrid sender, LsPropertyGridAttribute attr, object Source, MemberInfo memberInfo)
        {
            double PlateLeftMargin = 10;
            double PlateTopMargin = 15;
            // The first member of a plate creates the heading TextBlock and the section Grid;
            // later members only add rows to the cached Grid.
            if (sender.pgDic.ContainsKey(attr.Plate))
            {
                var directsub = sender.pgDic[attr.Plate];
                CreatePropertyUI(sender, directsub, attr, Source, memberInfo);
            }
            else
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Text = attr.Plate;
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textBlock.Margin = new Thickness(PlateLeftMargin, PlateTopMargin, 0, 2);
                textBlock.FontSize = 16;
                textBlock.FontWeight = FontWeight.FromOpenTypeWeight(600);
                sender.Children.Add(textBlock);

                Grid directsub = new Grid();
                directsub.Margin = new Thickness(PlateLeftMargin, 0, 0, 2);
                directsub.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                directsub.Background = Brushes.White;
                // Column 0 holds labels, 80 wide and never past 100; column 1 holds editors, fixed
                // at 250.
                ColumnDefinition columnDefinition1 = new ColumnDefinition();
                columnDefinition1.Width = new GridLength(80);
                columnDefinition1.MinWidth = 80;
                columnDefinition1.MaxWidth = 100;
                directsub.ColumnDefinitions.Add(columnDefinition1);

                ColumnDefinition columnDefinition2 = new ColumnDefinition();
                columnDefinition2.Width = new GridLength(1, GridUnitType.Auto);
                columnDefinition2.MinWidth = 250;
                columnDefinition2.MaxWidth = 250;
                directsub.ColumnDefinitions.Add(columnDefinition2);

                sender.pgDic[attr.Plate] = directsub;
                sender.Children.Add(directsub);
                CreatePropertyUI(sender, directsub, attr, Source, memberInfo);
            }
        }
        private static void CreatePropertyUI(PropertyGrid sender, Grid propGrid, LsPropertyGridAttribute attr, object Source, MemberInfo memberInfo)
        {
            Control control = new Control();
            Binding binding;
            // Size adds no row of its own here; it re-enters this method as TextBox twice, and
            // each pass adds its own label row.
            if (attr.TypeName != PROPERTYType.Size)
            {
                RowDefinition rowDefinition = new RowDefinition(); rowDefinition.MinHeight = 22; propGrid.RowDefinitions.Add(rowDefinition);
                TextBlock textBlock = new TextBlock();
                textBlock.Text = attr.ShowName;
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                textBlock.Margin = new Thickness(0, 0, 0, 0);
                // Count - 1 targets the row just added; every later Grid.SetRow in this method
                // relies on that row being last.
                Grid.SetRow(textBlock, propGrid.RowDefinitions.Count - 1);
                Grid.SetColumn(textBlock, 0);
                propGrid.Children.Add(textBlock);
            }
            binding = new Binding(memberInfo.Name);
            binding.Source = Source;
            binding.Mode = BindingMode.TwoWay;

            switch (attr.TypeName)
            {
                case PROPERTYType.Folder:
                    #region 文件夹路径属性
                    // The text box is 210 wide and the button is pushed 210 to the right in the
                    // same cell, so the pair fills 210 + 40 = 250, the editor column width.
                    double width = 210;
                    Button button = new Button();
                    button.Content = "浏览";
                    button.Width = 40;
                    button.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    button.Margin = new Thickness(width, 0, 0, 0);
                    Grid.SetRow(button, propGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(button, 1);
                    button.Style = null;

                    TextBox textBlock2 = new TextBox();
                    textBlock2.Width = width;
                    textBlock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    Grid.SetRow(textBlock2, propGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(textBlock2, 1);
                    textBlock2.Style = null;
                    sender.MethodSeBinding(button, memberInfo);//设置对应按钮的方法调用（手动在方法层面设定响应设定的
                    // The text box call keeps the default IsVisibility, so a Visibility relation
                    // also hides this row's label; the button passes false so the label is not
                    // bound a second time.
                    sender.RelationSeBinding(textBlock2, memberInfo, propGrid);
                    sender.RelationSeBinding(button, memberInfo, propGrid, false);

                    textBlock2.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CreatePropertyUI_PreviewKeyDown);

                    // With Explicit, typing never writes to the source; only Enter, handled in
                    // CreatePropertyUI_PreviewKeyDown, pushes the text.
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                    textBlock2.SetBinding(TextBox.TextProperty, binding);

                    propGrid.Children.Add(button);
                    propGrid.Children.Add(textBlock2);
                #endregion
                    return;
                case PROPERTYType.BoldItalic:
                    #region 控制字体粗斜
                    string[] strarr = attr.Tag.Split(',');
                    string[] arr1 = strarr[0].Split(':');
                    Button button1 = new Button(); button1.Width = 40;
                    button1.Content = arr1[1];
                    button1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    Grid.SetRow(button1, propGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(button1, 1);
                    button1.Style = null;
                    Binding binding1 = new Binding(arr1[0]);
                    binding1.Source = Source;
                    binding1.Mode = BindingMode.TwoWay;
                    // The Tag binding is two-way and Button_Click flips Tag, so each click toggles
                    // the bound bool member on the source.
                    button1.SetBinding(Button.TagProperty, binding1);
                    button1.Click += new RoutedEventHandler(Button_Click);

                    string[] arr2 = strarr[1].Split(':');
                    Button button2 = new Button(); button2.Style = null; button2.Width = 40;
                    // The 40 left margin places the second button directly after the 40-wide first
                    // one in the same cell.
                    button2.Content = arr2[1]; button2.Margin = new Thickness(40, 0, 0, 0);
                    button2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    Grid.SetRow(button2, propGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(button2, 1);
                    Binding binding2 = new Binding(arr2[0]);
                    binding2.Source = Source;
                    binding2.Mode = BindingMode.TwoWay;
                    button2.SetBinding(Button.TagProperty, binding2);
                    button2.Click += new RoutedEventHandler(Button_Click);

                    sender.MethodSeBinding(button1, memberInfo);//设置对应按钮的方法调用（手动在方法层面设定响应设定的
                    // Both relation calls run before either button is added, so the grid's last
                    // child is still the label TextBlock that a Visibility relation targets.
                    sender.RelationSeBinding(button1, memberInfo, propGrid, true);

                    sender.MethodSeBinding(button2, memberInfo);//设置对应按钮的方法调用（手动在方法层面设定响应设定的
                    sender.RelationSeBinding(button2, memberInfo, propGrid, true);
                    propGrid.Children.Add(button1);
                    propGrid.Children.Add(button2);
                    #endregion
                    // Returns early because both buttons were already added; the shared placement
                    // at the end would otherwise add the unused placeholder Control.
                    return;
                case PROPERTYType.Button:
                    control = new Button();
                    (control as Button).Width = 40;
                    (control as Button).Content = attr.Content;
                    (control as Button).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    sender.MethodSeBinding(control, memberInfo);//设置对应按钮的方法调用（手动在方法层面设定响应设定的
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    control.Style = null;
                    break;
                case PROPERTYType.TextBox:
                    control = new TextBox();
                    sender.MethodSeBinding(control, memberInfo);
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    control.Style = null;
                    (control as TextBox).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CreatePropertyUI_PreviewKeyDown);
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                    (control as TextBox).SetBinding(TextBox.TextProperty, binding);
                    break;
                case PROPERTYType.Size:
                    // ShowName is expected as two comma-separated labels, e.g. "Width,Height"; any
                    // other count creates nothing for this member.
                    string[] sizeArr = attr.ShowName.Split(',');
                    if (sizeArr.Length == 2)
                    {
                        // The attribute object is changed in place, so after this case it reads
                        // TextBox with the second label; both rows bind to the same member name.
                        attr.TypeName = PROPERTYType.TextBox;
                        //处理第一个长度
                        attr.ShowName = sizeArr[0];
                        CreatePropertyUI(sender, propGrid, attr, Source, memberInfo);
                        //处理第二个长度
                        attr.ShowName = sizeArr[1];
                        CreatePropertyUI(sender, propGrid, attr, Source, memberInfo);
                    }
                    return;
                case PROPERTYType.Color:
                    control = new Button();
                    control.MinHeight = 18;
                    sender.MethodSeBinding(control, memberInfo);//设置对应按钮的方法调用（手动在方法层面设定响应设定的
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    control.Style = null;
                    Button button_Color = control as Button;
                    (control as Button).Click += button_Color_Click;
                    // The member's value is bound straight to Background, so it has to be usable
                    // as a Brush.
                    button_Color.SetBinding(Button.BackgroundProperty, binding);

                    break;
                case PROPERTYType.CheckBox:
                    control = new CheckBox();
                    sender.MethodSeBinding(control, memberInfo);
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    control.Style = null;
                    control.SetBinding(CheckBox.IsCheckedProperty, binding);
                    break;
                case PROPERTYType.Label:
                    control = new Label();
                    sender.MethodSeBinding(control, memberInfo);
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    control.Style = null;
                    control.SetBinding(Label.ContentProperty, binding);
                    break;
                case PROPERTYType.ComboBox:
                    control = new ComboBox();
                    control.Style = null;
                    ComboBox comboBox_ = control as ComboBox;
                    // Items come from the comma-separated Tag, e.g. "Low,High" gives two string
                    // items; with no Tag the list stays empty while the selection binding still
                    // applies.
                    if (!string.IsNullOrEmpty(attr.Tag))
                    {
                        string str = attr.Tag;
                        string[] comboBoxitems = str.Split(',');
                        comboBox_.ItemsSource = comboBoxitems;
                    }
                    sender.MethodSeBinding(control, memberInfo);
                    sender.RelationSeBinding(control, memberInfo, propGrid, true);
                    // SelectedValue, not SelectedItem, is bound; with plain string items the two
                    // match.
                    comboBox_.SetBinding(ComboBox.SelectedValueProperty, binding);
                    break;
            }
            // Only cases that break reach this point; if TypeName matches no case, the placeholder
            // Control from the top of the method is what gets placed.
            control.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(control, propGrid.RowDefinitions.Count - 1);
            Grid.SetColumn(control, 1);
            propGrid.Children.Add(control);
        }
        /// <summary>
        /// 文本框按下回车立即更新源
        /// </summary>
        private static void CreatePropertyUI_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter is the only key that forces the Explicit binding to write the text back to the
            // source.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                var Box = sender as TextBox;
                BindingExpression bindingExpression = Box.GetBindingExpression(TextBox.TextProperty);
                //获取绑定信息  
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                    //立即更新源  
                }
            }
        }

        /// <summary>
        /// 按钮Tag属性的选中状态显示
        /// </summary>
        private static void Button_Click(object sender, RoutedEventArgs e)
        {
            var Button = sender as Button;
            // Tag comes from the two-way binding set in the BoldItalic case, so the bound member
            // must hold a bool; Gold marks it on and LightGray off.
            if ((bool)Button.Tag == true)
            {
                Button.Tag = false;
                Button.Background = Brushes.LightGray;
            }
            else
            {
                Button.Tag = true;
                Button.Background = Brushes.Gold;
            }
        }
        /// <summary>
        /// 给特性标签绑定方法
        /// </summary>
        public void MethodSeBinding(Control control, MemberInfo memberInfo)
        {
            #region 方法绑定
            //绑定按钮的方法调用
            var attr22 = memberInfo.GetCustomAttributes(typeof(RelationMethodAttribute), true);
            if (attr22.Length > 0)
            {
                for (int i = 0; i < attr22.Length; i++)
                {
                    var attr = attr22[i] as RelationMethodAttribute;
                    // The event name is matched case-insensitively against the control's public
                    // events, e.g. "click" finds Button.Click; an unknown name is skipped.
                    var CrEvent = control.GetType().GetEvents().FirstOrDefault(ei => ei.Name.ToLower() == attr.CrEventName.ToLower());
                    if (CrEvent != null)
                    {
                        // The method is looked up by name on the shown object and bound as an
                        // instance delegate, so its signature must fit the event's handler type.
                        MethodInfo mi = sProp.GetType().GetMethod(attr.ClMethodName);
                        Delegate d = Delegate.CreateDelegate(CrEvent.EventHandlerType, sProp, mi);
                        CrEvent.AddEventHandler(control, d); // 绑定事件
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 给特性标签绑定特殊属性：可见性、禁用性、取消选定等等 
        /// </summary>
        public void RelationSeBinding(Control control, MemberInfo memberInfo, Grid grid, bool IsVisibility = true)
        {
            //动态绑定关联属性值的可见性
            var attr2 = memberInfo.GetCustomAttributes(typeof(RelationAttribute), true);
            // Every RelationAttribute on the member is applied in turn, so one member can drive
            // several control properties.
            if (attr2.Length > 0)
            {
                for (int i = 0; i < attr2.Length; i++)
                {
                    var attr = attr2[i] as RelationAttribute;
                    RelationSeBinding(control, attr, grid);
                }
            }
        }

        private static void button_Color_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 给特性标签绑定特殊属性：可见性、禁用性、取消选定等等 
        /// </summary>
        public void RelationSeBinding(Control control, RelationAttribute attr, Grid grid, bool IsVisibility = true)
        {
            if (attr != null)
            {
                #region 关联属性
                // The two lists pair up by index, e.g. CrPropName "Visibility,IsEnabled" with
                // ClPropName "ShowA,EnableA" binds Visibility to ShowA and IsEnabled to EnableA;
                // ClPropName needs at least as many entries.
                string[] crPropName = attr.CrPropName.Split(',');//绑定control 的属性
                string[] clPropName = attr.ClPropName.Split(',');//源属性，被绑定的属性

                for (int i = 0; i < crPropName.Length; i++)
                {
                    Binding bind2 = new Binding(clPropName[i]);
                    bind2.Source = sProp;
                    bind2.Mode = BindingMode.TwoWay;

                    // "Visibility" takes a bool member through VisibilityBoolConverter;
                    // "EnumVisibility" is renamed to Visibility and shows the control only when
                    // the member's text equals VisibilityValue.
                    if (crPropName[i] == "Visibility")
                    {
                        crPropName[i] = "Visibility";
                        bind2.Converter = VisibilityBC;
                    }
                    else if (crPropName[i] == "EnumVisibility")
                    {
                        crPropName[i] = "Visibility";
                        bind2.Converter = VisibilityVC;
                        bind2.ConverterParameter = attr.VisibilityValue;
                    }
                    // Hiding a row also hides its label: the grid's last child is taken to be that
                    // label, which holds because callers bind before adding their control, and the
                    // row's MinHeight drops to 0 so a collapsed row takes no space.
                    if (crPropName[i] == "Visibility" && IsVisibility)
                    {
                        grid.RowDefinitions[grid.RowDefinitions.Count - 1].MinHeight = 0;
                        (grid.Children[grid.Children.Count - 1] as TextBlock).SetBinding(TextBox.VisibilityProperty, bind2);
                    }
                    // Resolves "<name>Property" through the type hierarchy, e.g. "IsEnabled" finds
                    // UIElement.IsEnabledProperty; names with no such static field are skipped
                    // silently.
                    var fi1 = control.GetType().GetField(crPropName[i] + "Property", BindingFlags.Instance
                        | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                    if (fi1 != null)
                    {
                        control.SetBinding(((DependencyProperty)fi1.GetValue(control)), bind2);
                    }
                }
                #endregion
            }
        }
        #endregion
    }
    #region 自定义关联属性特性
    /// <summary>
    /// 自定一个关联特性，用于两个控件之间的属性关联.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public class RelationAttribute : Attribute
    {
        /// <summary>
        /// Comma-separated control property names, paired by index with ClPropName; "Visibility"
        /// and "EnumVisibility" get converters.
        /// </summary>
        public string CrPropName;
        /// <summary>
        /// Comma-separated member names on the shown object that serve as binding sources.
        /// </summary>
        public string ClPropName;
        /// <summary>
        /// Value compared by text against the member when the control property is "EnumVisibility".
        /// </summary>
        public object VisibilityValue;
        public string Tag;
        public RelationAttribute(string clPropName, string crPropName)
        {
            CrPropName = crPropName;
            ClPropName = clPropName;
        }
    }


    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class RelationMethodAttribute : Attribute
    {
        public string CrEventName;
        public string ClMethodName;
        public string Tag;
        /// <summary>
        /// The first argument is stored as ClMethodName, the method looked up on the shown object,
        /// and the second as CrEventName, the control event.
        /// </summary>
        public RelationMethodAttribute(string clEventName, string crMethodName)
        {
            CrEventName = crMethodName;
            ClMethodName = clEventName;
        }
    }
    #endregion
    #region 转换器类
    public class VisibilityBoolConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// true gives Visible and false Collapsed; any non-bool value, null included, leaves the
        /// control Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                bool i = (bool)value;
                if (i)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { throw new NotSupportedException(); }
    }
    public class VisibilityValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Compares the value's text with the parameter's, e.g. value Mode2 with parameter "Mode2"
        /// gives Visible; a null value or parameter gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && parameter != null)
            {
                string s = parameter.ToString();
                if (value.ToString() == s)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { throw new NotSupportedException(); }
    }
    #endregion

}
