/*
 * Turns a Bitmap into banded image bytes and sends them in one SendData call to the given printer.
 * It sends no prefix command and puts no bytes between bands.
 */
using System.Drawing;

namespace WinApp.LableEdit;

public class RawPrintPos58 : RawPrintBase
{
    public override void SendBytesToPrinterImg(string szPrinterName, Bitmap bmp)
    {
        var newLineBit = new List<byte>();
        var line = new byte[5] { 0x1B, 0x2A, 0x21, 0x00, 0x00 };
        line[3] = (byte)(bmp.Width % 256);
        line[4] = (byte)(bmp.Width / 256);
        var temp = new byte[] { 0x00, 0x00, 0x00 };
        Color pixel;
        // Height/24 + 1 bands are built, and rows past the bottom stay zero. A 30-row image gives
        // two bands, with rows 30–47 blank.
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
                        // A pixel sets its bit when its red value is under 130; green and blue are
                        // ignored.
                        if (pixel.R < 130) temp[n / 8] += (byte)(0x80 >> n % 8);
                    }
                }

                temp.CopyTo(imgLine, k);
                k += 3;
                temp = new byte[] { 0x00, 0x00, 0x00 };
            }

            newLineBit.AddRange(imgLine);
        }

        if (newLineBit.Count > 0) SendData(szPrinterName, newLineBit.ToArray());
    }
}
