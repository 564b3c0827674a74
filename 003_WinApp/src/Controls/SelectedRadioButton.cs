/*
 * A RadioButton that carries three strings for its template: a title, a current number and a unit.
 * Each is a dependency property, so values can come from bindings. The default look comes from a
 * style keyed to this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinApp.Controls;

public class SelectedRadioButton : RadioButton
{
    /// <summary>
    /// Title and Unit default to an empty string, so templates that show them never receive null
    /// unless null is set.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(SelectedRadioButton), new PropertyMetadata(""));

    /// <summary>
    /// CurNum has no metadata, so it reads as null until it is set.
    /// </summary>
    public static readonly DependencyProperty CurNumProperty =
        DependencyProperty.Register(nameof(CurNum), typeof(string), typeof(SelectedRadioButton));

    public static readonly DependencyProperty UnitProperty =
        DependencyProperty.Register(nameof(Unit), typeof(string), typeof(SelectedRadioButton), new PropertyMetadata(""));

    static SelectedRadioButton()
    {
        // Points default-style lookup at SelectedRadioButton rather than RadioButton.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectedRadioButton),
            new FrameworkPropertyMetadata(typeof(SelectedRadioButton)));
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string CurNum
    {
        get => (string)GetValue(CurNumProperty);
        set => SetValue(CurNumProperty, value);
    }

    public string Unit
    {
        get => (string)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }
}
