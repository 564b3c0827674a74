/*
 * Code-behind for the single-product study page, which forwards button clicks to the shared
 * StudiedProductViewModel. It sizes that view model's page from the measured item area, and it
 * navigates back to the all-products page by changing StudyWindowViewModel.CurrentPage and
 * clearing the product list. It also deletes feature images identified by a button's Tag, confirms
 * before clearing SKU features, and opens the icon crop window. Each handler logs exceptions
 * instead of propagating them.
 */
using System.Windows.Input;
using AduSkin.Controls.Metro;
using CommunityToolkit.Mvvm.DependencyInjection;
using Serilog;
using System.Windows;
using System.Windows.Controls;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Service;
using WinApp.View.Message;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// StudySingle.xaml 的交互逻辑
/// </summary>
[Export]
public partial class StudySingle
{
    #region 私有属性

    /// <summary>
    /// Shared instance from ViewModelLocator, so state set here is seen by other views using the
    /// same locator.
    /// </summary>
    readonly StudiedProductViewModel _viewModel = ViewModelLocator.StudiedProductViewModel;

    /// <summary>
    /// 图像大小
    /// </summary>
    private readonly Size _imgSize = new(544, 306);

    #endregion

    #region 构造

    public StudySingle()
    {
        InitializeComponent();
    }

    #endregion

    #region 事件

    /// <summary>
    /// 页面加载完毕后进行的操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void StudySingle_OnLoaded(object sender, RoutedEventArgs e)
    {
        // 窗口陈列柜数量 对齐右下边距
        var column = (int)Math.Floor((itemsControl.ActualWidth - 24) / 164);
        // Each cell takes 164 units after a 24-unit margin, e.g. an area of 844×516 gives 5
        // columns × 3 rows = 15 items per page.
        var row = (int)Math.Floor((itemsControl.ActualHeight - 24) / 164);

        _viewModel.pageSize = column * row;
    }

    /// <summary>
    /// 返回键单击触发事件，该控件处理返回到单件学习的页面
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void StudyBack_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        CloseWindow();
    }

    /// <summary>
    /// 关闭当前 Window
    /// </summary>
    private void CloseWindow()
    {
        try
        {
            var windowViewModel = Ioc.Default.GetRequiredService<StudyWindowViewModel>();

            //进入到产品学习页面
            windowViewModel.CurrentPage = ViewLocator.StudyAll;
            // The product list is cleared on leaving, so the next visit starts empty.
            _viewModel.CurrentProductList.Clear();
            //清空柜子搜索框
            ViewModelLocator.KeyboardViewmodel.KeboardInputString = string.Empty;
        }
        catch (Exception e)
        {
            Log.Error($"单击返回键事件逻辑处理失败：{e}");
        }
    }

    /// <summary>
    /// 特征图片删除按钮单击监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        ItemsControl_OnMouseLeftButtonDown(sender);
    }

    /// <summary>
    /// 删除按钮对应的特征图片
    /// </summary>
    /// <param name="sender"></param>
    private void ItemsControl_OnMouseLeftButtonDown(object? sender)
    {
        try
        {
            var button = sender as Button;
            // The Tag must parse as a long study id; a non-button sender or an unparsable Tag
            // removes nothing.
            if (button != null && long.TryParse(button.Tag.ToString(), out var studyId))
            {
                _viewModel.RemoveFeatureImage(studyId);
            }
        }
        catch (Exception e)
        {
            Log.Error($"删除特征图片失败：{e}");
        }
    }

    /// <summary>
    /// 重扫按钮单击监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DeleteStudyButton_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        DeleteStudiedButton_OnPreviewMouseLeftButtonUp();
    }

    /// <summary>
    /// 当前陈列产品信息重扫
    /// </summary>
    private void DeleteStudiedButton_OnPreviewMouseLeftButtonUp()
    {
        try
        {
            var dq = new DoubleButtonMessageBox("确认删除吗？", "删除后将同步删除菜单中的已配置的信息，是否继续？", ShowMsgType.TextBlock) 
            {
                Owner = WinUtil.FindParentWindow<StudyWindow>(this)
            };

            dq.ShowDialog();

            // A null DialogResult, such as a dialog closed without choosing, counts as cancel and
            // keeps the features.
            if (dq.DialogResult.GetValueOrDefault())
            {
                _viewModel.ClearSkuFeatures();
            }
        }
        catch (Exception e)
        {
            Log.Error($"重扫操作失败：{e}");
        }
    }

    /// <summary>
    /// 陈列柜款式重拍按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UpdateImage_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        OpenCutWindow();
    }

    /// <summary>
    /// 打开图片截取窗口
    /// </summary>
    /// <returns></returns>
    private void OpenCutWindow()
    {
        try
        {
            // SkuCode is set before the window opens because the screenshot view reads it from the
            // same view model when naming and assigning the saved icon.
            ViewModelLocator.ProductStudyTrimViewModel.SkuCode = _viewModel.SelectedProductCode;

            var screenshot = new IconWindow { Owner = WinUtil.FindParentWindow<StudyWindow>(this) };

            // Show is non-modal, so this method returns at once and the study window stays usable.
            screenshot.Show();
            Log.Information("进入截图窗口");
        }
        catch (Exception e)
        {
            Log.Error($"打开图片截取窗口失败：{e}");
        }
    }

    /// <summary>
    /// 未识别区域标签点击监听，返回产品学习页面并清空搜索框
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UnRcsgSign_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        Log.Information("打开整机物料管理界面...");

        // Navigates like CloseWindow, but the input string is cleared here outside the try.
        SingleLearnInputButton_Click();

        ViewModelLocator.KeyboardViewmodel.KeboardInputString = string.Empty;
    }

    /// <summary>
    /// 返回产品学习页面
    /// </summary>
    private void SingleLearnInputButton_Click()
    {
        try
        {
            Log.Information("进入产品学习页面");

            var windowViewModel = Ioc.Default.GetRequiredService<StudyWindowViewModel>();

            windowViewModel.CurrentPage = ViewLocator.StudyAll;

            _viewModel.CurrentProductList.Clear();
        }
        catch (Exception ex)
        {
            Log.Error($"整机物料管理界面打开失败：{ex}");
        }
    }

    /// <summary>
    /// 显示当前页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SyncCurrentProduct_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        _viewModel.ShowCurrentPage();
    }

    /// <summary>
    /// 刷新展示页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SyncLightProductButton_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Passes false to RefreshDisplayPage.
        _viewModel.RefreshDisplayPage(false);
    }

    /// <summary>
    /// 添加AI学习产品按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AddAiLearnedProduct_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        _viewModel.AddAiLearnedProduct();
    }

    #endregion


}
