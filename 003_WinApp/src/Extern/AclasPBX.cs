/*
 * Two scale drivers read a serial protocol whose frames start with bytes 0x01, 0x02 and carry a
 * status character at offset 2, a sign character at offset 3 and an ASCII weight at offsets 5–9.
 * AclasPBX owns its serial port. Connect opens it and starts an asynchronous read loop that
 * re-arms itself, and Dispatching rebuilds frames of at least 16 bytes from the chunks it reads.
 * ProcessBytesData turns each frame into the cached _state and WeightValue, which callers poll
 * with Read. AclasPBX can mirror every raw chunk to a second, virtual port, and it sends tare and
 * zero commands on the scale port. AclasPBXDouble applies the same reassembly and parsing to
 * timestamped chunks and pushes the values to WeightEvent subscribers instead of being polled.
 */
using Interop.hhdspmcLib;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using NORVANOR.Common.Enums;
using WinApp.Class;
using WinApp.Common;

namespace WinApp.Extern
{
    public class AclasPBX : AbsWeight
    {
        /// <summary>
        /// Holds the combined subscriber list behind WeightEvent; the accessors below swap it
        /// without a lock.
        /// </summary>
        private WeightDelegate _weightHandle;
        /// <summary>
        /// Opened only when the virtual-port setting is on or ErpHandlerType is 7; it then receives
        /// a copy of every raw chunk read from the scale.
        /// </summary>
        private SerialPort spVirtual;
        /// <summary>
        /// The scale's own port, used by reading, tare and zero; Read, Tare, Zero and Exit return
        /// early while it is null.
        /// </summary>
        private SerialPort _serialPort;
        public override event WeightDelegate WeightEvent
        {
            // Lock-free subscribe: combine the value with a snapshot and publish only if
            // _weightHandle still equals that snapshot. If another thread changed it meanwhile,
            // CompareExchange returns the newer list and the loop retries with it, so no
            // concurrent subscription is lost.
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
            // Same compare-and-swap retry as add, applying Delegate.Remove to the current
            // snapshot.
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
        /// Returns false only when opening the scale port, or a step after it, throws. A failure to
        /// open the virtual port is logged and swallowed by the inner try, so the scale still
        /// connects.
        /// </summary>
        public override bool Connect(string Port, int Baudrate)
        {
            try
            {
                try
                {
                    if (Settings.Instance.IsUsingVirtualSerialPort || Settings.Instance.ErpHandlerType == 7)
                    {
                        // Always 9600 baud, no parity, 8 data bits and one stop bit on the
                        // configured SyPosPort, whatever Baudrate is passed for the scale.
                        spVirtual = new SerialPort(Settings.Instance.SyPosPort, 9600, Parity.None, 8, StopBits.One);
                        spVirtual.Open();
                        Serilog.Log.Information($"创建秤载虚拟串口:{spVirtual.IsOpen}");
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"创建秤载虚拟串口{Settings.Instance.SyPosPort}失败：{ex}");
                }

                _serialPort = new SerialPort(Port, Baudrate);
                // RTS is raised before opening and lowered again in Exit.
                _serialPort.RtsEnable = true;
                _serialPort.Open();
                if (_serialPort.IsOpen)
                {
                    // Arms the receive loop once; after this, each read callback starts the next
                    // read itself.
                    Read1();
                }
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error($"连接秤载板失败：{ex}");
                return false;
            }
        }

        private void Read1()
        {
            // One 1024-byte buffer is reused by every read in the loop. Each callback copies its
            // received bytes out before the next read overwrites the buffer.
            byte[] buffer = new byte[1024];
            Read(buffer);
        }
        private void Read(byte[] buf)
        {
            try
            {
                if (_serialPort == null) return;
                // BeginRead returns immediately and the lambda runs when the read completes, so
                // each pass of the loop is started by the previous callback instead of a blocking
                // loop.
                _serialPort.BaseStream.BeginRead(buf, 0, buf.Length, ar =>
                {
                    try
                    {
                        // 尝试结束读取，如果端口已关闭，这里会抛出异常
                        if (!_serialPort.IsOpen) return;

                        // Returning above without calling Read again is what ends the loop once
                        // Exit has closed the port. read is the number of bytes in this chunk,
                        // which may be part of a frame or more than one frame.
                        int read = _serialPort.BaseStream.EndRead(ar);
                        byte[] bytNew = new byte[read];
                        Buffer.BlockCopy(buf, 0, bytNew, 0, read);
                        if (Settings.Instance.IsUsingVirtualSerialPort || Settings.Instance.ErpHandlerType == 7)
                        {
                            if (spVirtual != null && spVirtual.IsOpen)
                            {
                                // The chunk is forwarded unchanged, before any framing, so the
                                // virtual port sees exactly the bytes the scale sent.
                                spVirtual.Write(bytNew, 0, read);
                            }
                        }
                        Dispatching(bytNew);
                    }
                    catch (IOException e)
                    {
                        Serilog.Log.Error(e.Message);
                    }

                    // Re-arming after the catch keeps reception running after an IOException, and
                    // passing the same buffer avoids an allocation per read.
                    Read(buf);
                }, null);
            }
            catch (Exception ex)
            {
                // If starting a read throws, no further read is armed and reception stops until
                // Connect runs again.
                Serilog.Log.Error($"启动异步读取失败：{ex}");
            }
        }

        /// <summary>
        /// Collects chunks until a frame is complete; Dispatching replaces the whole list when a
        /// chunk starts with a new frame header.
        /// </summary>
        private List<byte> _receive = new List<byte>();
        /// <summary>
        /// A chunk starting 0x01, 0x02 discards any pending bytes and starts a new frame, and other
        /// chunks are appended. Once 16 or more bytes are held, the buffer is parsed and cleared.
        /// Example: chunks of 6 bytes (starting 01 02) and then 10 bytes give 6 and then 16 bytes,
        /// so the second chunk triggers ProcessBytesData.
        /// </summary>
        private void Dispatching(byte[] bytes)
        {
            // 将接收到的字节数组转换为十六进制字符串
            string hex = BitConverter.ToString(bytes)
                .Replace('-', ' '); // 使用空格分隔每个字节

            // 输出十六进制字符串
            Serilog.Log.Debug("接收到的数据（十六进制）: " + hex);
            if (bytes.Length == 0)
            {
                return;
            }
            else if (bytes.Length == 1)
            {
                // Single bytes get their own branch because the header test below reads bytes[1].
                // A lone 0x01 followed by a chunk starting with 0x02 still forms a valid header by
                // appending.
                _receive.AddRange(bytes);
            }
            else if (bytes[0] == 0x01 && bytes[1] == 0x02)
            {
                _receive = bytes.ToList(); 
            }
            else
            {
                _receive.AddRange(bytes);
            }
            // Out-of-sync guard: a buffer of two or more bytes whose second byte is not 0x02
            // cannot be a frame. It is dropped, and reception waits for the next header.
            if (_receive.Count > 1 && _receive[1] != 0x02)
            {
                _receive.Clear();
                return;
            }
            if (_receive.Count >= 16)
            {
                // The buffer can hold more than 16 bytes when a chunk overshoots. Parsing reads
                // fixed offsets from its start, and the surplus bytes are cleared along with it.
                ProcessBytesData(_receive.ToArray());
                _receive.Clear();
            }
        }
        /// <summary>
        /// Returns the values last stored by ProcessBytesData without touching the port, and always
        /// returns true. Before the first frame is parsed it reports whatever those fields already
        /// held.
        /// </summary>
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            stable = _state;
            g = WeightValue;
            return true;
        }

