/*
 * Holds one learned image's ID and download path, and turns the path into a bitmap the first time
 * CurrentBitmapImage is read, then reuses it.
 */
using System.Windows.Media.Imaging;
using WinApp.Common;

namespace WinApp.ViewModels
{
    /// <summary>
    /// 当前商品
    /// </summary>
    public class CurrentProductModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 图片下载路径
        /// </summary>
        public string? ImgPath { get; set; }

        private BitmapImage? currentBitmapImage;
        public BitmapImage? CurrentBitmapImage
        {
            get
            {
                if (currentBitmapImage is null)
                {
                    // An empty path returns the shared default image without caching it, so a path
                    // set later is still loaded.
                    if (string.IsNullOrEmpty(ImgPath)) return ImageHelper.DefaultBitmapImage;
                    this.currentBitmapImage = ImageHelper.GetBitmapHttpImage(ImgPath);
                }
                return currentBitmapImage;
            }
        }

    }
}
