/*
 * Polls a scale through stdcall exports of a native library and reports its weight in grams. Read
 * calls the standard read into a 32-byte buffer. A result other than 240 becomes Error, Overflow
 * or Under with a weight of 0. Otherwise bit 0 of byte 0 gives stability and bytes 1 to 7 give the
 * weight text in kilograms. Read writes into the caller's ref arguments and keeps only the raw
 * text in _weight. Tare clears the existing tare and then sets one; Clear only clears it.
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

public class ToledoImplFBP : AbsWeight
{
    /// <summary>
    /// Weight text from the last successful Read.
    /// </summary>
    private string _weight;
    private WeightDelegate? _onWeightEvent;

    
    
    [DllImport(@"dll\pos_ad_dllFPB.dll", CharSet=CharSet.Ansi, EntryPoint="read_baseinfo",
        CallingConvention= CallingConvention.StdCall)]
    private static extern int read_baseinfo(byte[] rs);
    
    [DllImport(@"dll\pos_ad_dllFPB.dll", CharSet=CharSet.Ansi, EntryPoint="read_standard_stdcall",
        CallingConvention= CallingConvention.StdCall)]
    private static extern int read_standard_stdcall(byte[] rs);
    [DllImport(@"dll\pos_ad_dllFPB.dll", CharSet = CharSet.Ansi, EntryPoint="send_zero",
        CallingConvention= CallingConvention.StdCall)]
    private static extern int send_zero();
    
    [DllImport(@"dll\pos_ad_dllFPB.dll", CharSet=CharSet.Ansi, EntryPoint="send_tare_stdcall",
        CallingConvention= CallingConvention.StdCall)]
    private static extern int send_tare_stdcall(byte[] str);
    [DllImport(@"dll\pos_ad_dllFPB.dll", CharSet=CharSet.Ansi, EntryPoint="clear_tare_stdcall",
        CallingConvention= CallingConvention.StdCall)]
    private static extern int clear_tare_stdcall(byte[] str);

    /// <summary>
    /// Subscribers are combined and removed with a CompareExchange retry loop, so concurrent add
    /// and remove calls do not lose each other's changes.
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
    
    
    
    
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        int iResult = 0;
        byte[] rs = new byte[32];

        try
        {
            // The buffer is decoded only when the call returns 240.
            iResult = read_standard_stdcall(rs);
            if (iResult != 240)
            {
                if (iResult == -1)
                {
                    // -1 maps to Error, -2 to Overflow and any other non-240 code to Under. The
                    // weight is reported as 0 and Read still returns true.
                    stable =  WeightStatus.Error;
                }
                else if (iResult == -2)
                {
                    stable =  WeightStatus.Overflow;
                }
                else
                {
                    stable =  WeightStatus.Under;

                }
                g =  0;
                return true;
            }



            // Bit 0 of byte 0 set marks a stable reading.
            if ((rs[0] & 0x01) == 0x01)
            {
                stable=  WeightStatus.Stable;
            }
            else
            {
                stable =  WeightStatus.Unstable;

            }

            _weight = Encoding.Default.GetString(rs, 1, 7);
            // A weight that fails to parse stays 0. For example, "  0.500" gives 500 g after the
            // multiply and round.
            double.TryParse(_weight, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight);
            g = (int)Math.Round(weight * 1000);
            
            return true;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e.Message);
            return false;

        }
    }
    public override void Zero()
    {
        send_zero();
    }

    public override void Tare()
    {
        // One zeroed 16-byte buffer serves both calls; clearing comes first, then the new tare.
        byte[] str = new byte[16];    //去皮
        clear_tare_stdcall(str);
        send_tare_stdcall(str);

    }

    /// <summary>
    /// Clears the tare only, leaving the zero point untouched.
    /// </summary>
    public override void Clear()
    {
        byte[] str1 = new byte[16];
    
        clear_tare_stdcall(str1);

    }
}
