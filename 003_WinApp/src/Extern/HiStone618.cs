/*
 * Talks to a scale through functions in dll/ht_618.dll. Connect opens nothing and always returns
 * true, and each operation calls the library directly. Read fills a 32-byte buffer via
 * read_standard. It maps return codes other than 240 to error states and otherwise decodes a
 * stability bit and an ASCII weight. Tare clears the tare before setting it, while Clear only
 * clears it.
 */
using Serilog;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class HiStone618 : AbsWeight
    {
        private WeightDelegate? _weightEvent;

        /* 读取实时称重命令 */
        [DllImport("dll/ht_618.dll", CallingConvention =CallingConvention.StdCall, CharSet =CharSet.Ansi)]
        private static extern int read_standard(byte[] buf);
        /* 校准称重命令 */
        [DllImport("dll/ht_618.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int send_zero();
        /* 去皮命令 */
        [DllImport("dll/ht_618.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int send_tare_stdcall(byte[] buf);
        /* 清皮命令 */
        [DllImport("dll/ht_618.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int clear_tare_stdcall(byte[] buf);

        public override event WeightDelegate WeightEvent
        {
            add
            {
                WeightDelegate? weightEvent;
                WeightDelegate? value2;
                do
                {
                    weightEvent = _weightEvent;
                    value2 = (WeightDelegate?)Delegate.Combine(weightEvent, value);
                }
                while (Interlocked.CompareExchange(ref _weightEvent, value2, weightEvent) != weightEvent);
            }
            remove
            {
                WeightDelegate? weightEvent;
                WeightDelegate? value2;
                do
                {
                    weightEvent = _weightEvent;
                    value2 = (WeightDelegate?)Delegate.Remove(weightEvent, value);
                }
                while (Interlocked.CompareExchange(ref _weightEvent, value2, weightEvent) != weightEvent);
            }
        }

        /// <summary>
        /// The library's return code is discarded.
        /// </summary>
        public override void Zero()
        {
            int result = send_zero();
        }

        public override bool Connect(string Port, int Baudrate)
        {
            return true;
        }

        /// <summary>
        /// Returns true for both good readings and library error codes. Only an exception gives
        /// false.
        /// </summary>
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            try
            {
                byte[] buff = new byte[32];
                int result = read_standard(buff);
                // 420D03F006、420D03F106

                if (result != 240) // #define NORMAL  0xF0
                {
                    // error
                    if (result == -1)
                    {
                        // Every non-normal code zeroes g, so callers do not see a stale weight
                        // next to an error state. Codes other than -1 and -2 all map to Under.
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

                // Bit 0 of the first byte is the stability flag, and the other bits of that byte
                // are ignored. Bytes 1 to 7 hold the weight text.
                if ((buff[0] & 0x01) == 1)
                {
                    stable = WeightStatus.Stable;
                }
                else
                {
                    stable = WeightStatus.Unstable;
                }
                // The text is parsed with the invariant number format and then scaled by
                // 1000. For example, "  1.250" gives 1250. If the parse fails, g is 0.
                double.TryParse(Encoding.Default.GetString(buff, 1, 7), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _dWeight);
                g = (int)Math.Round(_dWeight * 1000);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("618称重解析值异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uses the same 16-byte buffer for the clear and the tare call. Both return values are
        /// ignored.
        /// </summary>
        public override void Tare()
        {
            byte[] rsvBuf = new byte[16];
            clear_tare_stdcall(rsvBuf);

            int result = send_tare_stdcall(rsvBuf);
        }

        public override void Clear()
        {
            byte[] rsvBuf = new byte[16];
            clear_tare_stdcall(rsvBuf);
        }
    }
}
