/*
 * Reads weight frames from a serial scale. The port's DataReceived event collects bytes until at
 * least 22 are buffered. ProcessBytesData then checks the frame's trailer and turns its first five
 * bytes into _g, marking _state stable. Read only returns those cached values, so it sees whatever
 * the last accepted frame set. Tare and Zero write fixed byte sequences to the port, so Connect
 * must have opened it first.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using NORVANOR.Common.Enums;
using System.Threading;
using WinApp.Common.Tools;

namespace WinApp.Extern
{
    public class DaHuaImpl : AbsWeight
    {
        /// <summary>
        /// Bytes gathered across DataReceived callbacks. The list is handed to ProcessBytesData and
        /// cleared once it holds 22 or more bytes.
        /// </summary>
        List<byte> cacheSerialData = new List<byte>();

        private WeightDelegate? _weightEvent;

        protected SerialPort serialPort;


        /// <summary>
        /// Add and remove use a compare-and-swap loop. Each pass reads the current delegate and
        /// builds the combined or reduced one. It retries if another thread replaced the field in
        /// the meantime, so concurrent subscribers are not lost.
        /// </summary>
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


        /// <summary>
        /// Only the port name and baud rate are set; other port settings keep their defaults. The
        /// field is assigned before Open, so after a failed Open it holds an unopened port. Any
        /// exception is logged and gives false.
        /// </summary>
        public override bool Connect(string Port, int Baudrate)
        {
            try
            {
                serialPort = new SerialPort(Port, Baudrate);
                serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                serialPort.Open();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("大华连接:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Does nothing when the port is missing or already closed. After a successful close the
        /// field is null, so a later Tare or Zero throws inside its own try and is logged.
        /// </summary>
        public override void Exit()
        {
            try
            {
                if (serialPort == null)
                {
                    return;
                }
                if (!serialPort.IsOpen)
                {
                    return;
                }
                serialPort.Close();
                serialPort.Dispose();
                serialPort = null;
            }
            catch (Exception ex)
            {
                Log.Error("大华退出:" + ex.Message);
            }
        }


        /// <summary>
        /// Copies the values from the last accepted frame without touching the port, and always
        /// returns true.
        /// </summary>
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            stable = _state;
            g = _g;
            return true;
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = (SerialPort)sender;
            // This checks the sender, because Exit sets the field to null.
            if (serialPort.IsOpen)
            {
                try
                {
                    // Each read takes whatever is waiting, up to 22 bytes, and SerialPort.Read
                    // returns at least one byte.
                    byte[] data = new byte[22];
                    int bytesRead = serialPort.Read(data, 0, data.Length);
                    List<byte> cur = data.ToList().GetRange(0, bytesRead);

                    // Bytes are appended only while the cache is short. Once it reaches 22 or
                    // more, the whole cache is parsed and cleared. For example, reads of 10, 10
                    // and 10 bytes give caches of 10, 20 and 30, and the 30-byte cache is parsed.
                    // Bytes 20 and 21 are taken relative to where the cache started.
                    if (cacheSerialData.Count < 22)
                    {
                        cacheSerialData.AddRange(cur);
                    }
                    if (cacheSerialData.Count >= 22)
                    {
                        ProcessBytesData(cacheSerialData.ToArray());
                        cacheSerialData.Clear();
                    }
                }
                catch
                {
                    Log.Error("解析错误");
                }
            }
        }
        /// <summary>
        /// Needs at least 22 bytes, and the last two checked are at indexes 20 and 21. A shorter
        /// array throws and is logged. The first five bytes go through the Utils helpers into a
        /// string for Convert.ToInt32, and a non-numeric result throws and leaves _g and _state
        /// unchanged.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                // The frame is dropped when either trailer byte differs from the expected ones.
                if (receivedBytes[20] != 0x0A || receivedBytes[21] != 0x0D)
                {
                    return;
                }
                byte[] weightbytes = new byte[5];
                for (int i = 0; i < 5; i++)
                {
                    weightbytes[i] = receivedBytes[i];
                }
                string strweight = WinApp.Common.Tools.Utils.getASCIItoStr(WinApp.Common.Tools.Utils.ByteToHexStr(weightbytes));
                _g = Convert.ToInt32(strweight);
                // Every frame that passes the trailer check is marked stable, because no stability
                // byte is read here.
                _state = WeightStatus.Stable;
            }
            catch (Exception ex)
            {
                Log.Error("大华解析值:" + ex.Message);
            }
        }


        /// <summary>
        /// Sends the two-byte command twice with a 10 ms pause, then the five-byte sequence. If the
        /// port is null or closed, the exception is caught and logged.
        /// </summary>
        public override void Tare()
        {
            try
            {
                byte[] cmdBytes = new byte[] { 0x01, 0xFE };
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
                Thread.Sleep(10);
                cmdBytes = new byte[] { 0x01, 0xFE };
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
                byte[] post = new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 };
                serialPort.Write(post, 0, post.Length);
            }
            catch (Exception ex)
            {
                Log.Error("大华去皮:" + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same three-write pattern as Tare with different bytes, and failures are
        /// logged the same way.
        /// </summary>
        public override void Zero()
        {
            try
            {
                byte[] cmdBytes = new byte[] { 0x02, 0xFD };
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
                Thread.Sleep(10);
                cmdBytes = new byte[] { 0x02, 0xFD };
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
                byte[] post = new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 };
                serialPort.Write(post, 0, post.Length);
            }
            catch (Exception ex)
            {
                Log.Error("大华归零:" + ex.Message);
            }
        }
    }
}
