/*
 * Holds bindable state for trimming a product image: the bitmap, a crop rectangle, the SKU code
 * and name, the render size and a ratio. Each [ObservableProperty] field gets a generated property
 * that raises change notifications. The crop starts at 240 by 240 at the origin, inside a 544 by
 * 306 render area, with a ratio of 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Media.Imaging;
using WinApp.Common;

namespace WinApp.ViewModels
{
    [Export]
    public partial class ProductStudyTrimViewModel : ObservableObject
    {
        [ObservableProperty]
        private BitmapSource? image;
        [ObservableProperty]
        private double cutWidth = 240;
        [ObservableProperty]
        private double cutHeight = 240;
        [ObservableProperty]
        private double cutLeft;
        [ObservableProperty]
        private double cutTop;
        [ObservableProperty]
        private string? skuCode;
        [ObservableProperty]
        private string? skuName;
        [ObservableProperty]
        private double renderWidth = 544;
        [ObservableProperty]
        private double renderHeight = 306;
        [ObservableProperty]
        private double ratio = 1;
    }
}
