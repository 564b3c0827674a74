/*
 * Shows a one-button message window with a title, a main message and a detail text, and closes
 * when OK is pressed.
 */
using System.Windows;

namespace WinApp.View.Message;

/// <summary>
/// MessageBox.xaml 的交互逻辑
/// </summary>
public partial class OneButtonMessageBox : Window
{
    public OneButtonMessageBox(string title,string mainMessage, string detail)
    {
        InitializeComponent();
        TitleBlock.Text = title;
        DetailBlock.Text = detail;
        MessageBlock.Text = mainMessage;
    }

    private void OKBntTop_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    } 
}
