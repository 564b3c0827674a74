/*
 * Polls a scale through stdcall exports of a native library. Read decodes the result straight into
 * the caller's ref arguments. A result other than 240 maps to an error status with a weight of 0.
 * A result of 240 means byte 0 carries stability and bytes 1 to 7 carry the weight text in
 * kilograms. Tare clears the old tare before setting a new one, and Clear only clears it. Nothing
 * in this class raises WeightEvent.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using NORVANOR.Common.Enums;
using NORVANOR.Common.Utils;
using NORVANOR.SDKLib;
using WinApp.Common;

namespace WinApp.Extern;

public class SunMiImpl : AbsWeight
{
    private WeightDelegate? _onWeightEvent;
    
    [DllImport(@"dll\sunmi_pos.dll", CharSet=CharSet.Ansi, EntryPoint="read_standard_stdcall",
     CallingConvention= CallingConvention.StdCall)]
 
   static extern int read_standard_stdcall(byte[] rs);
   
    [DllImport(@"dll\sunmi_pos.dll", CharSet=CharSet.Ansi, EntryPoint="send_zero_stdcall",
        CallingConvention= CallingConvention.StdCall)]
    
    static extern int send_zero_stdcall();
    
    [DllImport(@"dll\sunmi_pos.dll",CharSet=CharSet.Ansi, EntryPoint="send_tare_stdcall",
        CallingConvention= CallingConvention.StdCall)]
   
   static extern int send_tare_stdcall(byte[] str);
    
    [DllImport(@"dll\sunmi_pos.dll", CharSet=CharSet.Ansi, EntryPoint="clear_tare_stdcall",
        CallingConvention= CallingConvention.StdCall)]
   
    static extern int clear_tare_stdcall(byte[] str);

    /// <summary>
    /// Lock-free add and remove: each accessor retries its CompareExchange until the field still
    /// matches the snapshot it started from.
    /// </summary>
    public override event WeightDelegate? WeightEvent
    {
        add
        {
            WeightDelegate? veriable;
            WeightDelegate? expectedVeriable;
            do
            {
                veriable = _onWeightEvent;
                expectedVeriable = veriable;
                expectedVeriable = Interlocked.CompareExchange(ref _onWeightEvent, (WeightDelegate)Delegate.Combine(expectedVeriable, value), expectedVeriable);
            } while (expectedVeriable != veriable);
        }

        remove
        {
            WeightDelegate? veriable;
            WeightDelegate? expectedVeriable;
            do
            {
                veriable = _onWeightEvent;
                expectedVeriable = veriable;
                expectedVeriable = Interlocked.CompareExchange(ref _onWeightEvent, (WeightDelegate)Delegate.Remove(expectedVeriable, value), expectedVeriable);
            } while (expectedVeriable != veriable);
        }
    }
    

    /// <summary>
    /// Last weight text read; it is overwritten on each successful Read.
    /// </summary>
    private string _weightStr;
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        int iResult = 0;
        byte[] rs = new byte[32];

        try
        {
            iResult = read_standard_stdcall(rs);
            // Result -1 maps to Error and -2 to Overflow. Any other result except 240 maps to
            // Under. In each case g is 0 and Read returns true; it returns false only when an
            // exception is caught.
            if (iResult != 240)
            {
                if (iResult == -1)
                {
                   stable= WeightStatus.Error;
                }
                else if (iResult == -2)
                {
                    stable= WeightStatus.Overflow;
                }
                else
                {
                   stable= WeightStatus.Under;

                }
                g= 0;
                return true;
            }

            // Bit 0 of byte 0 set means stable.
            if ((rs[0] & 0x01) == 0x01)
            {
               stable= WeightStatus.Stable;
            }
            else
            {
                stable= WeightStatus.Unstable;

            }
            // For example, "  1.250" parses to 1.25 kg and gives 1250 g. Text that fails to parse
            // leaves the weight at 0.
            _weightStr = Encoding.Default.GetString(rs, 1, 7);
            double.TryParse(_weightStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight);
            g = (int)Math.Round(weight * 1000);
            
            return true;
        }
        catch (Exception e)
        {
            Serilog.Log.Error("读取称重重量异常"+e.Message);
            return false;

        }
    }

    public override void Zero()
    {
        send_zero_stdcall();
    }

    public override void Tare()
    {
        // The same zeroed 16-byte buffer goes to both calls, and the clear runs before the new
        // tare.
        byte[] str = new byte[16];    //去皮

        clear_tare_stdcall(str);
        send_tare_stdcall(str);

    }

    /// <summary>
    /// Removes the tare without setting a new one.
    /// </summary>
    public override void Clear()
    {
        byte[] str1 = new byte[16];
        clear_tare_stdcall(str1);

    }
   
}
