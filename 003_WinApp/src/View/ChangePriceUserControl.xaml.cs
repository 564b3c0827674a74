/*
 * Code-behind that only builds this control's visual tree from its XAML.
 */
namespace WinApp.View;

/// <summary>
///     ChangePriceUserControl.xaml 的交互逻辑
/// </summary>
public partial class ChangePriceUserControl
{
    public ChangePriceUserControl()
    {
        this.InitializeComponent();
    }
}
