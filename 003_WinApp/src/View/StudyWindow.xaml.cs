/*
 * Study window that covers the primary screen. While loaded, it puts the shared keyboard view
 * model into study mode and routes global key presses from the KeyboardHook service to the study
 * product list. Unloading restores main-window mode and removes that route. Closing also ends the
 * main window's pause and clears the selected studied product.
 */
using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View;

public partial class StudyWindow
{
    /// <summary>
    /// Resolved once in the constructor from the Ioc container and shared by the load and unload
    /// handlers.
    /// </summary>
    readonly KeyboardHook keyboardHook;

    public StudyWindow()
    {
        //双例不行
        keyboardHook = Ioc.Default.GetService<KeyboardHook>();

        InitializeComponent();

        //设置为主屏幕大小
        Width = SystemParameters.PrimaryScreenWidth;
        Height = SystemParameters.PrimaryScreenHeight;

        Left = Top = 0;

        // However the window closes (StudyAll's "<" or the title bar), the main window's pause
        // ends and the study pick is dropped, so 修改名称 there takes its own branch again.
        Closed += (s, e) =>
        {
            ViewModelLocator.PosWindowViewModel.IsPause = false;
            ViewModelLocator.StudiedProductViewModel.SelectedProduct = null;
        };
    }

    void Window_Loaded(object sender, RoutedEventArgs e)
    {
        //设置键盘模式为学习窗口
        ViewModelLocator.KeyboardViewmodel.ShowKeyboardType = ShowKeyboardType.StudyProductListWindow;
        // Clears any input typed in the previous mode, so it does not carry into the study list.
        ViewModelLocator.KeyboardViewmodel.KeboardInputString = string.Empty;
        ViewModelLocator.KeyboardViewmodel.IsShowInfo = true;

        // Unloaded removes this same method on the view model returned by ViewModelLocator. The
        // removal matches only if that is the same instance both times; otherwise the handler
        // stays attached to the hook.
        keyboardHook.KeyPress += ViewModelLocator.StudyProductListViewModel.KeyboardKeyPress;
    }

    void StudyWindow_OnUnloaded(object sender, RoutedEventArgs e)
    {
        ViewModelLocator.KeyboardViewmodel.ShowKeyboardType = ShowKeyboardType.MainWindow;
        ViewModelLocator.KeyboardViewmodel.KeboardInputString = string.Empty;
        ViewModelLocator.KeyboardViewmodel.IsShowInfo = false;
        keyboardHook.KeyPress -= ViewModelLocator.StudyProductListViewModel.KeyboardKeyPress;
    }
}
