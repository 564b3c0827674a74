/*
 * Reassembles binary frames that a SerialMonitor delivers in chunks, decodes each complete frame
 * into the inherited _g and _state fields, and raises WeightEvent with them. Connect hands
 * OnNotifyRealTime to StartMonitoring as the chunk callback. _frame carries a partial frame from
 * one callback to the next. Exit disconnects the monitor held in AppVariables rather than anything
 * stored by this class.
 */
using System.Collections.Generic;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern;

public class LongFeiDouble : AbsWeight
{
    /// <summary>
    /// Bytes gathered so far for the current frame. A valid frame starts with 0xAA 0x55 and is
    /// decoded once it reaches 19 bytes.
    /// </summary>
    private List<byte> _frame = new();
    private WeightDelegate? _eventHandlers;

    public override event WeightDelegate? WeightEvent
    {
        add
        {
            // Lock-free add and remove: each retries until CompareExchange stores the new delegate
            // list over an unchanged field.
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

    public override WeightType GetWeightType()
    {
        return WeightType.Double;
    }

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, OnNotifyRealTime);

    private void OnNotifyRealTime(DateTime dateTime, byte[] bytes)
    {
        try
        {
            // A chunk starting with 0xAA begins a new frame, unless the buffer already holds an AA
            // 55 header, in which case it is appended. A chunk that does not start with 0xAA is
            // appended only to a non-empty buffer and is dropped otherwise. An empty chunk throws
            // at bytes[0], and the catch logs it.
            if (bytes[0] == 0xAA)
            {
                if (_frame.Count > 1 && _frame[0] == 0xAA && _frame[1] == 0x55)
                {
                    _frame.AddRange(bytes);
                }
                else
                {
                    _frame.Clear();
                    _frame.AddRange(bytes);
                }
            }
            else if (_frame.Count >= 1)
            {
                _frame.AddRange(bytes);
            }

            // Any buffer whose second byte is not 0x55 is discarded. A chunk that began with 0xAA
            // but is not a real header therefore waits for the next 0xAA to resynchronise.
            if (_frame.Count > 1 && _frame[1] != 0x55)
            {
                _frame.Clear();
                return;
            }

            // For example, chunks of 10 and 9 bytes add up to 19 and are decoded together. Bytes
            // beyond the 19th in the buffer are dropped by the Clear.
            if (_frame.Count >= 19)
            {
                ProcessBytesData(_frame.ToArray());
                _frame.Clear();
            }
            else
            {
                Log.Debug($"数据不完整{_frame.Count}");
                return;
            }

            Log.Debug($"外设数据={_frame.Count}");

            // Reached only after a full frame was decoded, so subscribers get one event per frame.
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
            // Bytes 12 and 13 form a 16-bit integer in machine byte order, which is low byte first
            // on x86/x64, so 0xE2 0x04 gives 1250. The value is stored as _g without scaling, so
            // it ranges from -32768 to 32767.
            var value = BitConverter.ToInt16(receivedBytes.Skip(12).Take(2).ToArray());
            // Byte 15 is the stability flag: 0 means unstable, and any other value means stable.
            var stableFlag = receivedBytes[15];
            _g = value;
            _state = WeightStatus.Stable;
            if (stableFlag == 0)
                _state = WeightStatus.Unstable;
        }
        catch (Exception e)
        {
            Log.Error("x3RۑL " + e.Message);
        }
    }
}
