/*
 * Lets the user crop a square icon from a single camera frame and save it as a product image.
 * Construction, and the cancel button, request a frame over gRPC, scale it into a 544×306 box and
 * place a centered square crop box, all held on the shared ProductStudyTrimViewModel. Mouse
 * handlers drag or resize that box in display coordinates, using two flags that are set on press
 * and cleared on release or leave. The OK handler maps the box back to frame pixels through Ratio,
 * writes a PNG and pushes its path to the SKU and product view models.
 */
using AduSkin.Controls.Metro;
using CommunityToolkit.Mvvm.DependencyInjection;
using Serilog;
using Solvinix.JalsaDexPb;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.Service;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// StudyScreenshot.xaml 的交互逻辑
/// </summary>
public partial class StudyScreenshot
{
    #region 成员

    /// <summary>
    ///     鼠标按下的时候 截图框的宽度和高度
    /// </summary>
    private Size _dragSize;

    /// <summary>
    ///     图片框的大小
    /// </summary>
    private readonly Size _imgSize = new(544, 306);

    /// <summary>
    ///     摄像头输出宽度.
    /// </summary>
    private int _maxWidth = 306;

    /// <summary>
    ///     截图区域的可操作视图模型
    /// </summary>
    private readonly ProductStudyTrimViewModel _productStudyTrimViewModel = ViewModelLocator.ProductStudyTrimViewModel;

    /// <summary>
    ///     截图区域的操作对象
    /// </summary>
    private readonly SkuService _skuService = Ioc.Default.GetRequiredService<SkuService>();

    /// <summary>
    ///     截图区域的操作对象 按下的时候是截图框的位置
    /// </summary>
    private Point _startPoint, _endPoint;

    /// <summary>
    ///     截图框拖动按下为True 反之False
    /// </summary>
    private bool _mouseCaptured;

    /// <summary>
    ///     拖动截图框按下为True 反之False
    /// </summary>
    private bool _isShortcutCaptured;

    #endregion

    #region 构造

    /// <summary>
    /// OpenCamera is not awaited here, so the constructor returns before the frame arrives and the
    /// crop box is laid out.
    /// </summary>
    public StudyScreenshot()
    {
        InitializeComponent();
        OpenCamera();
    }

    #endregion

    #region 私有

