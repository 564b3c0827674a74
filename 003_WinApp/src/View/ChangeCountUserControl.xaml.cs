/*
 * Code-behind whose constructor only loads the control's XAML-defined layout.
 */
namespace WinApp.View;

/// <summary>
///     ChangeCountUserControl.xaml 的交互逻辑
/// </summary>
public partial class ChangeCountUserControl
{
    public ChangeCountUserControl()
    {
        this.InitializeComponent();
    }
}
