/*
 * Base class for view models, giving them property-change notification through ObservableObject.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using WinApp.Common;

namespace WinApp.ViewModels
{
    public class BaseViewModel : ObservableObject {
    }
}
