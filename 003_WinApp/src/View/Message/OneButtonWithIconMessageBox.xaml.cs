/*
 * Shows a one-button result window with a title, main message, detail text and caller-supplied
 * button caption. It shows a success or failure image depending on isSuccess, and closes on the
 * button.
 */
using System.Windows;

namespace WinApp.View.Message;

/// <summary>
/// OneButtonWithIconMessageBox.xaml 的交互逻辑
/// </summary>
public partial class OneButtonWithIconMessageBox : Window
{
    public OneButtonWithIconMessageBox(string title, string mainMessage, string detail, string buttonTips, bool isSuccess)
    {
        InitializeComponent();
        TitleBlock.Text = title;
        TitleBlock.Text = title;
        DetailBlock.Text = detail;
        MessageBlock.Text = mainMessage;
        // The button caption comes from the caller instead of being fixed in the layout.
        OKButton.Content = buttonTips;

        //图片切换，用Visibility控制，不然一直没图时会显示 X
        if (isSuccess)
        {
            ImageSuccess.Visibility = Visibility.Visible;
            ImageFail.Visibility = Visibility.Collapsed;
        }
        else
        {
            ImageSuccess.Visibility = Visibility.Collapsed;
            ImageFail.Visibility = Visibility.Visible;
        }
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }
}
