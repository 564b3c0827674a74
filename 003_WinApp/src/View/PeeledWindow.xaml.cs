/*
 * Tare-weight picker window, shared through a lazily created static instance. On load it seeds the
 * display from the current weight, with negatives raised to 0, and adds one button per stored
 * history tare. Typed digits build the value, capped at 5000. A history button or OK writes it to
 * SettingViewModel.PresetPeelTempWeight. OK also moves the value to the front of the history,
 * which keeps at most six entries. Every closing path clears the shared instance first, so the
 * next Instance call builds a fresh window.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Serilog;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Controls;

namespace WinApp.View;

/// <summary>
/// PeeledWindow.xaml 的交互逻辑
/// </summary>
public partial class PeeledWindow
{
    /// <summary>
    /// Backing field for Instance; set back to null by every close path so a closed window is never
    /// handed out again.
    /// </summary>
    private static PeeledWindow? _instance;
    /// <summary>
    /// Tare currently chosen; this is the value written to the view model by OK or a history
    /// button.
    /// </summary>
    private int _pickedVal;

    public static PeeledWindow Instance
    {
        get { return _instance ??= new PeeledWindow(); }
    }

    public static void SetInstance()
    {
        _instance = null;
    }

    /// <summary>
    /// Raw typed text, kept apart from _pickedVal so backspace edits the digits rather than the
    /// parsed number.
    /// </summary>
    string KeboardInputString = string.Empty;

    public PeeledWindow()
    {
        InitializeComponent();

        Loaded += OperateNum_Loaded;
        // Closing by the title bar clears the shared instance too, unless a newer one replaced it.
        Closed += (s, e) =>
        {
            if (_instance == this) SetInstance();
        };
    }

    private void OperateNum_Loaded(object sender, RoutedEventArgs e)
    {
        Width = AppConstants.PeeledMinWidth;

        _pickedVal = AppVariables.TrueCurWeight;

        if (_pickedVal < 0)
        {
            _pickedVal = 0;
        }

        // Display and buffer both start from the weight, so typing appends to it: weight 120 then
        // key 5 gives "1205".
        CurNum.CurNum = KeboardInputString = _pickedVal.ToString();

        foreach (var tare in Settings.Instance.HistoryTareList)
        {
            AddTare(tare);
        }
    }

    /// <summary>
    /// The button's Content is the int tare; the click handler parses Content.ToString() back, so
    /// the label must stay numeric.
    /// </summary>
    private void AddTare(int tare)
    {
        var button = new Button
        {
            Content = tare,
            Margin = new Thickness(4, 0, 0, 2),
            Height = 25,
            Width = 50,
            Style = (Style)Application.Current.Resources["KeyButton"]
        };

        button.Click += P_OnMouseLeftButtonUp;

        WrapPanelButtons.Children.Add(button);
    }

    private void P_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
        if (sender is Button btn)
        {
            // Unparsable content gives 0. A history click sets the weight without reordering the
            // history list.
            _pickedVal = int.TryParse(btn.Content.ToString(), out var number) ? number : 0;
            Log.Information($"出皮重量:{_pickedVal}");

            ViewModelLocator.SettingViewModel.PresetPeelTempWeight = _pickedVal;
        }

        SetInstance();
        Close();
    }

    private void OK_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
        // Move-to-front: history [50,100,200] with 100 picked becomes [50,200] after removal, then
        // [100,50,200].
        var index = Settings.Instance.HistoryTareList.IndexOf(_pickedVal);
        if (index >= 0)
        {
            Settings.Instance.HistoryTareList.RemoveAt(index);
        }
        Settings.Instance.HistoryTareList.Insert(0, _pickedVal);

        // Distinct drops any duplicates already stored, then Take(6) keeps the six most recent, so
        // a seventh distinct tare pushes out the oldest.
        Settings.Instance.HistoryTareList = Settings.Instance.HistoryTareList.Distinct().ToList();
        Settings.Instance.HistoryTareList = Settings.Instance.HistoryTareList.Take(6).ToList();

        Log.Information($"出皮重量:{_pickedVal}");

        ViewModelLocator.SettingViewModel.PresetPeelTempWeight = _pickedVal;
        SetInstance();
        Close();
    }

    private void B_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
        if (sender is not Button b)
        {
            return;
        }

        SoundUtils.Playing();
        var random = b.Content.ToString();
        Log.Information("top window number keyboard input:" + random);
        ProcessKeyInput(random!);
    }

    internal void ProcessKeyInput(string btnContent)
    {
        // "←" removes the last character and does nothing on an empty buffer; any other label is
        // appended as text.
        if (btnContent == "←")
        {
            if (KeboardInputString.Length > 0)
            {
                KeboardInputString = KeboardInputString[..^1];
            }
        }
        else
        {
            KeboardInputString += btnContent;
        }

        // An empty or unparsable buffer yields 0 while the buffer stays as typed: "12", then "←"
        // twice, gives "" and 0.
        _pickedVal = int.TryParse(KeboardInputString, out var number) ? number : 0;
        // "500" plus key 1 gives 5001, so the value becomes 5000 and the buffer is reset to
        // "5000". Any further digit exceeds the cap again.
        if (_pickedVal > 5000)
        {
            _pickedVal = 5000;
            KeboardInputString = _pickedVal.ToString();
            AppVariables.App.Tip("重量不能大于5000g", MsgType.Warm);
        }

        // The display shows the parsed number, not the buffer, so "007" is shown as 7.
        CurNum.CurNum = _pickedVal.ToString();
    }

    private void Cancel_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
        // Cancel leaves PresetPeelTempWeight unchanged and does not touch the history.
        SetInstance();
        Close();
    }
}
