/*
 * Decodes weight frames for a dual-screen S60 scale, fed by the shared serial monitor. Empty
 * chunks are ignored, and a chunk starting with 0x57 begins a new frame. Any other chunk is
 * appended even when no frame has begun. At 20 bytes or more the frame is parsed and the buffer
 * cleared, and WeightEvent is raised after every non-empty chunk.
 */
using Interop.hhdspmcLib;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Common.Tools;

namespace WinApp.Extern
{
    public class ZhongKeS60Double : AbsWeight
    {
        public override event WeightDelegate WeightEvent;

        List<byte> dataList = new List<byte>();


        public override void Exit()
        {
            try
            {
                ((IMonitoring)AppVariables.Monitor)?.Disconnect();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error($"中科S60双屏称重指针断开连接报错：{ex}");
            }
        }
        public override NORVANOR.Common.Enums.WeightType GetWeightType()
        {
            return NORVANOR.Common.Enums.WeightType.Double;
        }
        /// <summary>
        /// Registers Monitor_SerialReceived with StartMonitoring and returns that call's result
        /// unchanged.
        /// </summary>
        public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Monitor_SerialReceived);

        void Monitor_SerialReceived(DateTime dt, byte[] data)
        {
            try
            {
                if (data.Length == 0)
                {
                    return;
                }
                if (data[0] == 0x57)
                {
                    dataList = data.ToList();
                }
                else
                {
                    dataList.AddRange(data);
                }

                if (dataList.Count >= 20)
                {
                    ProcessBytesData(dataList.ToArray());
                    dataList.Clear();
                }
                WeightEvent?.Invoke(WeightValue, _state);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e.Message);
            }
        }



        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                // Utils builds text from the frame, and the six characters from index 5 are parsed
                // as kilograms, so "02.000" gives 2000 g. Success always sets Stable, while a
                // failure is logged and the previous values are kept.
                var a = Convert.ToInt32(Convert.ToDouble(Utils.UnHex(Utils.ByteToHexStr(receivedBytes), "ascii").Substring(5, 6), CultureInfo.InvariantCulture) * 1000);
                WeightValue = a;
                _state = NORVANOR.Common.Enums.WeightStatus.Stable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("中科S60双屏称重处理数据错误:" + ex.Message);
            }
        }

    }
}
