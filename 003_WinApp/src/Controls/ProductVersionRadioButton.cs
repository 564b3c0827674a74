/*
 * A RadioButton for choosing a product version that carries three extra values for its template: a
 * title string, a description string and an image source. All three are dependency properties, so
 * they can be bound or styled. The control's default appearance comes from a style keyed to this
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WinApp.Controls;

public class ProductVersionRadioButton : RadioButton
{
    /// <summary>
    /// The title's default text comes from StringTable.StringLookup.Decode, resolved once when the
    /// class is initialised.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(ProductVersionRadioButton),
            new PropertyMetadata(StringTable.StringLookup.Decode(unchecked(-686557303 - -1755845943) ^ 1069319764)));

    /// <summary>
    /// Like the title, the description gets a decoded default once, shared by every instance until
    /// it is set.
    /// </summary>
    public static readonly DependencyProperty DescribeProperty =
        DependencyProperty.Register(nameof(Describe), typeof(string), typeof(ProductVersionRadioButton),
            new PropertyMetadata(StringTable.StringLookup.Decode(~1137417549 ^ -1137383422)));

    /// <summary>
    /// No metadata is given, so ImagePath is null until it is set.
    /// </summary>
    public static readonly DependencyProperty ImagePathProperty =
        DependencyProperty.Register(nameof(ImagePath), typeof(ImageSource), typeof(ProductVersionRadioButton));

    static ProductVersionRadioButton()
    {
        // This makes WPF look up a style keyed to ProductVersionRadioButton instead of the plain
        // RadioButton style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ProductVersionRadioButton),
            new FrameworkPropertyMetadata(typeof(ProductVersionRadioButton)));
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Describe
    {
        get => (string)GetValue(DescribeProperty);
        set => SetValue(DescribeProperty, value);
    }

    public ImageSource ImagePath
    {
        get => (ImageSource)GetValue(ImagePathProperty);
        set => SetValue(ImagePathProperty, value);
    }
}
