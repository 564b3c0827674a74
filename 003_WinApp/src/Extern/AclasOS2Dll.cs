/*
 * Reads the scale through native exports of dll\SensorDll.dll instead of parsing bytes itself.
 * Connect registers managed callbacks with __Config, then opens the port and switches protocol.
 * The library reports readings through IS1InfoCallbackFunc, which stores them in _state and
 * WeightValue for Read to return. Zero, Tare and Clear each map onto a single native call.
 */
using Serilog;
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class AclasOS2Dll : AbsWeight
{

    /// <summary>
    /// The callback delegates are declared Cdecl while the imported functions are StdCall. Each
    /// must match the calling convention the native library uses for it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Auto)]
    private delegate void InfoCallbackDelegate([MarshalAs(UnmanagedType.LPStr)] string status, [MarshalAs(UnmanagedType.LPStr)] string sign,[MarshalAs(UnmanagedType.LPStr)] string weight,[MarshalAs(UnmanagedType.LPStr)] string funit,int flag);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Auto)]
    private delegate void DisplayWeightDelegate(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);
    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __Open(string p0, int p1);

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __ChangeProtocol(int p0);

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __Zero(string p0);

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __Tare(string p0);

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __uCleart();

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __udeTare();

    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int __Close();


    [DllImport("dll\\SensorDll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
    private static extern void __Config(int p0, int p1, bool p2, IntPtr p3, DisplayWeightDelegate p4, IntPtr p5, IntPtr p6, InfoCallbackDelegate p7, IntPtr p8);

    /// <summary>
    /// These fields keep the delegates handed to native code referenced, so the garbage collector
    /// cannot reclaim them while the library may still call them.
    /// </summary>
    private DisplayWeightDelegate? _displayWeightDelegate;
    private InfoCallbackDelegate? _is1InfoDelegate;
    private WeightDelegate ? _weightEvent;
    public override event WeightDelegate? WeightEvent
    {
        add { _weightEvent += value; }
        remove { _weightEvent -= value; }
    }

    public override bool Connect(string Port, int Baudrate)
    {
        _displayWeightDelegate = DisplayWeightCallbackFunc;
        _is1InfoDelegate = IS1InfoCallbackFunc;
        // Only the display-weight and info callbacks are supplied; the other pointer arguments are
        // passed as zero.
        __Config(5, 2000, true, nint.Zero, _displayWeightDelegate, nint.Zero, nint.Zero, _is1InfoDelegate, nint.Zero);
        // Connect reports success only when open and protocol change both return 1.
        if (__Open(Port, Baudrate) != 1 || __ChangeProtocol(1) != 1)
        {
            // Because || short-circuits, __ChangeProtocol is not called when __Open fails.
            return false;
        }
        return true;
    }

    public override void Exit()
    {
        // The native close runs first, and the delegate fields are cleared only afterwards.
        __Close();
        _displayWeightDelegate = null;
        _is1InfoDelegate = null;
    }
    public override void Zero()
    {
        // A result other than 1 is only logged; the outcome is not returned to the caller.
        if (__uCleart() != 1)
        {
            Log.Error("发送置零指令错误!");
        }
    }

    public override void Tare()
    {
        // Tare and Clear both issue __udeTare and ignore its return value.
        __udeTare();
    }

    public override void Clear()
    {
        __udeTare();
    }

    public override bool Read(ref WeightStatus stable, ref int g)
    {

        g = WeightValue;
        stable = _state;
        return true;
    }


    public void IS1InfoCallbackFunc(string status, string sign, string weight, string funit, int flag)
    {
        // Sign and weight text are joined before parsing. If parsing fails, gram stays 0, so
        // WeightValue becomes 0. Example: sign "-" with weight "1.250" gives -1.25, stored as
        // -1250.
        double.TryParse((sign + weight), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var gram);
        WeightStatus weightStatus = WeightStatus.Under;
        if (status == "US") //静止
        {
            weightStatus = WeightStatus.Stable;
        }
        else if (status == "UU") //不稳定
        {
            weightStatus = WeightStatus.Unstable;
        }
        else if (status == "OL") //超量程
        {
            // An OL status changes the state only when flag is 0x40; with any other flag the state
            // stays Under.
            if (flag == 0x40)
            {
                if (sign == "-")
                {
                    weightStatus = WeightStatus.Error;
                }
                else
                {
                    weightStatus = WeightStatus.Overflow;
                }
            }
        }
        WeightValue = (int)Math.Round(gram * 1000);
        _state = weightStatus;
    }


    public void DisplayWeightCallbackFunc(double NetWeight, double Tare, double Grossweight, int Mode,
        int DecimalDigit, int UnitChar, int OldAd,
        int FilterAd, int ZeroAd, int WeightAd, int flag)
    {
    }


}
