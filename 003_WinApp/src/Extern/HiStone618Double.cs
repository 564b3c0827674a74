/*
 * Receives weight frames pushed by a SerialMonitor. Connect passes the monitor, the device and
 * Monitor_OnRecvData to the base class's StartMonitoring. Each frame body is parsed into _g and
 * _state and then raised through WeightEvent. GetWeightType reports Double. Exit disconnects the
 * application-wide AppVariables.Monitor and logs any error.
 */
using Interop.hhdspmcLib;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class HiStone618Double : AbsWeight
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
        /// Handlers are raised even when parsing failed. In that case they receive the values left
        /// by earlier frames.
        /// </summary>
        private void Monitor_OnRecvData(DateTime dt, byte[] body)
        {
            ProcessBytesData(body);
            _weightEvent?.Invoke(_g, _state);
        }

        /// <summary>
        /// Byte 11 selects the state. Only 0x01 is stable, and 0x07 also marks the weight negative
        /// while counting as unstable. A body shorter than 12 bytes throws before any change. With
        /// 12 to 15 bytes, _state is updated but ToUInt16 gets too few bytes and throws, so _g
        /// keeps its old value.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                byte byteType = receivedBytes[11];
                if (byteType == 0x01)
                {
                    _state = WeightStatus.Stable;
                }
                else
                {
                    _state = WeightStatus.Unstable;
                }
                // Bytes 14-15 are a big-endian unsigned 16-bit magnitude. They are reversed for
                // little-endian BitConverter, so 0x01 0xF4 gives 500.
                byte[] weightBytes = receivedBytes.Skip(14).Take(2).ToArray();
                Array.Reverse(weightBytes);
                var weightValue = BitConverter.ToUInt16(weightBytes);
                if (byteType == 0x07)
                {
                    // This equals -weightValue. The value is at most 65535, so the result always
                    // fits in an int.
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
