/*
 * Assembles 26-byte frames from chunks that a SerialMonitor delivers, decodes status and weight
 * into the inherited _state and _g fields, and raises WeightEvent with them. Connect passes
 * OnNotifyRealTime to StartMonitoring. _frame keeps a partial frame across callbacks, and Read
 * returns whatever was last decoded. Exit disconnects the monitor held in AppVariables.
 */
using System.Globalization;
using System.Collections.Generic;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern;

public class NiKeSiDouble : AbsWeight
{
    private readonly List<byte> _rawBuffer = new();
    private WeightDelegate? _eventHandlers;
    /// <summary>
    /// Current partial frame. A frame starts with 0x01 0x02 and is decoded once it has at least 26
    /// bytes.
    /// </summary>
    private List<byte> _frame = new();

    public override event WeightDelegate? WeightEvent
    {
        add
        {
            // Lock-free add and remove: each retries until CompareExchange stores the new list
            // over an unchanged field.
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

    public override void Exit()
    {
        try
        {
            AppVariables.Monitor?.Disconnect();
        }
        catch (Exception e)
        {
            Log.Error($"关闭监听器失败:{e}");
        }
    }

    /// <summary>
    /// Returns the last decoded values without any I/O, and always returns true. Before the first
    /// frame, it returns whatever the fields held initially.
    /// </summary>
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        g = _g;
        stable = _state;
        return true;
    }

    public override WeightType GetWeightType()
    {
        return WeightType.Double;
    }

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, OnNotifyRealTime);

    private void OnNotifyRealTime(DateTime dateTime, byte[] bytes)
    {
        try
        {
            Log.Debug(BitConverter.ToString(bytes));
            // Empty chunks are ignored. A single byte is always appended, because a lone byte
            // cannot be checked for the 0x01 0x02 start.
            if (bytes.Length == 0) return;
            if (bytes.Length == 1)
            {
                _frame.AddRange(bytes);
            }
            else
            {
                // A chunk beginning with 0x01 0x02 replaces the buffer and starts a new frame. Any
                // other chunk is appended to whatever is buffered.
                if (bytes[0] == 0x01 && bytes[1] == 0x02)
                {
                    _frame = bytes.ToList();
                }
                else
                {
                    _frame.AddRange(bytes);
                }
            }

            // Discards the buffer when its second byte is not 0x02, so stray bytes cannot grow a
            // frame. A single buffered byte is kept until the next chunk makes the check possible.
            if (_frame.Count > 1 && _frame[1] != 0x02)
            {
                _frame.Clear();
                return;
            }

            // At 26 bytes or more, the whole buffer is decoded and cleared, and any extra bytes in
            // it are dropped.
            if (_frame.Count >= 26)
            {
                ProcessBytesData(_frame.ToArray());
                _frame.Clear();
            }

            // Runs for every chunk that was not discarded, even when the frame is still
            // incomplete. Subscribers may therefore receive the previous weight again.
            _eventHandlers?.Invoke(_g, _state);
        }
        catch (Exception e)
        {
            Log.Error(e.Message);
        }
    }


    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            // Bit 0 of byte 13 is the stability flag, and the other bits are ignored.
            var statusByte = receivedBytes[13];
            _state = (statusByte & 0x01) == 0x01 ? WeightStatus.Stable : WeightStatus.Unstable;
            string value = string.Empty;

            // Bytes 15 to 20 hold the signed weight text in kilograms. For example, "-1.250" becomes -1250
            // g.
            var weightBytes = receivedBytes.Skip(15).Take(6).ToArray();
            value += System.Text.Encoding.ASCII.GetString(weightBytes);
            // If the text does not parse, _g keeps its previous value, while _state has already
            // been updated from this frame.
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight))
            {
                _g = (int)Math.Round(weight * 1000);
            }
        }
        catch (Exception e)
        {
            Log.Error("pch4C5 " + e.Message);
        }
    }
}
