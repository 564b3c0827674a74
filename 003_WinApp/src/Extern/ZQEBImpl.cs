/*
 * Drives a scale through the native ZQEBSDK library and tracks whether a connection is open.
 * Connect opens the port, marks the instance open and zeroes the scale. Read refuses to poll until
 * then, and afterwards decodes the weight text and status bits returned by EB_GetWeight2. Exit
 * disconnects and clears the flag. Tare removes any existing tare and then sets the current signal
 * as net zero, while Clear only removes the tare.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class ZQEBImpl : AbsWeight
    {
        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_Connect(string comm, int baudrate);

        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_Disconnect();
        /// <summary>
        /// 设置设备当前称重信号值为净重零位。
        /// </summary>
        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_SetNetWeight();
        /// <summary>
        /// 将秤置零，该操作只对毛重有效，与当前秤是否处于净重模式无关。
        /// </summary>
        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_SetZero();

        /// <summary>
        /// 进行去皮。如果当前设备处在净重下操作，相当于先将当前重量置为零位，然后进行去皮；如果秤处在毛重模式，相当于确认当前称重信号已经稳定，直接进行去皮。
        /// </summary>
        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_ClearTare();

        /// <summary>
        /// 获取仪表的当前毛重/净重信息、电池电量及称量状态信息。
        /// </summary>
        [DllImport("dll\\ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int EB_GetWeight2(byte[] strWeightData, byte[] strBatteryData);


        public override event WeightDelegate WeightEvent;

        /// <summary>
        /// Set only by a successful Connect and cleared by Exit; Read returns false while it is
        /// false.
        /// </summary>
        private bool isOpen;
        private string weightStr;

        public override bool Read(ref WeightStatus stable, ref int g)
        {
            if (!isOpen)
            {
                return false;
            }
            byte[] weightData = new byte[10];
            byte[] batteryData = new byte[10];
            // A non-negative return doubles as status bits and is checked against 0x80 before
            // 0x08, so a value such as 0x88 reports Overflow rather than Stable. A negative return
            // gives Under and leaves g untouched.
            var max = EB_GetWeight2(weightData, batteryData);
            if (max >= 0)
            {
                // NUL padding and whitespace are stripped from the 10-byte buffer before parsing,
                // so "1.250" followed by NULs becomes 1250 g. Text that cannot be parsed gives 0.
                weightStr = Encoding.UTF8.GetString(weightData).Replace("\0", "").Trim();

                double weight;
                double.TryParse(weightStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out weight);
                g = (int)Math.Round(weight * 1000d);
                if ((max & 0x80) == 0x80)
                {

                    stable = WeightStatus.Overflow;
                }
                else if ((max & 0x08) == 0x08)
                {
                    stable = WeightStatus.Stable;
                }
                else
                {
                    stable = WeightStatus.Unstable;
                }
            }
            else
            {
                stable = WeightStatus.Under;
            }

            return true;
        }

        public override void Zero()
        {
            EB_SetZero();
        }

        public override bool Connect(string Port, int Baudrate)
        {
            // Only a return of 1 counts as connected, and the scale is zeroed straight away after
            // that.
            if (EB_Connect(Port, Baudrate) == 1)
            {
                isOpen = true;
                Zero();
                return true;
            }
            return false;
        }

        public override void Exit()
        {
            if (isOpen)
            {
                // EB_Disconnect is only called when a connection was opened, but the flag is reset
                // in every case.
                EB_Disconnect();
            }
            isOpen = false;
        }

        public override void Tare()
        {
            EB_ClearTare();
            EB_SetNetWeight();
        }

        public override void Clear()
        {
            EB_ClearTare();
        }
    }
}
