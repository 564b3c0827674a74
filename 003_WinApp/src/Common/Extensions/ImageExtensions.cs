using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WinApp.Common.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// 摄像头 JPEG 画面转为位图（size 为画面大小）
        /// </summary>
        public static BitmapSource ToBitmap(this ReadOnlyMemory<byte> jpeg, Size size)
        {
            var decoder = new JpegBitmapDecoder(new MemoryStream(jpeg.ToArray()), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            var frame = decoder.Frames[0];
            frame.Freeze();
            return frame;
        }
    }
}
