/*
 * Paged grid where the user picks a product to study, backed by the shared
 * StudyProductListViewModel. On load it works out how many tiles fit and sets the page size.
 * Clicks are passed to the view model: paging, and selection, which also switches the study window
 * to the single-product page. Back clears the POS pause flag and closes the parent StudyWindow.
 */
using System;
using AduSkin.Controls.Metro;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.ViewModels;

namespace WinApp.View
{
    /// <summary>
    /// StudyAll.xaml 的交互逻辑
    /// </summary>
    [Export]
    public partial class StudyAll : UserControl
    {
        private readonly StudyProductListViewModel viewmodel = ViewModelLocator.StudyProductListViewModel;

        public StudyAll()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // 计算要展示行列数据
            int cols = (int)Math.Floor((itemsControl.ActualWidth - 16) / 182);
            // Example: width 744 and height 568 give 4 columns and 3 rows, so PageSize is 12.
            int rows = (int)Math.Floor((itemsControl.ActualHeight - 16) / 184);
            viewmodel.PageSize = rows * cols;
            // Screen position of the grid's top-left corner, kept on the view model.
            viewmodel.BarcodePosition = itemsControl.PointToScreen(new Point(0, 0));
        }

        private void BackBtn_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The flag is cleared before the close, so it stays cleared even if the close
                // fails and is only logged.
                ViewModelLocator.PosWindowViewModel.IsPause = false;
                WinUtil.FindParentWindow<StudyWindow>(this).Close();
            }
            catch (Exception ex)
            {
                Log.Information($"商品学习界面关闭失败！{ex}");
            }
        }

        private void All_Click(object sender, MouseButtonEventArgs e)
        {
            var window = Ioc.Default.GetRequiredService<StudyWindowViewModel>();
            window.CurrentPage = ViewLocator.StudySingle;

            // If the Tag is not a SelectProductModel, null is broadcast.
            var model = ((StackPanel)sender).Tag as SelectProductModel;
            viewmodel.BroadcastProductSelection(model);

            Log.Information($"StudyAll_Single，{model}");
        }

        private void UpOnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                viewmodel.PreviousPage();
            }
            catch (Exception ex)
            {
                Log.Information($"StudyAll，视频上一条出现错误！{ex}");
            }
        }


        private void DownOnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Errors here are logged and not rethrown.
                viewmodel.LoadCurrentPage();
            }
            catch (Exception ex)
            {
                Log.Information($"StudyAll，视频下一条出现错误！{ex}");
            }
        }
    }
}
