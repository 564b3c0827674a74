/*
 * Receives weight frames pushed by a SerialMonitor. Connect passes the monitor, the device and
 * Monitor_OnRecvData to the base class's StartMonitoring. Each body is decoded into _g and _state,
 * and WeightEvent is raised with them. GetWeightType reports Double, and Exit disconnects
 * AppVariables.Monitor and logs any error.
 */
using Interop.hhdspmcLib;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class HiStone618V2Double : AbsWeight
    {
        private WeightDelegate? _weightEvent;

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

        public override void Exit()
        {
            try
            {
                WinApp.Common.AppVariables.Monitor?.Disconnect();
            }
            catch (Exception ex)
            {
                Log.Error($"{ex}");
            }
        }


        public override WeightType GetWeightType()
        {
            return WeightType.Double;
        }

        public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Monitor_OnRecvData);

        /// <summary>
        /// The event fires after every body, including ones whose parse failed, so handlers may
        /// receive the previous values.
        /// </summary>
        private void Monitor_OnRecvData(DateTime dt, byte[] body)
        {
            ProcessBytesData(body);
            _weightEvent?.Invoke(_g, _state);
        }

        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                // A body shorter than 12 bytes throws here and changes nothing.
                byte byteType = receivedBytes[11];
                // Only 0x05 counts as stable, so a frame with byte 11 of 0x07 is both negative and
                // unstable.
                _state = (byteType == 0x05) ? WeightStatus.Stable : WeightStatus.Unstable;

                // Bytes 14-15 are big-endian and are byte-swapped before ToUInt16. For example,
                // 0x00 0x64 gives 100, which becomes -100 when byte 11 is 0x07.
                byte[] weightBytes = receivedBytes.Skip(14).Take(2).ToArray();
                Array.Reverse(weightBytes);
                var weightValue = BitConverter.ToUInt16(weightBytes);

                if (byteType == 0x07)
                {
                    // Built from text but equal to -weightValue. The range 0 to 65535 cannot
                    // overflow an int.
                    _g = int.Parse("-" + weightValue.ToString());
                }
                else
                {
                    _g = weightValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error("618解析值异常:" + ex.Message);
            }
        }
    }
}
