/*
 * Reads a scale through functions of a native DLL rather than a port opened in managed code. Read
 * polls read_standard_stdcall on every call and decodes its buffer. Zero, Tare and Clear call the
 * matching exports. Between calls, only _weightText, the last weight text read, is kept.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class LongFeiImpl : AbsWeight
{
    private WeightDelegate? _eventHandlers;

    private string? _weightText;

    //2.0.0.18 长飞电子秤接口协议
    [DllImport("dll\\lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int read_baseinfo([MarshalAs(UnmanagedType.LPArray)] byte[] p0);
    //读取电子秤重量
    [DllImport("dll\\lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int read_standard_stdcall([MarshalAs(UnmanagedType.LPArray)] byte[] p0);
    //发送置零指令，重量信息数据返回成功，不代表已经置零成功，声音清零后，视为置零成功
    [DllImport("dll\\lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int send_zero_stdcall();
    //发送去皮指令，重量信息数据返回成功，不代表已经去皮成功，声音去皮后，视为去皮成功
    [DllImport("dll\\lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int send_tare_stdcall([MarshalAs(UnmanagedType.LPArray)] byte[] p0);
    //清理皮重，重量信息数据返回成功，不代表皮重清除成功，声音去皮后，视为皮重清除成功
    [DllImport("dll\\lf_pos_dll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int clear_tare_stdcall([MarshalAs(UnmanagedType.LPArray)] byte[] p0);
    
    public override event WeightDelegate? WeightEvent
    {
        add
        {
            // Lock-free subscribe: retry until CompareExchange replaces an unchanged delegate
            // list. The remove accessor below follows the same pattern.
            WeightDelegate? xxxDelegate;
            WeightDelegate? xxxDelegate1 = _eventHandlers;
            do
            {
                xxxDelegate = xxxDelegate1;
                var xxxDelegate2 = (WeightDelegate)Delegate.Combine(xxxDelegate, value);
                xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
            } while (xxxDelegate1 != xxxDelegate);
        }
        remove
        {
            WeightDelegate? xxxDelegate;
            WeightDelegate? xxxDelegate1 = _eventHandlers;
            do
            {
                xxxDelegate = xxxDelegate1;
                var xxxDelegate2 = (WeightDelegate)Delegate.Remove(xxxDelegate, value);
                xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
            } while (xxxDelegate1 != xxxDelegate);
        }
    }

    public override bool Read(ref WeightStatus stable, ref int g)
    {
        int result = 0;
        // Buffer for the native read. Only its first 8 bytes are decoded below: a status byte plus
        // seven characters.
        byte[] array = new byte[32];
        try
        {
            result = read_standard_stdcall(array);
            // 240 marks a valid reading. -1 maps to Error, -2 to Overflow and any other code to
            // Under. These cases report weight 0 and still return true, so only an exception makes
            // Read return false.
            if (result != 240)
            {
                if (result == -1)
                {
                    stable = WeightStatus.Error;
                }
                else if (result == -2)
                {
                    stable = WeightStatus.Overflow;
                }
                else
                {
                    stable = WeightStatus.Under;
                }

                g = 0;
                return true;
            }

            // Bit 0 of byte 0 is the stability flag, and the other bits are ignored.
            if ((array[0] & 1) == 1)
            {
                stable = WeightStatus.Stable;
            }
            else
            {
                stable = WeightStatus.Unstable;
            }

            // Bytes 1 to 7 hold the weight text in kilograms, decoded with the default encoding. "
            // 1.250" becomes 1250 g, and text that does not parse gives 0.
            _weightText = Encoding.Default.GetString(array, 1, 7);
            double.TryParse(_weightText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result2);
            g = (int)Math.Round(result2 * 1000.0);
            return true;
        }
        catch (Exception ex)
        {
            // An exception from the native call, such as a missing DLL, lands here. stable and g
            // are then left as the caller passed them.
            Log.Error($"x3RۑL{ex}");
        }

        return false;
    }

    public override void Zero()
    {
        // The native return value is ignored, so a failed zero is not reported.
        send_zero_stdcall();
    }

    public override void Tare()
    {
        // One 16-byte buffer serves both calls: the tare is cleared first, then a new tare is
        // sent. Neither return value is checked.
        byte[] array = new byte[16];
        clear_tare_stdcall(array);
        send_tare_stdcall(array);
    }

    public override void Clear()
    {
        // Passes a fresh 16-byte buffer, and the result is ignored.
        clear_tare_stdcall(new byte[16]);
    }
}
