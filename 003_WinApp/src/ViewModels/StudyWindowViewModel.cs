/*
 * Exposes CurrentPage so a study window can bind to and swap the displayed UserControl.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Controls;
using WinApp.Common;

namespace WinApp.ViewModels
{
    [Export]
    public partial class StudyWindowViewModel:BaseViewModel
    {
        [ObservableProperty]
        UserControl currentPage;
    }
}
