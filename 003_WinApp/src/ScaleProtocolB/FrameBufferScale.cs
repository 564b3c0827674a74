/*
 * Drives a scale whose frames start with 0x01 and hold at least 30 bytes, arriving as timestamped
 * chunks. Dispatching rebuilds frames, and ParseFrame reads an ASCII weight and sign flags at
 * fixed offsets into WeightValue and _state. WeightEvent subscribers get the current values after
 * every chunk, including chunks that complete no frame.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Interop.hhdspmcLib;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Extern;

namespace ScaleProtocolB
{
    internal class FrameBufferScale : AbsWeight
    {
        private WeightDelegate _weightHandle;
        /// <summary>
        /// Same compare-and-swap subscription as the other scale drivers.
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
        /// 0x01 starts a new frame and discards pending bytes; other chunks are appended only while
        /// a frame is in progress. Once 30 or more bytes are held they are parsed and cleared. Any
        /// exception, including an empty chunk where bytes[0] throws, is logged and skips the event
        /// for that chunk.
        /// </summary>
        private void Dispatching(DateTime timestamp, byte[] bytes)
        {
            try
            {
                List<byte> newList = bytes.ToList().GetRange(0, bytes.Length);
                if (bytes[0] == 0x01)
                {
                    _receive = newList;
                }
                else if (_receive.Count >= 1)
                {
                    _receive.AddRange(newList);
                }
                if (_receive.Count >= 30)
                {
                    ParseFrame(_receive);
                    _receive.Clear();
                }
                _weightHandle?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

        }
        /// <summary>
        /// 处理数据，将字节格式数据转化为实际重量数据
        /// </summary>
        public void ParseFrame(List<byte> receivedBytes)
        {
            try
            {
                string ss = "";
                String s = ((char)receivedBytes[2]).ToString();
                s = ((char)receivedBytes[3]).ToString();
                s = ((char)receivedBytes[10]).ToString() +
                ((char)receivedBytes[11]);

                // Offsets 16–20 hold the weight as five ASCII characters, and a '-' (45) at offset
                // 3 adds a minus sign. The text is multiplied by 1000 and rounded: "1.250" gives
                // 1250, or -1250 with the sign. If it does not parse, TryParse yields 0, so
                // WeightValue becomes 0.
                ss = ((char)receivedBytes[16]).ToString() +
                    ((char)receivedBytes[17]) +
                    ((char)receivedBytes[18]) +
                    ((char)receivedBytes[19]) +
                    ((char)receivedBytes[20]);

                if (receivedBytes[3] == 45)
                {
                    ss = "-" + ss;
                }
                byte[] bytes = Encoding.Default.GetBytes(ss);
                double.TryParse(System.Text.Encoding.ASCII.GetString(bytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double weightValue);
                WeightValue = (int)Math.Round(weightValue * 1000);

                if (true)
                {
                    // Every parsed frame starts out Stable; only the check below can change that.
                    _state = WeightStatus.Stable;
                }

                // A '-' (45) at offset 14 marks the frame as Error, while WeightValue keeps the
                // number computed above.
                if (receivedBytes[14] == 45)
                {
                    ss = "-" + ss;
                    byte[] bytes1 = Encoding.Default.GetBytes(ss);
                    double.TryParse(System.Text.Encoding.ASCII.GetString(bytes1), out double weightValue1);
                    _state = WeightStatus.Error;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("处理秤重量数据出错:" + ex.Message);
            }
        }
    }
}
