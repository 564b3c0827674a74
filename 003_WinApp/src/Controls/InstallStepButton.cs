/*
 * A Button subclass that adds a string dependency property, StepNum, for templates and bindings to
 * show, and takes its default look from a style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinApp.Controls;

public class InstallStepButton : Button
{
    public static readonly DependencyProperty StepNumProperty =
        DependencyProperty.Register($"{StringTable.StringLookup.Decode(~1051838677 ^ -1051804356)}", typeof(string), typeof(InstallStepButton));

    static InstallStepButton()
    {
        // Without this override the control would keep resolving the plain Button style rather
        // than a style keyed to InstallStepButton.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(InstallStepButton),
            new FrameworkPropertyMetadata(typeof(InstallStepButton)));
    }

    public string StepNum
    {
        get => (string)GetValue(StepNumProperty);
        set => SetValue(StepNumProperty, value);
    }
}
