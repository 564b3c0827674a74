/*
 * Decodes weight frames for a dual-screen scale, received through the shared serial monitor. A
 * chunk beginning with 0x57 starts a new frame in dataList, and later chunks are appended once a
 * frame has begun. At 20 bytes the frame is converted and the buffer cleared. WeightEvent fires
 * after every chunk with the current WeightValue and _state.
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
    public class ZhongKeDouble : AbsWeight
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
                Serilog.Log.Error($"中科双屏称重指针断开连接报错：{ex}");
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
                List<byte> validData = data.ToList().GetRange(0, data.Length);
                if (data[0] == 0x57)
                {
                    dataList = validData;
                }
                else
                {
                    if (dataList.Count >= 1)
                    {
                        dataList.AddRange(validData);
                    }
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
                // Utils turns the frame into text, and the six characters from index 5 are read as
                // kilograms using the invariant culture, so "01.250" gives 1250.
                var a = Convert.ToInt32(Convert.ToDouble(Utils.UnHex(Utils.ByteToHexStr(receivedBytes), "ascii").Substring(5, 6), CultureInfo.InvariantCulture) * 1000);
                WeightValue = a;
                // Every frame that parses is reported as Stable, because no status byte is read. A
                // failed parse is logged and the previous values are kept.
                _state = NORVANOR.Common.Enums.WeightStatus.Stable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("中科称重处理数据错误:" + ex.Message);
            }
        }

    }
}
