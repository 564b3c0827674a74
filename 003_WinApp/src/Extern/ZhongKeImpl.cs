/*
 * Reads a scale through the native zhongke_pos library. Each Read fills a 32-byte buffer, then
 * maps the return code, the stability bit and the weight text onto WeightStatus and grams. Zero,
 * Tare and Clear forward single commands, and Tare clears any old tare before sending the new one.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    /// <summary>
    /// 中科-FWP
    /// </summary>
    public class ZhongKeImpl : AbsWeight
    {
        [DllImport("dll\\zhongke_pos.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int read_standard_stdcall(byte[] data);
        /// <summary>
        /// Binds the same exported read_standard_stdcall entry under a second managed name; Read
        /// calls this one.
        /// </summary>
        [DllImport("dll\\zhongke_pos.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        private static extern int read_standard_stdcallnew(byte[] data);

        [DllImport("dll\\zhongke_pos.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_zero_stdcall();

        [DllImport("dll\\zhongke_pos.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int send_tare_stdcall(byte[] data);

        [DllImport("dll\\zhongke_pos.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int clear_tare_stdcall(byte[] data);

        private string weightStr;

        public override event WeightDelegate WeightEvent;
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            int result = 0;
            byte[] data = new byte[32];

            try
            {
                result = read_standard_stdcallnew(data);
                // A return other than 0xF0 is a status code: -1 gives Error, -2 gives Overflow and
                // anything else gives Under. g is zeroed and true is still returned.
                if (result != 0xF0)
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
                // Bit 0 of byte 0 marks stability. Bytes 1 to 7 are the weight text in the system
                // code page, so "  0.850" becomes 850 g, and text that cannot be parsed gives 0.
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
                // Any failure, including one in the native call, is logged and reported as false
                // without a new reading.
                Serilog.Log.Error("中科通信读取顶部数据报错:" + ex.Message);
                return false;
            }
        }

        public override void Zero()
        {
            send_zero_stdcall();
        }

        public override void Tare()
        {
            byte[] dat = new byte[16];
            // One 16-byte buffer serves both calls, with the tare cleared before the new tare is
            // sent.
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
