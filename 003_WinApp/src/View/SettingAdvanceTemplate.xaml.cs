/*
 * Template settings panel hosted in ShowUpdateTemplateWindow, driven by the view model held in
 * ViewModelLocator. Loading runs its LoadedCommand, and the more button awaits LoadTemplatesAsync.
 * The apply button calls Apply and then closes the host window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View
{
    public partial class SettingAdvanceTemplateUserControl : UserControl
    {
        readonly ShowUpdateTemplateViewModel showUpdateTemplateViewModel = ViewModelLocator.ShowUpdateTemplateViewModel;

        public SettingAdvanceTemplateUserControl()
        {
            InitializeComponent();
            // Loaded can fire again if the control is re-added to a visual tree, and each time it
            // runs LoadedCommand again.
            Loaded += (s, e) => showUpdateTemplateViewModel.LoadedCommand.Execute(null);
        }

        private async void Btn_More_OnPreviewMouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            await showUpdateTemplateViewModel.LoadTemplatesAsync();
        }

        /// <summary>
        /// Only closes the host window; nothing is applied or saved here.
        /// </summary>
        void Btn_SaveClose_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Button_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            showUpdateTemplateViewModel.Apply();

            Close();
        }

        /// <summary>
        /// Needs a ShowUpdateTemplateWindow ancestor to find and close.
        /// </summary>
        private void Close()
        {
            //上级窗口关闭
            WinUtil.FindParentWindow<ShowUpdateTemplateWindow>(this).Close();
        }
    }
}
