/*
 * Rebuilds frames that start 55 AA from the chunks a SerialMonitor delivers. Once the buffer holds
 * at least 10 bytes it is decoded into _state and WeightValue, and WeightEvent is raised. The
 * event fires only after a frame has been decoded, never for partial data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Common.Tools;

namespace WinApp.Extern;

public class JuLongDouble : AbsWeight
{
    private List<byte> _buffer = new();
    public override event WeightDelegate WeightEvent;

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Monitor_FrameReceived);

    private void Monitor_FrameReceived(DateTime arg1, byte[] arg2)
    {
        if (arg2.Length == 0)
        {
            return;
        }

        // A one-byte chunk is always appended, whatever is already buffered.
        if (arg2.Length == 1) {
            _buffer.AddRange(arg2);
        }
        else if (arg2[0] == 0x55 && arg2[1] == 0xAA)
        {
            // A chunk that starts 55 AA replaces the buffer and drops any partial frame.
            _buffer = arg2.ToList();
        }
        else
        {
            _buffer.AddRange(arg2);
        }

        // Only the second byte is checked; a buffer whose byte 1 is not 0xAA is discarded.
        if (_buffer.Count > 1 && _buffer[1]!= 0xAA)
        {
            _buffer.Clear();
            return;
        }

        // The whole buffer is decoded, even if it holds more than 10 bytes.
        if (_buffer.Count >= 10)
        {
            ProcessBytesData(_buffer.ToArray());
            _buffer.Clear();
        }
        else
        {
            Log.Debug("读到的数据长度=" + _buffer.Count);
            return;
        }

        Log.Debug("读到的数据长度=" + _buffer.Count);
        WeightEvent?.Invoke(WeightValue, _state);
    }

    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            var statusByte = receivedBytes[4];
            // Bit 0 of byte 4 is the stability flag.
            _state = (statusByte & 0x01) != 0 ? WeightStatus.Stable : WeightStatus.Unstable;
            // Bytes 5..8 are reversed to big-endian order, and only the low two bytes, which were
            // bytes 7..8 of the frame, form the uint16.
            var weightBytes = receivedBytes.Skip(5).Take(4).ToArray();
            Array.Reverse(weightBytes);
            var weight = BitConverter.ToUInt16(weightBytes);
            // The sign comes from the high bit of byte 5. For example 80 00 01 F4 gives -500.
            WeightValue = (receivedBytes[5] & 0x80) == 0x80  ? int.Parse("-" + weight) : weight;
        }
        catch (Exception ex)
        {
            Log.Error($"2-处理聚龙称重仪帧异常-{ex.Message}");
        }
    }

    public override void Exit()
    {
        try
        {
            ((IMonitoring)AppVariables.Monitor)?.Disconnect();
        }
        catch (Exception e)
        {
            Log.Error($"2-断开称重仪失败-{e}");
        }
    }

    public override WeightType GetWeightType()
    {
        return WeightType.Double;
    }
}
