/*
 * Builds the same three-bytes-per-column bands as the other RawPrint classes. It always targets
 * NzPrinterName, sends its own prefix first, treats red below 130 as dark and emits only whole
 * 24-row bands.
 */
using System.Drawing;

namespace WinApp.LableEdit;

public class RawPrintNinZhi : RawPrintBase
{
    public override void SendBytesToPrinterImg(string szPrinterName, Bitmap bmp)
    {
        // The szPrinterName argument is discarded, and both SendData calls use NzPrinterName.
        szPrinterName = NzPrinterName;
        SendData(szPrinterName, [0x1f, 0x11, 0x81]);
        var newLineBit = new List<byte>();
        var line = new byte[] { 0x1B, 0x2A, 0x21, 0x00, 0x00 };
        line[3] = (byte)(bmp.Width % 256);
        line[4] = (byte)(bmp.Width / 256);
        var temp = new byte[] { 0x00, 0x00, 0x00 };
        Color pixel;
        // Only whole bands are built. A 50-row image sends rows 0–47, and an image under 24 rows
        // sends nothing after the prefix.
        for (var m = 0; m < bmp.Height / 24; m++)
        {
            newLineBit.AddRange(line);
            var imgLine = new byte[bmp.Width * 3];
            var k = 0;
            for (var x = 0; x < bmp.Width; x++)
            {
                for (var n = 0; n < 24; n++)
                {
                    if (m * 24 + n < bmp.Height)
                    {
                        pixel = bmp.GetPixel(x, m * 24 + n);
                        if (pixel.R < 130) temp[n / 8] += (byte)(0x80 >> n % 8);
                    }
                }

                temp.CopyTo(imgLine, k);
                k += 3;
                temp = new byte[] { 0x00, 0x00, 0x00 };
            }

            newLineBit.AddRange(imgLine);
            newLineBit.AddRange(new byte[] { 0x1b, 0x4a, 0x18 });
        }

        // Dropping the last three bytes removes the trailer appended after the final band.
        if (newLineBit.Count > 0) SendData(szPrinterName, newLineBit.Slice(0, newLineBit.Count - 3).ToArray());
    }
}
