using System.Drawing;
using System.Runtime.InteropServices;

namespace WinApp.LableEdit;

/// <summary>
/// 小票/标签打印机的原始打印：字节流经 Windows 打印后台（winspool）以 RAW 方式发送
/// </summary>
public abstract class RawPrintBase
{
    /// <summary>
    /// 宁致（Niimbot）打印机名
    /// </summary>
    public string NzPrinterName { get; set; } = "NiimbotB1";

    /// <summary>
    /// 把图片转为打印机的位图指令并发送
    /// </summary>
    public abstract void SendBytesToPrinterImg(string szPrinterName, Bitmap bmp);

    protected void SendData(string szPrinterName, byte[] data) => SendBytesToPrinter(szPrinterName, data);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private class DocInfo
    {
        public string DocName = "RAW";
        public string OutputFile;
        public string DataType = "RAW";
    }

    [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool OpenPrinter(string printerName, out IntPtr printer, IntPtr defaults);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool ClosePrinter(IntPtr printer);

    [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool StartDocPrinter(IntPtr printer, int level, [In] DocInfo docInfo);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool EndDocPrinter(IntPtr printer);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool StartPagePrinter(IntPtr printer);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool EndPagePrinter(IntPtr printer);

    [DllImport("winspool.drv", SetLastError = true)]
    private static extern bool WritePrinter(IntPtr printer, byte[] bytes, int count, out int written);

    /// <summary>
    /// 把字节原样发给指定打印机；打印机不存在或写入不完整时返回 false
    /// </summary>
    public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
    {
        if (!OpenPrinter(szPrinterName, out var printer, IntPtr.Zero))
        {
            return false;
        }
        try
        {
            if (!StartDocPrinter(printer, 1, new DocInfo()))
            {
                return false;
            }
            StartPagePrinter(printer);
            var ok = WritePrinter(printer, bytes, bytes.Length, out var written) && written == bytes.Length;
            EndPagePrinter(printer);
            EndDocPrinter(printer);
            return ok;
        }
        finally
        {
            ClosePrinter(printer);
        }
    }
}
