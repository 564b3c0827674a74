/*
 * Reads a serial scale through a chain of asynchronous BaseStream reads. Connect opens the port
 * with RTS enabled and starts the loop, and each completed read passes its bytes to the byte-array
 * SerialPort_DataReceived. That method assembles frames that begin 0x0A 0x0D and hands any cache
 * of 16 or more bytes to ProcessBytesData. ProcessBytesData reads five ASCII characters after the
 * header into _g. It marks the weight stable only when the value repeats the previous frame's.
 * Read returns the cached values, and Tare and Zero write two-byte commands to the port.
 */
using Serilog;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class HengDing1Impl : AbsWeight
    {
        /// <summary>
        /// Partial frame. It is replaced when a chunk starts with the header, and cleared after
        /// parsing or when its second byte is not 0x0D.
        /// </summary>
        private List<byte> cacheSerialData = new();

        private readonly List<int> receiveData = new();

        private WeightDelegate? _weightEvent;

        protected SerialPort serialPort;

        /// <summary>
        /// Weight from the previous parsed frame. It starts at 0, so a first frame reading 0 counts
        /// as stable.
        /// </summary>
        private int lastReadValue;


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
        /// RtsEnable is set before Open. The read loop starts only when the port reports open. Any
        /// exception is logged and gives false.
        /// </summary>
        public override bool Connect(string Port, int Baudrate)
        {
            try
            {
                serialPort = new SerialPort(Port, Baudrate);
                serialPort.RtsEnable = true;
                serialPort.Open();
                if (serialPort.IsOpen)
                {
                    AsyncReadSerialPort();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("衡鼎打开串口:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// One 1024-byte buffer is reused by every read in the loop. Each completion copies its
        /// bytes out before the next read is issued.
        /// </summary>
        private void AsyncReadSerialPort()
        {
            byte[] array = new byte[1024];
            SecondAsyncReadSerialPort(array);
        }

        /// <summary>
        /// Issues one BeginRead, and its callback calls this method again, so at most one read is
        /// pending at a time. When the port is null or closed, the early return leaves the callback
        /// before re-issuing, which ends the loop after Exit.
        /// </summary>
        private void SecondAsyncReadSerialPort(byte[] _buffer)
        {
            try
            {
                serialPort.BaseStream.BeginRead(_buffer, 0, _buffer.Length, delegate (IAsyncResult ar)
                {
                    try
                    {
                        // The field is copied to a local so a concurrent Exit setting it to null
                        // is not seen halfway through the checks.
                        SerialPort? port = serialPort;
                        if (port == null || !port.IsOpen)
                        {
                            return;
                        }

                        int count = port.BaseStream!.EndRead(ar);
                        byte[] receivedData = new byte[count];
                        Buffer.BlockCopy(_buffer, 0, receivedData, 0, count);
                        SerialPort_DataReceived(receivedData);
                    }
                    catch (Exception ex2)
                    {
                        Log.Error($"{ex2.Message}");
                    }

                    // Runs after a failed read as well, so one failed read does not stop reading.
                    SecondAsyncReadSerialPort(_buffer);
                }, null);
            }
            catch (Exception ex)
            {
                // If BeginRead itself throws, the error is logged and no further read is issued,
                // so the loop stops.
                Log.Error($"{ex}");
            }
        }


        /// <summary>
        /// A single-byte chunk is appended, a chunk starting 0x0A 0x0D replaces the cache, and
        /// other chunks are appended. For example, [0A] then [0D 20 …] builds a valid start. A
        /// chunk [31 32 …] arriving on an empty cache has 0x32 at index 1 and is discarded.
        /// </summary>
        private void SerialPort_DataReceived(byte[] data)
        {
            try
            {
                // The hex text for the debug log is built before the empty check, so empty chunks
                // are logged too.
                string _weight = BitConverter.ToString(data).Replace('-', ' ');
                Log.Debug("Weight " + _weight);
                if (data.Length == 0)
                {
                    return;
                }

                if (data.Length == 1)
                {
                    cacheSerialData.AddRange(data);
                }
                else if (data[0] == 0x0A && data[1] == 0x0D)
                {
                    cacheSerialData = data.ToList();
                }
                else
                {
                    cacheSerialData.AddRange(data);
                }

                // Only the second byte is checked here. A cache of one byte passes until more data
                // arrives.
                if (cacheSerialData.Count > 1 && cacheSerialData[1] != 0x0D)
                {
                    cacheSerialData.Clear();
                    return;
                }

                if (cacheSerialData.Count >= 16)
                {
                    ProcessBytesData(cacheSerialData.ToArray());
                    cacheSerialData.Clear();
                }
            }
            catch (Exception ex)
            {
                Log.Error("衡鼎解析错误:" + ex.Message);
            }
        }

        /// <summary>
        /// If the port was never opened or Exit already ran, the field is null. The resulting
        /// exception is caught and logged.
        /// </summary>
        public override void Exit()
        {
            try
            {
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
                Log.Error("衡鼎退出:" + ex.Message);
            }
        }


        public override bool Read(ref WeightStatus stable, ref int g)
        {
            g = _g;
            stable = _state;
            return true;
        }

        /// <summary>
        /// Reads up to 32 bytes. A chunk whose buffer starts with the header replaces the cache.
        /// Other chunks are kept only after a frame has begun, so bytes before the first header are
        /// dropped.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = (SerialPort)sender;
            if (this.serialPort.IsOpen)
            {
                try
                {
                    byte[] data = new byte[32];
                    int bytesRead = serialPort.Read(data, 0, data.Length);
                    List<byte> cur = data.ToList().GetRange(0, bytesRead);
                    if (data[0] == 0x0A && data[1] == 0x0D)
                    {
                        cacheSerialData = cur;
                    }
                    else if (cacheSerialData.Count >= 1)
                    {
                        cacheSerialData.AddRange(cur);
                    }

                    if (cacheSerialData.Count >= 16)
                    {
                        ProcessBytesData(cacheSerialData.ToArray());
                        cacheSerialData.Clear();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("衡鼎解析错误:" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Bytes 2 to 6 are parsed as invariant-culture text, and a failed parse gives 0. For
        /// example, "012.5" gives 12.5, which the cast truncates to 12. A short array just yields
        /// fewer characters and does not throw.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                byte[] weightSegment = receivedBytes.Skip(2).Take(5).ToArray();
                double.TryParse(System.Text.Encoding.ASCII.GetString(weightSegment), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var v);
                _g = (int)v;
                if (lastReadValue != _g)
                {
                    _state = WeightStatus.Unstable;
                }
                else
                {
                    _state = WeightStatus.Stable;
                }

                lastReadValue = _g;
            }
            catch (Exception ex)
            {
                Log.Error("衡鼎解析错误:" + ex.Message);
            }
        }


        /// <summary>
        /// If Connect has not opened the port, the write throws and the error is logged.
        /// </summary>
        public override void Tare()
        {
            try
            {
                byte[] cmdBytes = new byte[] { 0xFF, 0x0B }; // 0x0B是去皮指令
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
            }
            catch (Exception ex)
            {
                Log.Error("衡鼎去皮:" + ex.Message);
            }
        }

        public override void Zero()
        {
            try
            {
                byte[] cmdBytes = new byte[] { 0xFF, 0x0A }; // 0x0A清零指令
                serialPort.Write(cmdBytes, 0, cmdBytes.Length);
            }
            catch (Exception ex)
            {
                Log.Error("衡鼎归零:" + ex.Message);
            }
        }
    }
}
