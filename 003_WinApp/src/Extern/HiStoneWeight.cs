/*
 * Drives a scale through native functions in pos_ad_dll.dll, with the caller polling Read instead
 * of receiving events; WeightEvent is declared but this class never raises it. Connect opens
 * nothing and only checks that the port name is "COM" followed by a number. Read turns the native
 * return code into a WeightStatus and parses the ASCII weight field. Tare and Zero send single
 * native commands.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class HiStoneWeight : AbsWeight
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    public delegate void HsCallBack(IntPtr str);

    [DllImport("dll\\HS\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int read_standard(byte[] recvbuf);

    [DllImport("dll\\HS\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int send_zero();

    [DllImport("dll\\HS\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int clear_tare(byte[] p);

    [DllImport("dll\\HS\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int SetCallBack(HsCallBack callBack);

    #region IWeigh接口实现

    public override event WeightDelegate WeightEvent;

    public override bool Connect(string Port, int Baudrate)
    {
        try
        {
            if (string.IsNullOrEmpty(Port))
            {
                return false;
            }
            // The parsed number is discarded; only a FormatException matters, for example "USB1"
            // throws and Connect returns false, while "COM3" succeeds.
            Convert.ToInt32(Port.Replace("COM", ""));
            return true;
        }
        catch (Exception e)
        {
            Log.Error("海成称Connect:" + e.Message);
            return false;
        }
    }

    public override bool Read(ref WeightStatus stable, ref int g)
    {
        try
        {
            var err = 0;
            var data = new byte[32];
            // g is cleared first, so the error, overflow and under cases all report 0.
            g = 0;

            err = read_standard(data);

            if (err == -1)
            {
                stable = WeightStatus.Error;
            }
            else if (err == -2)
            {
                stable = WeightStatus.Overflow;
            }
            else if (err == 0xf0)
            {
                // Bit 0 of the first byte is the stability flag.
                if ((data[0] & 0x01) == 0x01)
                {
                    stable = WeightStatus.Stable;

                }
                else
                {
                    stable = WeightStatus.Unstable;

                }
                // Bytes 1..7 are weight text. If parsing fails, num stays 0. For example "  1.250"
                // becomes 1250 after the multiplication by 1000.
                Double.TryParse(Encoding.Default.GetString(data, 1, 7), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var num);
                g = (int)Math.Round(num * 1000);
                return true;
            }
            else
            {
                // Any other return code is reported as Under, and Read still returns true.
                stable = WeightStatus.Under;
            }

            return true;
        }
        catch (Exception e)
        {
            Log.Error("海成称Read:" + e.Message);
            // Read returns false only when an exception is thrown; device errors come back through
            // stable.
            return false;
        }
    }

    /// <summary>
    /// 去皮
    /// </summary>
    public override void Tare()
    {
        byte[] p = new byte[16];
        // A zeroed 16-byte buffer is passed, and the tare is followed by a zero command.
        clear_tare(p);
        send_zero();
    }

    /// <summary>
    /// 清零
    /// </summary>
    public override void Zero()
    {
        send_zero();
    }

    #endregion
}
