/*
 * Turns mouse presses on Border keys into keyboard input: a press cancels the previous press's
 * token, plays a sound, logs the key's Tag and passes it to the shared keyboard view model on a
 * background task.
 */
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Serilog;
using WinApp.Common.Tools;

namespace WinApp.View;

/// <summary>
///     KeyboardUserControl.xaml 的交互逻辑
/// </summary>
public partial class KeyboardUserControl
{
    public KeyboardUserControl()
    {
        this.InitializeComponent();
    }

    private void KeyboardUserControl_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        this._MouseDown(sender);
    }

    /// <summary>
    /// Belongs to the latest press; each new press cancels then replaces it.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    private void _MouseDown(object sender)
    {
        if (sender is Border border)
        {
            this._cancellationTokenSource?.Cancel();
            this._cancellationTokenSource = new CancellationTokenSource();
            SoundUtils.Playing();
            var tag = border.Tag.ToString();
            Log.Information("**************按下:" + tag);
            _ = Task.Run(() => ViewModelLocator.KeyboardViewmodel.KeyboardInput(tag, this._cancellationTokenSource), this._cancellationTokenSource.Token);
        }
    }
}
