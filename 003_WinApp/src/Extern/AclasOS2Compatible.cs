/*
 * Drives a scale over a serial port. Connect opens the port and starts a self-rearming
 * asynchronous read loop. Each chunk it reads is optionally copied to a second, virtual serial
 * port, then collected into 16-byte frames that begin with 0x01 0x02. Each frame is decoded into a
 * WeightStatus and a signed integer weight, stored in the shared _state and WeightValue fields,
 * and handed out by Read. Tare and Zero write fixed command bytes to the same port, and Exit
 * closes both ports.
 */
using Serilog;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using NORVANOR.Common.Enums;
using WinApp.Class;

namespace WinApp.Extern;

public class AclasOS2Compatible : AbsWeight
{
    private WeightDelegate ? _weightEvent;
    private SerialPort? _serialPortCom;
    private SerialPort? _serialPortClientCom;
    /// <summary>
    /// Holds the bytes of the frame being assembled across reads. It is replaced when a chunk
    /// starts with 0x01 0x02, and cleared after a frame is decoded or when byte 1 is not 0x02.
    /// </summary>
    private List<byte> _dataBytes = new();
    public override event WeightDelegate? WeightEvent
    {
        add { _weightEvent += value; }
        remove { _weightEvent -= value; }
    }
    public override bool Connect(string Port, int Baudrate)
    {
        try
        {
            try
            {
                // The mirror port is opened when the virtual-port setting is on or ErpHandlerType
                // is 7. The same condition gates mirroring in the read callback and closing in
                // Exit. A failure here is only logged, so the scale port below is still opened.
                if (Settings.Instance.IsUsingVirtualSerialPort == true || Settings.Instance.ErpHandlerType == 7)
                {
                    _serialPortClientCom = new SerialPort(Settings.Instance.SyPosPort, 9600, Parity.None, 8, StopBits.One);
                    _serialPortClientCom.Open();
                    Log.Information($"虚拟串口：{_serialPortClientCom.IsOpen}");
                }
            }
            catch (Exception e)
            {
                Log.Error($"打开虚拟串口[{Settings.Instance.SyPosPort}]异常，异常信息：{e}");
            }
            _serialPortCom = new SerialPort(Port, Baudrate);
            _serialPortCom.RtsEnable = true; //初始将 RTS 置为低
            _serialPortCom.Open();
            // Reading starts only if the port reports open. Connect returns true in either case,
            // and returns false only when constructing or opening the port throws.
            if (_serialPortCom.IsOpen)
            {
                InitAsyncReceive();
            }

            return true;
        }
        catch (Exception e)
        {
            Log.Error($"串口连接出错：{e}");
            return false;
        }
    }
    private void InitAsyncReceive()
    {
        // One 1024-byte buffer is reused by every read of the loop, which is why each callback
        // copies out the bytes it received.
        var singleRecBuffer = new byte[1024]; //数据缓存
        AsyncReceiveData(singleRecBuffer);
    }

    private void AsyncReceiveData(byte[] singleRecBuffer)
    {
        try
        {
            if (_serialPortCom == null)
            {
                return;
            }
            // Each completed read rearms itself by calling AsyncReceiveData again with the same
            // buffer, so the loop keeps running after every chunk.
            _serialPortCom.BaseStream.BeginRead(singleRecBuffer, 0, singleRecBuffer.Length, (ar) =>
            {
                try
                {
                    // Returning here without rearming ends the loop once the port has been closed,
                    // as Exit does.
                    if (!_serialPortCom.IsOpen) return;
                    var bytesToRead = _serialPortCom.BaseStream.EndRead(ar);
                    var receivedBytes = new byte[bytesToRead];
                    // Only the bytes actually read are copied, because the shared buffer is
                    // overwritten by the next read.
                    Buffer.BlockCopy(singleRecBuffer, 0, receivedBytes, 0, bytesToRead);
                    if (Settings.Instance.IsUsingVirtualSerialPort == true || Settings.Instance.ErpHandlerType == 7)
                    {
                        try
                        {
                            // The raw chunk is forwarded before parsing, so the mirror port also
                            // gets bytes that the frame logic later discards.
                            _serialPortClientCom?.Write(receivedBytes, 0, bytesToRead);
                        }
                        catch (Exception mirrorEx)
                        {
                            Log.Error($"虚拟串口写入出错：{mirrorEx.Message}");
                        }
                    }
                    HandleReceivedData(receivedBytes); // 处理接收到的完整区块
                }
                catch (System.IO.IOException ioEx)
                {
                    // An I/O error is only logged, and the read is still rearmed below.
                    Log.Error(ioEx.Message);
                }
                AsyncReceiveData(singleRecBuffer);
            }, null);
        }
        catch (Exception e)
        {
            Log.Error($"监听串口出错: {e}");
        }
    }

