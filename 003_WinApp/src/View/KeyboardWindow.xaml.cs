namespace WinApp.View;

/// <summary>
///     KeyboardWindow.xaml 的交互逻辑
/// </summary>
public partial class KeyboardWindow
{
    public KeyboardWindow()
    {
        // Loads the keyboard window layout from its XAML.
        this.InitializeComponent();
    }
}
