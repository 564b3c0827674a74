/*
 * Drives a scale whose frames start with 0x02 and are 26 bytes long, arriving as timestamped
 * chunks through a SerialMonitor. Connect registers Dispatching as the receive callback.
 * Dispatching rebuilds frames and hands each complete one to ProcessBytesData, which updates
 * WeightValue and _state. WeightEvent then receives the current values after every chunk.
 */
using Interop.hhdspmcLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
    public class ArivaDouble : AbsWeight
    {
        private WeightDelegate _weightHandle;
        /// <summary>
        /// Same lock-free subscription as the other scale drivers: publish only if _weightHandle is
        /// unchanged, otherwise retry with the newer list.
        /// </summary>
        public override event WeightDelegate WeightEvent
        {
            add
            {
                WeightDelegate weightDelegate;
                WeightDelegate weightHandle = _weightHandle;
                do
                {
                    weightDelegate = weightHandle;
                    WeightDelegate weightDelegate1 = (WeightDelegate)Delegate.Combine(weightDelegate, value);
                    weightHandle = System.Threading.Interlocked.CompareExchange<WeightDelegate>(ref _weightHandle, weightDelegate1, weightDelegate);
                }
                while ((object)weightHandle != (object)weightDelegate);
            }
            remove
            {
                WeightDelegate weightDelegate;
                WeightDelegate weightHandle = _weightHandle;
                do
                {
                    weightDelegate = weightHandle;
                    WeightDelegate weightDelegate1 = (WeightDelegate)Delegate.Remove(weightDelegate, value);
                    weightHandle = System.Threading.Interlocked.CompareExchange<WeightDelegate>(ref _weightHandle, weightDelegate1, weightDelegate);
                }
                while ((object)weightHandle != (object)weightDelegate);
            }
        }

        /// <summary>
        /// Disconnects the shared AppVariables.Monitor; errors are only logged.
        /// </summary>
        public override void Exit()
        {
            try
            {
                AppVariables.Monitor?.Disconnect();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error($"{ex}");
            }
        }

        public override NORVANOR.Common.Enums.WeightType GetWeightType()
        {
            return NORVANOR.Common.Enums.WeightType.Double;
        }

        private List<byte> _receive = new List<byte>();
        /// <summary>
        /// Returns whatever StartMonitoring returns; from then on each received chunk is passed to
        /// Dispatching.
        /// </summary>
        public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Dispatching);

        /// <summary>
        /// A chunk starting with 0x02 replaces any pending bytes with a new frame. Other chunks are
        /// appended only while a frame is in progress, so data before the first header is dropped.
        /// At 26 or more bytes the buffer is parsed and cleared. An empty chunk makes bytes[0]
        /// throw, which the catch logs, so no event is raised for it.
        /// </summary>
        private void Dispatching(DateTime timestamp, byte[] bytes)
        {
            try
            {
                if (bytes[0] == 0x02)
                {
                    _receive = bytes.ToList(); 
                }
                else if (_receive.Count >= 1)
                {
                    _receive.AddRange(bytes);
                }
                if (_receive.Count >= 26)
                {
                    ProcessBytesData(_receive);
                    _receive.Clear();
                }
                _weightHandle?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

        }
        public void ProcessBytesData(List<byte> receivedBytes)
        {
            try
            {
                // Offsets 6–10 hold five ASCII digits used as the weight with no scaling: "00250"
                // gives 250. Five 'u' characters set the weight to 0 with Error state and skip the
                // stability byte.
                byte[] weightBytes = receivedBytes.GetRange(6, 5).ToArray();
                if (weightBytes[0] == 'u' && weightBytes[1] == 'u' && weightBytes[2] == 'u' && weightBytes[3] == 'u' && weightBytes[4] == 'u')
                {
                    WeightValue = 0;
                    _state = WeightStatus.Error;
                    return;
                }
                if (int.TryParse(System.Text.Encoding.ASCII.GetString(weightBytes), out int weightValue))
                {
                    WeightValue = weightValue;
                }
                // Offset 4 is the stability flag: ASCII '0' (48) means stable and '1' (49)
                // unstable. Any other value leaves _state unchanged, just as a failed parse leaves
                // WeightValue unchanged.
                if (receivedBytes[4] == 48)
                {
                    _state = WeightStatus.Stable;
                }
                else if (receivedBytes[4] == 49)
                {
                    _state = WeightStatus.Unstable;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("处理秤重量数据出错:" + ex.Message);
            }
            
        }
    }
}
