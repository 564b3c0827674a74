/*
 * Decodes weight frames for a dual-screen scale, pushed by a shared serial monitor. Connect hands
 * Monitor_SerialReceived to StartMonitoring. Each incoming chunk is gathered into dataList, a
 * complete frame is decoded by ProcessBytesData into WeightValue and _state, and WeightEvent is
 * raised after every chunk with the latest values. Exit disconnects the application-wide monitor.
 */
using Interop.hhdspmcLib;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
    public class ZQEBImplDouble : AbsWeight
    {
        public override event WeightDelegate WeightEvent;

        /// <summary>
        /// Frame buffer: a chunk starting with 0x01 replaces it, other chunks are appended only
        /// once a frame has begun, and it is emptied after each decode.
        /// </summary>
        List<byte> dataList = new List<byte>();


        public override void Exit()
        {
            try
            {
                ((IMonitoring)AppVariables.Monitor)?.Disconnect();
            }
            catch (Exception ex)
            {
                Log.Error($"中科双屏称重指针断开连接报错：{ex}");
            }
        }
        public override NORVANOR.Common.Enums.WeightType GetWeightType()
        {
            return NORVANOR.Common.Enums.WeightType.Double;
        }
        public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Monitor_SerialReceived);

        void Monitor_SerialReceived(DateTime dt, byte[] data)
        {
            try
            {

                List<byte> validData = data.ToList().GetRange(0, data.Length);
                // An empty chunk makes data[0] throw; the exception is caught and logged below.
                if (data[0] == 0x01)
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

                // Once 24 or more bytes have gathered they are decoded as one frame, and any
                // surplus bytes are dropped by the clear.
                if (dataList.Count >= 24)
                {
                    ProcessBytesData(dataList);
                    dataList.Clear();
                }
                WeightEvent?.Invoke(WeightValue, _state);

            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }
        }

        private void ProcessBytesData(List<byte> dataList)
        {
            try
            {
                // Only frames starting with 0x01 0x02 are decoded; any other frame leaves the
                // values unchanged. Bytes 2 to 8 hold the ASCII weight, so "001.500" gives 1500 g.
                // Byte 20 carries status, and the 0x80 check runs last, so a status of 0x88 yields
                // Overflow.
                if (dataList[0] == 0x01 && dataList[1] == 0x02)
                {
                    var weight = dataList.GetRange(2, 7).ToArray();
                    var weightStr = Encoding.ASCII.GetString(weight);
                    double weightValue;
                    double.TryParse(weightStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out weightValue);
                    WeightValue = (int)Math.Round(weightValue * 1000d);
                    var status = dataList[20];
                    if ((status & 0x08) == 0x08)
                    {//2进制表示为00001000
                        _state = NORVANOR.Common.Enums.WeightStatus.Stable;
                    }
                    else
                    {
                        _state = NORVANOR.Common.Enums.WeightStatus.Unstable;
                    }

                    if ((status & 128) == 128) { _state = NORVANOR.Common.Enums.WeightStatus.Overflow; }
                }
            }
            catch (Exception ex)
            {
                Log.Error("双屏称重处理数据错误:" + ex.Message);
            }
        }




    }
}
