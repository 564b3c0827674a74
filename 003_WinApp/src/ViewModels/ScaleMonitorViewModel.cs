/*
 * Holds a scale monitor window's transfer state and counters, with a close command that signals
 * the view and clears its static instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WinApp.Common;
using WinApp.View.Scale;

namespace WinApp.ViewModels;

[Export]
public partial class ScaleMonitorViewModel : ObservableObject
{
    [ObservableProperty]
    bool isClose;

    [ObservableProperty]
    ScaleTransferState state;

    [ObservableProperty]
    int addNum = 0;

    [ObservableProperty]
    int updateNum = 0;

    [RelayCommand]
    public void CloseWindow()
    {
        // Pulsing true then false notifies twice and resets the flag, so every call notifies.
        IsClose = true;
        IsClose = false;
        ScaleMonitorView.Instance = null;
    }
}
