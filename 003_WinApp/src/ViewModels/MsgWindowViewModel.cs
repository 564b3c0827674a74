/*
 * Holds a window's Title as a bindable property; GetInstance creates one shared instance on its
 * first call and returns that same instance afterwards.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace WinApp.ViewModels
{
    public partial class MsgWindowViewModel : ObservableObject
    {
        private static MsgWindowViewModel _instance;
        public static MsgWindowViewModel GetInstance()
        {
            _instance ??= new MsgWindowViewModel();
            return _instance;
        }

        [ObservableProperty]
        string title;
    }
}
