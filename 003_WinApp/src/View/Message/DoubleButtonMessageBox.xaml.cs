/*
 * Shows a two-button confirm dialog with a title and message, returns the user's choice through
 * DialogResult, and holds display and export options as bindable properties. The window is its own
 * DataContext, so bindings resolve against ShowMsgType, IsIconsSaved and the four export flags.
 * Each setter stores the value and raises PropertyChanged under its own property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using WinApp.Common;

namespace WinApp.View.Message;

/// <summary>
/// MessageBox.xaml 的交互逻辑
/// </summary>
public partial class DoubleButtonMessageBox : Window, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so setters call this with no argument
    /// and bindings on that property refresh.
    /// </summary>
    public void OnPropertyChanged([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public DoubleButtonMessageBox(string title, string detailMessage, ShowMsgType showMsgType = ShowMsgType.TextBlock)
    {
        InitializeComponent();
        DataContext = this;
        ShowMsgType = showMsgType;
        TitleBlock.Text = title;
        MessageBlock.Text = detailMessage;
    }
    #region 界面显示

    /// <summary>
    /// 是否显示导出配置
    /// </summary>
    private ShowMsgType _showMsgType;
    public ShowMsgType ShowMsgType
    {
        get => _showMsgType;
        set
        {
            _showMsgType = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// 是否显示导出图标
    /// </summary>
    private bool _isIconsSaved = true;
    public bool IsIconsSaved
    {
        get => _isIconsSaved;
        set
        {
            _isIconsSaved = value;
            OnPropertyChanged();
        }
    }
    #endregion

    private void NGButton_Click(object sender, RoutedEventArgs e)
    {
        // Assigning DialogResult closes a window opened with ShowDialog and becomes ShowDialog's
        // return value: false for the NG button, true for OK.
        DialogResult = false;
    }
    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }


    #region 导出数据配置项


    /// <summary>
    /// 是否导出学习数据
    /// </summary>
    private bool _isLearnData = true;
    /// <summary>
    /// The four export flags all start true, so every export item begins selected until the user
    /// clears it.
    /// </summary>
    public bool IsLearnData
    {
        get => _isLearnData;
        set
        {
            _isLearnData = value;
            OnPropertyChanged();
        }
    }
    

    /// <summary>
    ///  是否数据库文件
    /// </summary>
    private bool _isDbData = true;
    public bool IsDbData
    {
        get => _isDbData;
        set
        {
            _isDbData = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// 是否INI文件
    /// </summary>
    private bool _isIniFile = true;
    public bool IsIniFile
    {
        get => _isIniFile;
        set
        {
            _isIniFile = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// 是否图标文件
    /// </summary>
    private bool _isIcons = true;
    public bool IsIcons
    {
        get => _isIcons;
        set
        {
            _isIcons = value;
            OnPropertyChanged();
        }
    }
    #endregion
}