    /// <summary>
    ///     取消截图按钮单击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void Button_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Re-fetches a frame and resets the crop box to its centered default, discarding the
        // user's adjustments.
        await OpenCamera();
    }

    /// <summary>
    ///     打开摄像头.
    /// </summary>
    /// <returns>A Task.</returns>
    private async Task OpenCamera()
    {
        (CameraFrameReply? reply, StatusCode code, var message) =
            await AiGrpc.Instance.CameraFrameAsync(new CancellationTokenSource());

        // On any failure the view model keeps its earlier image and crop values, and only a
        // warning tip is shown.
        if (code is not StatusCode.Success || reply is null || reply.Data is null)
        {
            var warning = AiGrpc.GetErrorPrompt(code);

            AppVariables.App.Tip($"{warning}{Environment.NewLine}{message}", MsgType.Warm);
            return;
        }

        var frameSize = new Size(reply.Data.ImageWidth, reply.Data.ImageHeight);
        // Ratio is display size divided by frame size; CaptureOk divides by it to get back to
        // frame pixels.
        var (rSize, ratio) = Utils.GetRenderSize(frameSize, _imgSize);

        _productStudyTrimViewModel.Ratio = ratio;
        _productStudyTrimViewModel.RenderWidth = rSize.Width;
        _productStudyTrimViewModel.RenderHeight = rSize.Height;
        _productStudyTrimViewModel.Image = reply.Data.ImageData.Memory.ToBitmap(frameSize);


        // The default crop side is half the shorter rendered side, e.g. 544×306 gives 306 and a
        // 153×153 box.
        var sd = rSize.Width > rSize.Height ? rSize.Height : rSize.Width;
        _productStudyTrimViewModel.CutWidth = sd / 2;
        _productStudyTrimViewModel.CutHeight = sd / 2;
        // Centers the box using the CutArea element's current size, halving the free space on each
        // axis.
        _productStudyTrimViewModel.CutTop = (rSize.Height - CutArea.Height) / 2;
        _productStudyTrimViewModel.CutLeft = (rSize.Width - CutArea.Width) / 2;
    }

    /// <summary>
    ///     点击关闭按钮后的响应动作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Close_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        WinUtil.FindParentWindow<IconWindow>(this)?.Close();
    }

    /// <summary>
    ///     图档截图页面OK按钮点击
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CaptureOk_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        Log.Information("截图");

        try
        {
            // Turns display coordinates into frame pixels, truncating each value, e.g. CutLeft 100
            // at Ratio 0.5 becomes pixel 200.
            var pointToImage = new Int32Rect((int)(_productStudyTrimViewModel.CutLeft / _productStudyTrimViewModel.Ratio),
                (int)(_productStudyTrimViewModel.CutTop / _productStudyTrimViewModel.Ratio),
                (int)(_productStudyTrimViewModel.CutWidth / _productStudyTrimViewModel.Ratio),
                (int)(_productStudyTrimViewModel.CutHeight / _productStudyTrimViewModel.Ratio));
            var croppedBitmap = new CroppedBitmap(_productStudyTrimViewModel.Image, pointToImage);
            // The timestamp suffix gives each capture its own file name; FileMode.Create would
            // overwrite a name reused within the same second.
            var iconPath = $@"{_productStudyTrimViewModel.SkuCode}{$"_{DateTime.Now:yyyyMMddHHmmss}"}.png";
            var savePath = Path.Combine(AppConstants.IconsPath, iconPath);

            AppConstants.IconsPath.CreateDirectory();

            using (var stream = new FileStream(savePath, FileMode.Create))
            {
                var encoder = new PngBitmapEncoder();

                encoder.Frames.Add(BitmapFrame.Create(croppedBitmap));
                encoder.Save(stream);
            }

            var imageSubPath = $"Icons/{iconPath}";

            // Runs on the thread pool without being awaited, so the view models update and the
            // window closes before the SKU update finishes.
            Task.Run(() => _skuService.UpdateSkuIcon(_productStudyTrimViewModel.SkuCode, iconPath, imageSubPath));

            // 图片应用到产品，并退出截图窗口
            if (ViewModelLocator.StudiedProductViewModel.SelectedProduct != null)
            {
                // A selected studied product means the call came from the study window; otherwise
                // the cached SKU and the POS window's selected card get the new icon.
                ViewModelLocator.KeyboardViewmodel.SearchProducts(new CancellationTokenSource());
                ViewModelLocator.StudiedProductViewModel.SelectedProduct.ProductCover = savePath;
            }
            else
            {
                var skuModel = WinApp.Service.SkuService.GetSkuFromCache(_productStudyTrimViewModel.SkuCode);
                
                if (skuModel != null)
                {
                    skuModel.IconName = iconPath;
                    skuModel.IconPath = imageSubPath;
                }
                
                ViewModelLocator.PosWindowViewModel.SelectedProductCard.ImageShow = true;
                ViewModelLocator.PosWindowViewModel.SelectedProductCard.CurrentBitmapImage = ImageHelper.GetBitmapImage(savePath);
            }

            // Closing happens inside the try, so after any exception the window stays open and the
            // error is only logged.
            WinUtil.FindParentWindow<IconWindow>(this)?.Close();
        }
        catch (Exception ex)
        {
            Log.Error($"截图错误：{ex}");
        }
    }

    /// <summary>
    ///     裁剪区域的按下监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CutArea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        _mouseCaptured = true;
        var currentPoint = e.GetPosition(ImgArea);

        // Stores the box's top-left rather than the pointer; in the move handler this makes the
        // new left equal pointer X minus half the width, so the box centers under the cursor.
        _startPoint = new Point(_productStudyTrimViewModel.CutLeft, _productStudyTrimViewModel.CutTop);
    }

    /// <summary>
    ///     裁剪区域的缩放点的按下监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BorderLine_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // A negative size does not start a resize.
        if (_productStudyTrimViewModel.CutWidth < 0 || _productStudyTrimViewModel.CutHeight < 0)
        {
            return;
        }

        var currentPoint = e.GetPosition(ImgArea);

        _startPoint = currentPoint;
        // Remembers the size at press so each move adds the total pointer offset to this fixed
        // base rather than compounding.
        _dragSize = new Size(_productStudyTrimViewModel.CutWidth, _productStudyTrimViewModel.CutHeight);
        _isShortcutCaptured = true;
    }

    /// <summary>
    ///     裁剪框的移动监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ImgArea_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        _endPoint = e.GetPosition(ImgArea);

        var distanceX = _endPoint.X - _startPoint.X;
        var distanceY = _endPoint.Y - _startPoint.Y;

        //拖动放大缩小截图区域逻辑
        if (_isShortcutCaptured)
        {
            var dragSizeWidth = _dragSize.Width + distanceX;
            var dragSizeHeight = _dragSize.Height + distanceY;

            //右下顶点不能超出裁剪区域左顶点 按最小的一边进行长宽的缩放，实现1：1 的变化
            var successSide = Math.Min(dragSizeWidth, dragSizeHeight); // 保证正方形

            if (successSide < 0)
            {
                successSide = 0;
            }

            if (successSide > _maxWidth)
            {
                successSide = _maxWidth;
            }

            // Limits the side to the space right of and below the box's top-left, so the box
            // cannot grow past the image.
            var maxWidth = ImgArea.ActualWidth - _productStudyTrimViewModel.CutLeft;
            if (successSide > maxWidth)
            {
                successSide = maxWidth;
            }

            var maxHeight = ImgArea.ActualHeight - _productStudyTrimViewModel.CutTop;
            if (successSide > maxHeight)
            {
                successSide = maxHeight;
            }

            _productStudyTrimViewModel.CutWidth = (int)successSide;
            _productStudyTrimViewModel.CutHeight = (int)successSide;
        }
        //拖动截图区域逻辑
        else if (_mouseCaptured)
        {
            var left = _startPoint.X + distanceX - _productStudyTrimViewModel.CutWidth / 2;
            var top = _startPoint.Y + distanceY - _productStudyTrimViewModel.CutHeight / 2;

            // Clamps the position to the range from 0 to the image size minus the box size,
            // keeping the whole box inside the image.
            var maxWidth = ImgArea.ActualWidth - CutArea.ActualWidth;
            left = left < 0 ? 0 : Math.Min(left, maxWidth);
            var maxHeight = ImgArea.ActualHeight - CutArea.ActualHeight;
            top = top < 0 ? 0 : Math.Min(top, maxHeight);

            _productStudyTrimViewModel.CutLeft = (int)left;
            _productStudyTrimViewModel.CutTop = (int)top;
        }
    }

    /// <summary>
    ///     拖动裁剪区域或者裁剪区域边线的结束监听
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ImgArea_PreviewMouseUp(object sender, MouseEventArgs e)
    {
        _mouseCaptured = false;
        _isShortcutCaptured = false;
    }

    /// <summary>
    ///     裁剪框的能操作范围，未按下鼠标的情况下超出imgAre.Canvas区域就算结束
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ImgArea_MouseLeave(object sender, MouseEventArgs e)
    {
        // Leaving the image ends any drag or resize, so moves after re-entering do nothing until
        // another press.
        _mouseCaptured = false;
        _isShortcutCaptured = false;
    }

    #endregion
}