        /// <summary>
        /// Only a '-' at offset 3 has any effect. Status mapping: 'F' with '-' gives Under, 'F'
        /// otherwise gives Stable, 'U' gives Unstable, 'S' gives Stable, and any other character
        /// gives Under.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                var s = (char)receivedBytes[2];
                var c = (char)receivedBytes[3];
                WeightStatus weightStatus;
                switch (s)
                {
                    case 'F':
                        weightStatus = c == '-' ? WeightStatus.Under : WeightStatus.Stable;
                        break;
                    case 'U':
                        weightStatus = WeightStatus.Unstable;
                        break;
                    case 'S':
                        weightStatus = WeightStatus.Stable;
                        break;
                    default:
                        weightStatus = WeightStatus.Under;
                        break;
                }
                _state = weightStatus;

                // The ASCII text is multiplied by 1000 and rounded: "1.234" becomes 1234, or -1234
                // with a '-' sign. If the text does not parse, WeightValue keeps its previous
                // value although _state has already changed.
                var weightBytes = receivedBytes.Skip(5).Take(5).ToArray();
                if (double.TryParse(System.Text.Encoding.ASCII.GetString(weightBytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double weightValue))
                {
                    WeightValue = (int)Math.Round(weightValue * 1000);
                    if (c == '-')
                    {
                        WeightValue = -WeightValue;
                    }
                }
                Serilog.Log.Debug($"业务平台读取到数据：{WeightValue},状态：{_state},{s},{c}");
            }
            catch (Exception ex)
            {
                Serilog.Log.Information("处理秤重量数据出错:" + ex.Message);
            }
        }

        /// <summary>
        /// Closes the virtual port only under the same settings condition that opened it, then
        /// lowers RTS and closes the scale port. Closing the scale port lets the read loop's IsOpen
        /// check end the loop.
        /// </summary>
        public override void Exit()
        {
            try
            {
                if (Settings.Instance.IsUsingVirtualSerialPort || Settings.Instance.ErpHandlerType == 7)
                {
                    spVirtual?.Close();
                    spVirtual?.Dispose();
                }
                if (_serialPort == null)
                {
                    return;
                }
                _serialPort.RtsEnable = false;
                _serialPort.Close();
                _serialPort.Dispose();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(@"释放秤串口资源错误："+e.Message);
            }
        }

