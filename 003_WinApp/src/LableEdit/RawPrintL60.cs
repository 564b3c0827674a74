/*
 * Turns a Bitmap into printer bytes. It first sends a fixed three-byte prefix on its own, then
 * cuts the image into 24-row bands, packs each pixel column into three bytes, and sends all bands
 * in one SendData call.
 */
using System.Drawing;

namespace WinApp.LableEdit;

public class RawPrintL60 : RawPrintBase
{
    public override void SendBytesToPrinterImg(string szPrinterName, Bitmap bmp)
    {
        SendData(szPrinterName, [0x1b, 0x61, 0x02]);
        var newLineBit = new List<byte>();
        var line = new byte[] { 0x1B, 0x2A, 0x21, 0x00, 0x00 };
        // The width is written low byte first: a width of 384 gives 128, then 1.
        line[3] = (byte)(bmp.Width % 256);
        line[4] = (byte)(bmp.Width / 256);
        var temp = new byte[] { 0x00, 0x00, 0x00 };
        Color pixel;
        // Height/24 + 1 bands are built. A height of 48 gives three bands, and the third has all
        // bits clear.
        for (var m = 0; m < bmp.Height / 24 + 1; m++)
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
                        // Only the red channel is tested, and values below 158 count as dark. Row
                        // n sets bit 0x80 >> n%8 of byte n/8, so n=10 sets 0x20 in temp[1].
                        if (pixel.R < 158) temp[n / 8] += (byte)(0x80 >> n % 8);
                    }
                }

                temp.CopyTo(imgLine, k);
                k += 3;
                temp = new byte[] { 0x00, 0x00, 0x00 };
            }

            newLineBit.AddRange(imgLine);
            newLineBit.AddRange(new byte[] { 0x1b, 0x4a, 0x18 });
        }

        if (newLineBit.Count > 0) SendData(szPrinterName, newLineBit.ToArray());
    }
}