    private void HandleReceivedData(byte[] receivedBytes)
    {
        var receivedData = BitConverter.ToString(receivedBytes).Replace('-', ' ');
        Log.Debug("[Serial] recdata ->" + receivedData);

        if (receivedBytes.Length == 0)
        {
            return;
        }
        // Single-byte chunks are always appended. A frame split as [01] then [02 ...] is therefore
        // joined back, since the second chunk does not start with 01 02 and is appended as well.
        if (receivedBytes.Length == 1)
        {
            _dataBytes.AddRange(receivedBytes);
        }
        else if (receivedBytes[0] == 0x01 && receivedBytes[1] == 0x02)
        {
            // A chunk beginning 01 02 starts a new frame and discards any partial frame still
            // pending.
            _dataBytes = receivedBytes.ToList();
        }
        else
        {
            _dataBytes.AddRange(receivedBytes);
        }

        // Once two or more bytes are held, byte 1 must be 0x02; otherwise everything is dropped
        // and assembly waits for a new frame. A lone 0x01 passes this check.
        if (_dataBytes.Count > 1 && _dataBytes[1] != 0x02)
        {
            _dataBytes.Clear();
            return;
        }
        // Example: a 10-byte chunk starting 01 02 followed by a 6-byte chunk reaches 16 and is
        // decoded. If one chunk brings more than 16 bytes, the whole buffer is decoded and
        // cleared, so bytes past the frame are not carried over.
        if (_dataBytes.Count >= 16)
        {
            ProcessBytesData(_dataBytes.ToArray());
            _dataBytes.Clear();
        }
    }
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        // Returns the values left by the most recently decoded frame and always reports success.
        stable = _state;
        g = WeightValue;
        return true;
    }

    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            // Frame layout used here: byte 2 is the state letter, byte 3 the sign character, and
            // bytes 4 to 9 the weight as ASCII text. An out-of-range index throws and is caught
            // below.
            var state = (char)receivedBytes[2];
            var symbol = (char)receivedBytes[3];

            // 'F' maps to Error when the sign is '-' and to Overflow otherwise. Any letter other
            // than F, U or S maps to Under.
            _state = state switch
            {
                'F' => symbol == '-' ? WeightStatus.Error : WeightStatus.Overflow,
                'U' => WeightStatus.Unstable,
                'S' => WeightStatus.Stable,
                _ => WeightStatus.Under,
            };
            var gramsArray = receivedBytes.Skip(4).Take(6).ToArray();
            // If the text does not parse, WeightValue keeps its previous value while _state has
            // already been updated.
            if (double.TryParse(Encoding.ASCII.GetString(gramsArray), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var g))
            {
                // The number is scaled by 1000 and rounded. Example: "01.234" gives 1234, which
                // becomes -1234 when the sign is '-'.
                WeightValue = (int)Math.Round(g * 1000);
                if (symbol == '-')
                {
                    WeightValue = -WeightValue;
                }
            }
            Log.Debug($"sg-> A6:{WeightValue},state:{_state},{state},{symbol}");
        }
        catch (Exception e1)
        {
            Log.Information($"[Weight Client]{e1.Message}");
        }
    }

    public override void Exit()
    {
        try
        {
            // The mirror port is closed under the same condition used to open it; the
            // null-conditional calls cover the case where it was never created.
            if (Settings.Instance.IsUsingVirtualSerialPort == true || Settings.Instance.ErpHandlerType == 7)
            {
                _serialPortClientCom?.Close();
                _serialPortClientCom?.Dispose();
            }
            if (_serialPortCom == null)
            {
                return;
            }
            // RTS is set back to false before the port is closed and disposed.
            _serialPortCom.RtsEnable = false;
            _serialPortCom.Close();
            _serialPortCom.Dispose();
        }
        catch (Exception e)
        {
            Log.Error("关闭端口出错" + e.Message);
        }
    }

    public override void Tare()
    {
        try
        {
            if (_serialPortCom == null)
            {
                return;
            }
            // Writes 01 FE twice, 10 ms apart, then a fixed five-byte command. The sleep blocks
            // the calling thread.
            byte[] dataBuffer2 = { 0x01, 0xFE };
            _serialPortCom.Write(dataBuffer2, 0, dataBuffer2.Length);
            Thread.Sleep(10);
            dataBuffer2 = new byte[] { 0x01, 0xFE };
            _serialPortCom.Write(dataBuffer2, 0, dataBuffer2.Length);

            byte[] dataBuffer = { 0x3C, 0x54, 0x4B, 0x3E, 0x09 };
            _serialPortCom.Write(dataBuffer, 0, dataBuffer.Length);
        }
        catch (Exception e)
        {
            Log.Error("发送商户命令出错" + e.Message);
        }
    }

    public override void Zero()
    {
        try
        {
            if (_serialPortCom == null)
            {
                return;
            }

            // Sends a fixed five-byte command, waits 300 ms, then sends 02 FD twice 10 ms apart.
            // The caller is blocked for about 310 ms in total.
            byte[] dataBuffer = { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 };
            _serialPortCom.Write(dataBuffer, 0, dataBuffer.Length);
            Thread.Sleep(300);
            dataBuffer = new byte[] { 0x02, 0xFD };
            _serialPortCom.Write(dataBuffer, 0, dataBuffer.Length);

            Thread.Sleep(10);
            dataBuffer = new byte[] { 0x02, 0xFD };
            _serialPortCom.Write(dataBuffer, 0, dataBuffer.Length);
            Log.Error($"zero!!");
        }
        catch (Exception e)
        {
            Log.Error("发送置零命令出错" + e.Message);
        }
    }
}
