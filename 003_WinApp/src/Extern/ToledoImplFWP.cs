/*
 * Reads a weight scale through the native pos_ad_dll library and maps its results onto
 * WeightStatus and whole grams. Read polls one record per call into a 32-byte buffer and decodes
 * the return code, a stability bit and the weight text. Zero, Tare and Clear each forward a single
 * command to the library, and Tare clears any existing tare before setting a new one. No
 * connection state is kept here.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    /// <summary>
    /// 托利多-FWP
    /// </summary>
    public class ToledoImplFWP : AbsWeight
    {

        [DllImport("dll\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int read_baseinfo(byte[] data);

        [DllImport("dll\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int read_standard_stdcall(byte[] data);

        [DllImport("dll\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_zero();

        [DllImport("dll\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_tare_stdcall(byte[] data);

        [DllImport("dll\\pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int clear_tare_stdcall(byte[] data);

        private string weightStr;

        public override event WeightDelegate WeightEvent;
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            int result = 0;
            byte[] data = new byte[32];

            try
            {
                result = read_standard_stdcall(data);
                if (result != 0xF0)
                {
                    // Any return other than 0xF0 is treated as a status code: -1 gives Error, -2
                    // gives Overflow and anything else gives Under. In each of these cases g is
                    // forced to 0, but the call still reports true.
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
                // Bit 0 of the first byte is the stability flag. Bytes 1 to 7 hold the weight
                // text, so " 1.2345" parses to 1.2345 and rounds to 1235 g. Text that cannot be
                // parsed yields 0.
                if ((data[0] & 0x01) == 0x01)
                {
                    stable = WeightStatus.Stable;
                }
                else
                {
                    stable = WeightStatus.Unstable;
                }
                weightStr = Encoding.Default.GetString(data, 1, 7);
                double weight;
                double.TryParse(weightStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out weight);
                g = (int)Math.Round(weight * 1000d);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the native call, is logged and Read returns
                // false without producing a fresh reading.
                Serilog.Log.Error(ex.Message);
                return false;
            }
        }

        public override void Zero()
        {
            send_zero();
        }

        public override void Tare()
        {
            byte[] dat = new byte[16];
            // The same 16-byte buffer is passed to clear_tare_stdcall first and then to
            // send_tare_stdcall.
            clear_tare_stdcall(dat);

            send_tare_stdcall(dat);
        }

        public override void Clear()
        {
            byte[] dat = new byte[16];
            clear_tare_stdcall(dat);
        }

    }
}