        /// <summary>
        /// Writes the pair 0x01, 0xFE twice, 10 ms apart, then the text command. The Sleep blocks
        /// the calling thread for that gap.
        /// </summary>
        public override void Tare()
        {
            try
            {
                if (_serialPort == null) return;
                byte[] data = { 0x01, 0xFE };
                _serialPort.Write(data, 0, data.Length);
                System.Threading.Thread.Sleep(10);
                data = new byte[] { 0x01, 0xFE };
                _serialPort.Write(data, 0, data.Length);
                byte[] message = { 0x3C, 0x54, 0x4B, 0x3E, 0x09 }; // <TK>\t
                _serialPort.Write(message, 0, message.Length);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(@"秤去皮功能错误：" + e.Message);
            }
        }

        /// <summary>
        /// Runs in the opposite order to Tare. The text command goes first, then after 300 ms the
        /// pair 0x02, 0xFD is written twice, 10 ms apart, so the caller is blocked for about 310
        /// ms.
        /// </summary>
        public override void Zero()
        {
            try
            {
                if (_serialPort == null) return;
                byte[] message = { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 }; // <ZK>\t
                _serialPort.Write(message, 0, message.Length);
                System.Threading.Thread.Sleep(300);
                byte[] data = { 0x02, 0xFD };
                _serialPort.Write(data, 0, data.Length);
                System.Threading.Thread.Sleep(10);
                data = new byte[] { 0x02, 0xFD };
                _serialPort.Write(data, 0, data.Length);
                // 记录成功的日志消息
                Serilog.Log.Error("执行完调零！");
            }
            catch (Exception e)
            {
                // 记录任何发生的错误
                Serilog.Log.Error("秤调零错误：" + e.Message);
            }
        }

    }

    public class AclasPBXDouble : AbsWeight
    {
        private WeightDelegate _weightHandle;
        /// <summary>
        /// Same compare-and-swap subscription as AclasPBX.WeightEvent; here Dispatching invokes the
        /// stored delegate.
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
                    weightHandle = System.Threading.Interlocked.CompareExchange(ref _weightHandle, weightDelegate1, weightDelegate);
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
                    weightHandle = System.Threading.Interlocked.CompareExchange(ref _weightHandle, weightDelegate1, weightDelegate);
                }
                while ((object)weightHandle != (object)weightDelegate);
            }
        }

        /// <summary>
        /// Disconnects the shared AppVariables.Monitor rather than a port owned by this class;
        /// errors are logged, not rethrown.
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
        /// Uses the same reassembly rules as AclasPBX.Dispatching and ignores timestamp. After each
        /// chunk that passes the checks, subscribers get the current WeightValue and _state even if
        /// no frame completed, so one reading can be raised several times. An empty or out-of-sync
        /// chunk returns without raising the event.
        /// </summary>
        private void Dispatching(DateTime timestamp, byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return;
            }
            else if (bytes.Length == 1)
            {
                _receive.AddRange(bytes);
            }
            else if (bytes[0] == 0x01 && bytes[1] == 0x02)
            {
                _receive = bytes.ToList();
            }
            else
            {
                _receive.AddRange(bytes);
            }
            if (_receive.Count > 1 && _receive[1] != 0x02)
            {
                _receive.Clear();
                return;
            }
            if (_receive.Count >= 16)
            {
                ProcessBytesData(_receive.ToArray());
                _receive.Clear();
            }
            _weightHandle?.Invoke(WeightValue, _state);
        }

        /// <summary>
        /// Same offsets, status mapping and scaling as AclasPBX.ProcessBytesData; parse errors are
        /// logged at Error level here.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                var s = (char)receivedBytes[2];
                var c = (char)receivedBytes[3];
                WeightStatus weightStatus;
                switch (s)
                {
                    case 'F':
                        weightStatus = c == '-' ? WeightStatus.Under : WeightStatus.Stable;
                        break;
                    case 'U':
                        weightStatus = WeightStatus.Unstable;
                        break;
                    case 'S':
                        weightStatus = WeightStatus.Stable;
                        break;
                    default:
                        weightStatus = WeightStatus.Under;
                        break;
                }
                _state = weightStatus;

                var weightBytes = receivedBytes.Skip(5).Take(5).ToArray();
                if (double.TryParse(System.Text.Encoding.ASCII.GetString(weightBytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double weightValue))
                {
                    WeightValue = (int)Math.Round(weightValue * 1000);
                    if (c == '-')
                    {
                        WeightValue = -WeightValue;
                    }
                }
                Serilog.Log.Debug($"业务平台读取到数据：{WeightValue},状态：{_state},{s},{c}");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("处理秤重量数据出错:" + ex.Message);
            }
        }
    }
}
