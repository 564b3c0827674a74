/*
 * Reads a scale over its own SerialPort rather than the shared monitor. Connect opens the port and
 * subscribes to DataReceived. Each event drains the available bytes into ReceiveData, which
 * rebuilds frames starting with "WG" and, at 20 bytes, parses them into WeightValue and _state.
 * Read only returns those cached values. Tare and Zero write short text commands to the port, so
 * Connect must have succeeded before either is called.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using NORVANOR.Common.Enums;
using System.IO.Ports; // 引用串口操作命名空间
using WinApp.Common.Tools;
using Interop.hhdspmcLib;
using WinApp.Common;

namespace WinApp.Extern
{
    public class ZhongKeS60 : AbsWeight
    {
        protected SerialPort serialPort;
        public override event WeightDelegate WeightEvent;

        List<byte> dataList = new List<byte>();
        public override bool Connect(string Port, int Baudrate)
        {
            try
            {
                serialPort = new SerialPort(Port, Baudrate);  //  初始化SerialPort对象
                // DataReceived is raised on a secondary thread, so the cached reading is updated
                // off the caller's thread.
                serialPort.DataReceived += new SerialDataReceivedEventHandler(OnDataReceivedEvent);   //  添加串口数据接收事件
                serialPort.Open();     //  打开串口

                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("中科S60串口称重打开失败" + ex.Message);
                return false;
            }
        }

        private void OnDataReceivedEvent(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = (SerialPort)sender;
            if (serialPort.IsOpen)     //如果端口开启
            {

                int n = serialPort.BytesToRead;     //  读字节数
                byte[] buffer = new byte[n];
                serialPort.Read(buffer, 0, n);     //读取数据

                //开始解析数据

                ReceiveData(buffer);
            }
            else
            {
                _state = WeightStatus.Unstable;
                WeightValue = 0;
            }
        }

        private void ReceiveData(byte[] receiveBuffer)
        {
            if (receiveBuffer.Length == 0)
            {
                return;
            }
            // A single byte is always appended, so a header split as "W" then "G…" still joins up.
            // A chunk starting with "WG" restarts the frame, and any other chunk is appended.
            if (receiveBuffer.Length == 1)
            {
                dataList.AddRange(receiveBuffer);
            }
            else if (receiveBuffer[0] == 'W' && receiveBuffer[1] == 'G')
            {
                dataList = receiveBuffer.ToList();
            }
            else
            {
                dataList.AddRange(receiveBuffer);
            }
            //收到的第二个字符不是G，说明数据又乱了，要终止
            if (dataList.Count > 1 && dataList[1] != 'G')
            {
                dataList.Clear();
                return;
            }
            if (dataList.Count >= 20)
            {
                ProcessBytesData(dataList.ToArray());
                dataList.Clear();
            }
            else
            {
                Serilog.Log.Debug("重量由接收到的数据个数" + dataList.Count);
            }
        }

        public override void Exit()
        {
            try
            {
                if (serialPort == null)
                {
                    return;
                }
                if (!serialPort.IsOpen)
                    return;
                serialPort.Close();
                serialPort.Dispose();
                serialPort = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("中科S60串口称重释放失败" + ex.Message);
            }
        }

        public override bool Read(ref WeightStatus stable, ref int g)
        {
            // Returns the last decoded values without touching the port and always reports true,
            // so a reading stays stale until a new frame arrives.
            stable = _state;
            g = WeightValue;
            return true;
        }

        public override void Tare()
        {
            serialPort.Write("MT");
        }

        public override void Zero()
        {
            serialPort.Write("MZ");
        }
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                // Utils builds text from the frame, and the six characters from index 5 are parsed
                // as kilograms, so "00.500" gives 500 g. Every successful parse is reported as
                // Stable; a failure is logged and the old values are kept.
                var a = Convert.ToInt32(Convert.ToDouble(Utils.UnHex(Utils.ByteToHexStr(receivedBytes), "ascii").Substring(5, 6), CultureInfo.InvariantCulture) * 1000);
                WeightValue = a;
                _state = NORVANOR.Common.Enums.WeightStatus.Stable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("中科S60称重处理数据错误" + ex.Message);
            }

        }

    }
}
