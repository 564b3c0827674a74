/*
 * Reads weights from an indicator through a serial monitor. Connect starts monitoring with
 * Communication_DataRecvEvent as the receive handler, which joins incoming chunks into a frame
 * that starts with 0x01. Once at least 15 bytes are collected, Trans2Weight parses the ASCII
 * weight and the status byte into WeightValue and _state. Every received chunk then raises
 * WeightEvent with the current values, and Exit disconnects the monitor held in AppVariables.
 */
using Interop.hhdspmcLib;
using Serilog;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
    /// <summary>
    /// 中启ebImpl单秤V2
    /// </summary>
    public class ZQEBImplV2Double : AbsWeight
    {
        private WeightDelegate WeightEvent0;

        private List<Byte> _bys = new List<Byte>();

        public override event WeightDelegate WeightEvent
        {
            add
            {
                WeightDelegate eventHandler = WeightEvent0;

                WeightDelegate weightDelegate;

                // The loop retries until no other thread has changed WeightEvent0 between the read
                // and the CompareExchange, so concurrent subscriptions are not lost.
                do
                {
                    weightDelegate = eventHandler;

                    WeightDelegate value2 = (WeightDelegate)Delegate.Combine(weightDelegate, value);

                    eventHandler = System.Threading.Interlocked.CompareExchange(ref WeightEvent0, value2, weightDelegate);
                }
                while (eventHandler != weightDelegate);
            }

            remove
            {
                WeightDelegate eventHandler = WeightEvent0;

                WeightDelegate weightDelegate;

                do
                {
                    weightDelegate = eventHandler;

                    WeightDelegate value2 = (WeightDelegate)Delegate.Remove(weightDelegate, value);

                    eventHandler = System.Threading.Interlocked.CompareExchange(ref WeightEvent0, value2, weightDelegate);

                }
                while (eventHandler != weightDelegate);
            }
        }

        public override void Exit()
        {
            try
            {
                ((Interop.hhdspmcLib.IMonitoring)AppVariables.Monitor)?.Disconnect();
            }
            catch (Exception ex)
            {
                Log.Error($"WB9000重量表，断开异常:{ex}");
            }
        }

        public override WeightType GetWeightType()
        {
            return WeightType.Double;
        }

        public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Communication_DataRecvEvent);

        private void Communication_DataRecvEvent(DateTime recvTime, byte[] data)
        {
            try
            {
                var dataList = data.ToList().GetRange(0, data.Length);

                // A chunk beginning with 0x01 starts a new frame, and other chunks are appended
                // only while a frame is open, so bytes before the first 0x01 are discarded.
                if (data[0] == 0x01)
                {
                    _bys = dataList;
                }
                else if (_bys.Count >= 1)
                {
                    _bys.AddRange(dataList);
                }

                // For example, a 10-byte chunk starting with 0x01 followed by a 6-byte chunk gives
                // 16 bytes; the frame is parsed and cleared, and any bytes beyond 15 are dropped
                // with it.
                if (_bys.Count >= 15)
                {
                    Trans2Weight(this._bys);
                    _bys.Clear();
                }
                // The event is raised for every chunk, partial ones included, so subscribers can
                // receive the previous weight and state repeatedly.
                WeightEvent0?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 转换重量
        /// </summary>
        private void Trans2Weight(List<byte> data)
        {
            try
            {
                if (data[0] == 0x01 && data[1] == 0x02)
                {
                    //重量值
                    var weights = data.GetRange(2, 7).ToArray();
                    // Bytes 2 to 8 are read as an ASCII number: " 12.345" gives 12.345, which is
                    // scaled by 1000 and rounded to 12345. If parsing fails, weight is 0 and
                    // WeightValue becomes 0.
                    double.TryParse(System.Text.Encoding.ASCII.GetString(weights), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double weight);
                    WeightValue = (int)Math.Round(weight * 1000);

                    //状态字节
                    var statusByte = data[11];

                    // Bit 0x08 of byte 11 decides between stable and unstable, and bit 0x80 is
                    // tested afterwards so that Overflow overrides either result.
                    if ((statusByte & 0x08) == 0x08)
                    {
                        this._state = WeightStatus.Stable;
                    }
                    else
                    {
                        this._state = WeightStatus.Unstable;
                    }

                    //溢出
                    if ((statusByte & 0x80) == 0x80)
                    {
                        this._state = WeightStatus.Overflow;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"ZQEBImplV2Double:" + ex.Message);
            }
        }
    }
}
