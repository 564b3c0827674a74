/*
 * Reads the same 26-byte frame format as NiKeSiDouble, but from a SerialPort it opens itself.
 * DataReceived drains the port into OnNotifyRealTime, which assembles frames, and ProcessBytesData
 * stores status and weight in the inherited _state and _g fields. Callers poll Read for the cached
 * values. Zero writes a fixed command to the same port, so Connect must have succeeded first.
 */
using System.Globalization;
using System.IO.Ports;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class NiKeSiImpl : AbsWeight
{
    private List<byte> _frame = new();
    private WeightDelegate? _eventHandlers;
    private SerialPort? _serialPort;

    public override event WeightDelegate? WeightEvent
    {
        add
        {
            WeightDelegate? xxxDelegate;
            WeightDelegate? xxxDelegate1 = _eventHandlers;
            do
            {
                xxxDelegate = xxxDelegate1;
                var xxxDelegate2 = (WeightDelegate)Delegate.Combine(xxxDelegate, value);
                xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
            } while (xxxDelegate1 != xxxDelegate);
        }
        remove
        {
            WeightDelegate? xxxDelegate;
            WeightDelegate? xxxDelegate1 = _eventHandlers;
            do
            {
                xxxDelegate = xxxDelegate1;
                var xxxDelegate2 = (WeightDelegate)Delegate.Remove(xxxDelegate, value);
                xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
            } while (xxxDelegate1 != xxxDelegate);
        }
    }

    public override bool Connect(string Port, int Baudrate)
    {
        try
        {
            // Uses the given port name and baud rate, with SerialPort defaults for the rest: 8
            // data bits, no parity and one stop bit.
            _serialPort = new SerialPort(Port, Baudrate);
            _serialPort.DataReceived += OnDataReceived;
            _serialPort.Open();
            return true;
        }
        catch (Exception e)
        {
            Log.Error($"串口设备打开失败: {e}");
            return false;
        }
    }

    private void OnDataReceived(object? s, SerialDataReceivedEventArgs a)
    {
        // SerialPort raises DataReceived on a secondary thread. Each call reads exactly
        // BytesToRead bytes, which may be part of a frame or more than one frame.
        if (_serialPort.IsOpen)
        {
            var count = _serialPort.BytesToRead;
            byte[] buffer = new byte[count];
            _serialPort.Read(buffer, 0, count);
            // 处理接收到的数据
            OnNotifyRealTime(buffer);
        }
    }


    /// <summary>
    /// A chunk that starts with 0x01 0x02 replaces the buffer, and other chunks are appended. A
    /// buffer whose second byte is not 0x02 is dropped. A buffer of 26 or more bytes is decoded and
    /// then cleared.
    /// </summary>
    private void OnNotifyRealTime(byte[] bytes)
    {
        if (bytes.Length == 0) return;
        if (bytes.Length == 1)
        {
            _frame.AddRange(bytes);
        }
        else
        {
            if (bytes[0] == 0x01 && bytes[1] == 0x02)
            {
                _frame = bytes.ToList();
            }
            else
            {
                _frame.AddRange(bytes);
            }
        }

        if (_frame.Count > 1 && _frame[1] != 0x02)
        {
            _frame.Clear();
            return;
        }

        if (_frame.Count >= 26)
        {
            ProcessBytesData(_frame.ToArray());
            _frame.Clear();
        }
    }

    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            // Bit 0 of byte 13 selects Stable or Unstable.
            var statusByte = receivedBytes[13];
            _state = (statusByte & 0x01) == 0x01 ? WeightStatus.Stable : WeightStatus.Unstable;
            string? value = string.Empty;

            // Bytes 15 to 20 hold the signed weight in kilograms, for example "-1.250" gives -1250 g.
            var weightBytes = receivedBytes.Skip(15).Take(6).ToArray();
            value += System.Text.Encoding.ASCII.GetString(weightBytes);
            // On a parse failure, _g keeps its previous value.
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight))
            {
                _g = (int)Math.Round(weight * 1000);
            }
        }
        catch (Exception e)
        {
            Log.Error("7oF74 " + e.Message);
        }
    }

    /// <summary>
    /// Closing ends reception, so Read keeps returning the last cached values afterwards.
    /// </summary>
    public override void Exit()
    {
        _serialPort.Close();
    }

    /// <summary>
    /// No port access: returns the last decoded values and always returns true.
    /// </summary>
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        g = _g;
        stable = _state;
        return true;
    }

    public override void Zero()
    {
        // Fixed five-byte command written as it is. No reply is read here; any answer arrives
        // through DataReceived and passes through the frame logic.
        byte[] array = [0x7E, 0x00, 0xE4, 0x9A, 0x7F];
        _serialPort.Write(array, 0, array.Length);
    }
}
