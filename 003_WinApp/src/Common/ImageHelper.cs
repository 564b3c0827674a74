using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WinApp.Common
{
    /// <summary>
    /// 图片加载与 System.Drawing / WPF 位图互转
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 没有商品图片时显示的默认图片（程序目录 Images 下的占位图）
        /// </summary>
        public static BitmapImage DefaultBitmapImage => GetBitmapImage(AppConstants.TestPath);

        /// <summary>
        /// 从文件加载图片，读完即释放文件；文件不存在时返回 null
        /// </summary>
        public static BitmapImage GetBitmapImage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        /// <summary>
        /// 从网址或本地文件加载图片
        /// </summary>
        public static BitmapImage GetBitmapHttpImage(string url)
        {
            if (!Tools.Utils.IsFullWebResourcePath(url))
            {
                return GetBitmapImage(url);
            }
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                return FromStream(new MemoryStream(client.GetByteArrayAsync(url).Result));
            }
            catch (Exception)
            {
                return DefaultBitmapImage;
            }
        }

        /// <summary>
        /// 从品牌资源库读取图片；第二个值为 true 表示没有该图片
        /// </summary>
        public static (BitmapImage image, bool isEmpty) GetAssemblyBitmapImage(string resourcePath)
        {
            var assembly = ApplicationInformation.AssetLibraryAssembly;
            if (assembly == null)
            {
                return (null, true);
            }
            try
            {
                var uri = new Uri($"pack://application:,,,/{assembly.GetName().Name};component/{resourcePath}");
                var info = Application.GetResourceStream(uri);
                return info == null ? (null, true) : (FromStream(info.Stream), false);
            }
            catch (IOException)
            {
                return (null, true);
            }
        }

        private static BitmapImage FromStream(Stream stream)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            image.Freeze();
            return image;
        }

        public static BitmapSource ToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            using var stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            return FromStream(new MemoryStream(stream.ToArray()));
        }

        public static BitmapImage ConvertBitmapToWpfImage(System.Drawing.Bitmap bitmap) => (BitmapImage)ToBitmapSource(bitmap);

        public static System.Drawing.Bitmap BitmapToBitmap(BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            var stream = new MemoryStream();
            encoder.Save(stream);
            stream.Position = 0;
            return new System.Drawing.Bitmap(stream);
        }
    }
}
