/*
 * Wraps functions of a native DLL for a scale. Connect opens it with a "port,baud" string, Read
 * polls OPO_GetResult and parses the comma-separated text it returns, and Zero, Tare and Clear
 * forward to the matching exports. Read keeps the raw text of the last poll in _rawResult, and
 * nothing else is cached.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class OnePlusOneImpl : AbsWeight
{
    private WeightDelegate? _eventHandlers;

    private string? _rawResult;

    [DllImport("dll\\opo_pos.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int OPO_Open(string sConnect);

    [DllImport("dll\\opo_pos.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int OPO_Close();

    [DllImport("dll\\opo_pos.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int OPO_Zero();

    [DllImport("dll\\opo_pos.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int OPO_GetResult(StringBuilder sWeight);

    [DllImport("dll\\opo_pos.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int OPO_Tare();
    public override event WeightDelegate? WeightEvent
    {
        add
        {
            // Lock-free add and remove: each retries until CompareExchange stores the new list
            // over an unchanged field.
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
        // The DLL writes the result text into this StringBuilder, and its capacity of 100 sets the
        // buffer size passed to native code.
        var weight = new StringBuilder(100);
        int result = OPO_GetResult(weight);
        _rawResult = weight.ToString();
        // A non-zero return means text was produced. Zero sets Under and returns true with g
        // unchanged.
        if (result != 0)
        {
            try
            {
                // Fields are split at commas. Text with fewer than five fields throws
                // IndexOutOfRangeException, which is logged as a warning and makes Read return
                // false.
                string[] array = _rawResult.Split(',', StringSplitOptions.None);
                // Field 1 holds the status. "US" marks an unstable reading, and its weight is still
                // read.
                var value = array[1];
                // Any status other than ST or US leaves stable as the caller passed it.
                if (value == "ST")
                {
                    stable = WeightStatus.Stable;
                }
                else if (value == "US")
                {
                    stable = WeightStatus.Unstable;
                }

                // Field 4 is the weight in kilograms: "1.250" becomes 1250 g, and text that does
                // not parse gives 0.
                double.TryParse(array[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result2);
                g = (int)Math.Round(result2 * 1000.0);

                return true;
            }
            catch (Exception ex)
            {
                Log.Warning(ex.Message);
                return false;
            }
        }

        stable = WeightStatus.Under;
        return true;
    }

    public override bool Connect(string Port, int Baudrate)
    {
        // For example, port COM3 at 9600 baud becomes "COM3,9600". Only a return of 1 counts as
        // success.
        return OPO_Open($"{Port},{Baudrate}") == 1;
    }

    public override void Exit()
    {
        OPO_Close();
    }

    public override void Zero()
    {
        OPO_Zero();
    }

    public override void Tare()
    {
        OPO_Tare();
    }

    public override void Clear()
    {
        // Clear calls the same tare export as Tare.
        OPO_Tare();
    }
}
