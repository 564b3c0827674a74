/*
 * Drives a scale with five-byte frames whose first byte is 0x57, 0x77 or 0x3B, with a big-endian
 * 16-bit weight at offsets 2–3. Dispatching rebuilds timestamped chunks into frames, and
 * ParseShortFrame turns each frame into WeightValue and _state. WeightEvent subscribers then get
 * the current values on every chunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Interop.hhdspmcLib;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Extern;

namespace ScaleProtocolA
{
    internal class ShortFrameScale : AbsWeight
    {
        private WeightDelegate _weightHandle;
        /// <summary>
        /// Same lock-free compare-and-swap subscription as the other scale drivers.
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
        /// A chunk beginning with a header byte starts a new frame; other chunks are appended only
        /// while a frame is in progress. At 5 or more bytes the frame is parsed and cleared.
        /// Subscribers are notified after every chunk, even when nothing was parsed.
        /// </summary>
        private void Dispatching(DateTime timestamp, byte[] bytes)
        {
            List<byte> newList = bytes.ToList().GetRange(0, bytes.Length);
            if (bytes[0] == 0x57 || bytes[0] == 0x77 || bytes[0] == 0x3B)
            {
                _receive = newList;
            }
            else if (_receive.Count >= 1)
            {
                _receive.AddRange(newList);
            }
            if (_receive.Count >= 5)
            {
                ParseShortFrame(_receive);
                _receive.Clear();
            }
            _weightHandle?.Invoke(WeightValue, _state);
        }
        /// <summary>
        /// 处理数据，将字节格式数据转化为实际重量数据
        /// </summary>
        public void ParseShortFrame(List<byte> receivedBytes)
        {
            try
            {
                // Offsets 2–3 are big-endian, and reversing them suits BitConverter on a
                // little-endian machine. Example: bytes 0x01, 0xF4 read as 500.
                byte[] weightBytes = receivedBytes.Skip(2).Take(2).ToArray();
                Array.Reverse(weightBytes);
                UInt16 weightValue = BitConverter.ToUInt16(weightBytes);

                // Header 0x57 keeps the value positive and Stable. 0x77 negates it (500 becomes
                // -500) and stays Stable. 0x3B keeps the sign and marks the reading Unstable.
                _state = WeightStatus.Stable;
                WeightValue = weightValue;
                if (receivedBytes[0] == 0x77)
                {
                    WeightValue = int.Parse("-" + weightValue);
                }
                else if (receivedBytes[0] == 0x3B)
                {
                    _state = WeightStatus.Unstable;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }
    }
}
