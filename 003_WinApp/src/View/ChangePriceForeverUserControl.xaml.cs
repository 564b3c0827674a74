/*
 * Code-behind whose constructor only builds the control from its XAML markup.
 */
namespace WinApp.View;

/// <summary>
///     ChangePriceForeverUserControl.xaml 的交互逻辑
/// </summary>
public partial class ChangePriceForeverUserControl
{
    public ChangePriceForeverUserControl()
    {
        this.InitializeComponent();
    }
}
