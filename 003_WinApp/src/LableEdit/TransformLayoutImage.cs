/*
 * A radio button that can be rotated, carries an ElementAdorner, and resizes an Image shown as its
 * content. Setting Angle runs the static change callback, which replaces the RenderTransform with
 * a rotation of that angle. Once the template is applied, InitAdorner puts one fresh
 * ElementAdorner on the element and relays that adorner's mouse-down event as this control's
 * MouseDownChanged. When the button is unchecked, the adorner is asked to refresh. Setting
 * ImageSize scales the width of an Image content and raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WinApp.LableEdit
{
    public class TransformLayoutImage : RadioButton, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to 0.0, and every change goes through AngleChangedCallback, so the transform
        /// always matches the current value.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(TransformLayoutImage), new PropertyMetadata(0.0, AngleChangedCallback));
        static TransformLayoutImage()
        {
            // Makes WPF look up a style keyed to TransformLayoutImage instead of reusing the
            // RadioButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransformLayoutImage), new FrameworkPropertyMetadata(typeof(TransformLayoutImage)));
        }
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        private static void AngleChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as TransformLayoutImage;
            if (item != null)
            {
                item.UpdateRenderTransform();
            }
        }
        private void UpdateRenderTransform()
        {
            // The rotation pivots on the element's top-left corner, not its centre. Because it is
            // a render transform, layout still uses the unrotated bounds.
            RotateTransform r = new RotateTransform()
            {
                Angle = this.Angle,
                CenterX = 0,
                CenterY = 0
            };
            // Each change installs a new transform in place of the old one, so angles are never
            // added together: setting 30 and then 45 leaves 45.
            this.RenderTransform = r;
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitAdorner();
            this.Unchecked += TransformLayoutImage_Unchecked;
        }

        private void TransformLayoutImage_Unchecked(object sender, RoutedEventArgs e)
        {
            // adorner stays null when InitAdorner found no adorner layer, and the null-conditional
            // call then does nothing.
            adorner?.RefreshAdorner();
        }

        ElementAdorner adorner;
        /// <summary>
        /// 初始化装饰层
        /// </summary>
        private void InitAdorner()
        {
            // Returns null when no ancestor supplies an adorner layer. In that case no adorner is
            // created and MouseDownChanged is never raised.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

            if (layer != null)
            {
                // Existing ElementAdorners are removed first, so applying the template again still
                // leaves exactly one on this element.
                Adorner[] adorner_list = layer.GetAdorners(this);

                if (adorner_list != null)
                {
                    foreach (Adorner item in adorner_list)
                    {
                        ElementAdorner temp = item as ElementAdorner;
                        if (temp != null)
                        {
                            layer.Remove(temp);
                        }
                    }
                }
                adorner = new ElementAdorner(this);
                adorner.MouseDownChanged -= Adorner_MouseDownChanged;
                adorner.MouseDownChanged += Adorner_MouseDownChanged;
                layer.Add(adorner);
            }
        }
        /// <summary>
        /// Subscribers receive this control as the sender, not the adorner.
        /// </summary>
        public event EventHandler MouseDownChanged;
        private void Adorner_MouseDownChanged(object sender, EventArgs a)
        {
            this.MouseDownChanged?.Invoke(this, a);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


        private FieldType fieldType;
        /// <summary>
        /// Unlike ImageSize, setting this raises no PropertyChanged.
        /// </summary>
        public FieldType FieldType { get => fieldType; set => fieldType = value; }


        private string imageSize;
        /// <summary>
        /// The property grid shows this as a combo box offering 1, 1.5 and 2.
        /// </summary>
        [LsPropertyGrid(PROPERTYType.ComboBox, "属性", "缩放", Tag = "1,1.5,2")]
        public string ImageSize
        {
            get => imageSize; set
            {
                imageSize = value;
                if (Content is System.Windows.Controls.Image img)
                {
                    // Invariant culture makes "1.5" parse the same under every locale, so "1.5"
                    // gives a width of 1.5 × AppConstants.imageWidth. A non-numeric value throws
                    // here after imageSize has already been stored. When the content is not an
                    // Image, the value is stored and the notification is raised without resizing
                    // anything.
                    img.Width = double.Parse(value, CultureInfo.InvariantCulture) * Common.AppConstants.imageWidth;
                }
                OnPropertyChanged(nameof(ImageSize));
            }
        }


    }
}
