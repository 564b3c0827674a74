/*
 * Reads the same 55 AA frame protocol as JuLongDouble, but owns its SerialPort directly. Connect
 * opens the port, and DataReceived runs on the port's event thread, building frames in _buffer.
 * Each decoded frame updates WeightValue and _state. Callers poll Read for those values because
 * WeightEvent is never raised here. Connect must succeed before Exit or Zero, which use
 * _serialPort.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern;

public class JuLongImpl : AbsWeight
{
    private List<byte> _buffer = new();
    private SerialPort _serialPort;
    
    public override event WeightDelegate WeightEvent;

    public override bool Connect(string Port, int Baudrate)
    {
        try
        {
            // Only the port name and baud rate are set; all other port settings keep the
            // SerialPort defaults.
            _serialPort = new SerialPort(Port, Baudrate);
            // The handler is attached before Open so no incoming data is missed.
            _serialPort.DataReceived += _serialPort_DataReceived;
            _serialPort.Open();
            return true;
        }
        catch (Exception e)
        {
            Log.Error("组装称Connect失败:" + e);
            return false;
        }
    }

    private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        if (_serialPort.IsOpen)
        {
            // Only the bytes available at this moment are read, so a frame may arrive over several
            // events.
            var  numBytes  = _serialPort.BytesToRead;
            var  bb  = new byte[numBytes];
            _serialPort.Read(bb, 0, numBytes);
            Log_FrameReceived( bb);
        }
    }
    
    private void Log_FrameReceived(byte[] arg2)
    {
        if (arg2.Length == 0)
        {
            return;
        }

        if (arg2.Length == 1) {
            _buffer.AddRange(arg2);
        }
        else if (arg2[0] == 0x55 && arg2[1] == 0xAA)
        {
            // A chunk that starts 55 AA begins a new frame and discards any partial one.
            _buffer = arg2.ToList();
        }
        else
        {
            _buffer.AddRange(arg2);
        }

        // A buffer whose second byte is not 0xAA is thrown away.
        if (_buffer.Count > 1 && _buffer[1]!= 0xAA)
        {
            _buffer.Clear();
            return;
        }

        if (_buffer.Count >= 10)
        {
            // The whole buffer is decoded once it reaches 10 bytes, and then it is cleared.
            ProcessBytesData(_buffer.ToArray());
            _buffer.Clear();
        }
    }

    /// <summary>
    ///  解析接收到的字节数组
    /// </summary>
    /// <param name="receivedBytes"></param>
    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            var statusByte = receivedBytes[4];
            _state = (statusByte & 0x01) != 0 ? WeightStatus.Stable : WeightStatus.Unstable;
            // Bytes 5..8 are reversed; the uint16 uses the original bytes 8 (low) and 7 (high). For
            // example, 00 00 01 F4 gives 500.
            var weightBytes = receivedBytes.Skip(5).Take(4).ToArray();
            Array.Reverse(weightBytes);
            var weight = BitConverter.ToUInt16(weightBytes);
            // If the high bit of byte 5 is set, the value is negated; for example 80 00 01 F4
            // gives -500.
            WeightValue = (receivedBytes[5] & 0x80) == 0x80  ? int.Parse("-" + weight) : weight;
        }
        catch (Exception ex)
        {
            Log.Error($"处理聚龙称重仪帧异常-{ex.Message}");
        }
    }

    public override void Exit()
    {
        _serialPort.Close();
    }

    public override bool Read(ref WeightStatus stable, ref int g)
    {
        // Returns the last decoded values and always returns true. Before any frame arrives, these
        // are 0 and the default status.
        stable = _state;
        g = WeightValue;
        return true;
    }

    public override void Zero()
    {
        // A fixed command frame that uses the same 55 AA header as the incoming frames.
        var attachBytes = new byte[] { 0x55, 0xAA, 0x02, 0x04, 0x06 };
        _serialPort.Write(attachBytes, 0, attachBytes.Length);
    }
}
