/*
 * Drives a scale through functions exported by dll/EHEScale.dll. Connect initialises the library
 * on the given port and sets connectStatus, which Zero and Read check before calling it. Read
 * polls one packed 32-bit value: the top 8 bits are status flags and the low 24 bits the weight's
 * magnitude. Read turns these into a WeightStatus and a signed weight. Tare and Clear both call
 * the library's tare function.
 */
using Serilog;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class EtsaImpl : AbsWeight
    {
        /// <summary>
        /// Bit masks applied to the status byte that Read takes from the top 8 bits of the packed
        /// value.
        /// </summary>
        private ulong Flag_status = 1uL;

        private ulong Flag_good = 2uL;

        private ulong Flag_updated = 4uL;

        private ulong Flag_lastweight = 8uL;

        private ulong Flag_begweight = 16uL;

        private ulong Flag_negative = 32uL;

        private WeightDelegate? _weightEvent;

        /// <summary>
        /// Set by Connect and cleared by Exit. Zero returns early and Read returns false while it
        /// is false. Tare and Clear do not check it.
        /// </summary>
        bool connectStatus = false;


        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void etsa_init_normal(string port);

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void etsa_exit();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int etsa_zero();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int etsa_tare();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int etsa_set_tare(uint weight);

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int etsa_get_tare();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint etsa_get_flag_and_weight();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint etsa_get_flags();

        [DllImport("dll/EHEScale.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint etsa_get_weight();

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
        /// The native init returns nothing, so no failure can be seen here and the result is always
        /// true. Baudrate is not passed on.
        /// </summary>
        public override bool Connect(string Port, int Baudrate)
        {
            etsa_init_normal(Port);
            connectStatus = true;
            return true;
        }

        public override void Exit()
        {
            etsa_exit();
            connectStatus = false;
        }

        public override void Zero()
        {
            if(!connectStatus)return;
            etsa_zero();
        }

        /// <summary>
        /// For example, the packed value 0x21000064 gives STATUS 0x21 and WEIGHT 100. The good bit
        /// (2) is clear, so stable starts as Unstable. The status bit (1) then makes it Overflow,
        /// and the negative bit (32) makes g -100.
        /// </summary>
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            if (!connectStatus) { return false; }
            uint FLAGS = etsa_get_flag_and_weight();
            uint STATUS = FLAGS >> 24;
            uint WEIGHT = FLAGS & 0xffffff;


            if ((STATUS & Flag_good) > 0)
            {
                stable = WeightStatus.Stable;
            }
            else
            {
                stable = WeightStatus.Unstable;
            }

            // This test runs after the stability test, so Overflow replaces either Stable or
            // Unstable.
            if ((STATUS & Flag_status) > 0)
            {
                stable = WeightStatus.Overflow;
            }
            if ((STATUS & Flag_negative) > 0)//负数
            {
                // WEIGHT is masked to 24 bits, so the cast to int cannot overflow.
                g = -1 * (int)WEIGHT;
            }
            else
            {
                g = (int)WEIGHT;
            }
            return true;
        }

        public override void Tare()
        {
            etsa_tare();
        }

        /// <summary>
        /// Calls the same native tare function as Tare.
        /// </summary>
        public override void Clear()
        {
            etsa_tare();
        }
    }
}
