/*
 * A group picker window that binds to itself. On load it asks AiGrpc for the group info and fills
 * Groups. Each change of SelectedGroup goes through SelectionChangedCommand to AiGrpc's join call
 * for that group. The join is sent as soon as a group is picked, whatever the OK and Cancel
 * buttons later do, since they only set DialogResult.
 */
using CommunityToolkit.Mvvm.Input;
using Solvinix.JalsaDexPb;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using WinApp.Models;
using NORVANOR.SDK;
using Serilog;
using AduSkin.Controls.Metro;

namespace WinApp.View;

public partial class GroupList : Window, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    public ICommand SelectionChangedCommand { get; private set; }

    public void OnPropertyChanged([CallerMemberName] string name = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    public GroupList()
    {
        InitializeComponent();
        DataContext = this;
        SelectionChangedCommand = new RelayCommand<ComboBoxData>(OnSelectionChanged);
    }

    /// <summary>
    /// A null selection sends no join request.
    /// </summary>
    private async void OnSelectionChanged(ComboBoxData? data)
    {
        if (data == null) return;
        await AiGrpc.Instance.AutoSyncJoinGroupAsync(data.ID, data.Name);
    }

    private ObservableCollection<ComboBoxData> _groups;

    public ObservableCollection<ComboBoxData> Groups
    {
        get { return _groups; }
        set { _groups = value; OnPropertyChanged(); }
    }

    private ComboBoxData? _selectedGroup;

    public ComboBoxData? SelectedGroup
    {
        get { return _selectedGroup; }
        set
        {
            _selectedGroup = value;
            OnPropertyChanged();
            // Setting the property runs the command at once, so a pick triggers the join. The
            // null-conditional skips a set made before the constructor has assigned the command.
            SelectionChangedCommand?.Execute(SelectedGroup);
        }
    }

    private async void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Starts with an empty collection, so the combo box has a bound source even when the
        // request fails.
        Groups = [];
        var (data, status, error) = await AiGrpc.Instance.AutoSyncGetGroupsInfoAsync();
        if (status == StatusCode.Success && data?.Data != null)
        {
            foreach (var info in data.Data.Groups)
            {
                // Each group becomes one entry. GroupID and GroupName are what the join call later
                // receives, and the group's device list rides along in Object.
                Groups.Add(new ComboBoxData() { ID = info.GroupID, Name = info.GroupName, Object = info.DeviceInfoList });
            }
        }
        else
        {
            // A non-success status or missing Data only logs the returned error, and Groups stays
            // empty.
            Log.Error("为啥切换分组失败" + error);
        }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
