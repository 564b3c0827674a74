/*
 * Decodes 19-byte frames that begin AA 55 A8 and arrive in chunks through a SerialMonitor. Each
 * chunk is appended to _buffer, and the buffer is trimmed so it starts at the header. When a
 * complete frame is present it is decoded into WeightValue and _state. WeightEvent fires after
 * every chunk, even when no new frame was completed, so it can repeat the previous values.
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

public class HiStoneWeightDouble : AbsWeight
{
    private readonly List<byte> _buffer = new();
    public override event WeightDelegate WeightEvent;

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

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, Monitor_FrameReceived);

    private void Monitor_FrameReceived(DateTime arg1, byte[] arg2)
    {
        try
        {
            var listReceivedBytes= arg2.ToList().GetRange(0, arg2.Length);
            _buffer.AddRange(listReceivedBytes);
            if (_buffer.Count >= 3)
            {
                var hasF0 = false;
                // If the header is found, any bytes before it are dropped so the frame starts at
                // index 0.
                for (var i = 0; i < _buffer.Count - 2; i++)
                {
                    if (_buffer[i] == 0xAA && _buffer[i + 1] == 0x55 && _buffer[i + 2] == 0xA8)
                    {
                        hasF0 = true;
                        if (i > 0)
                            _buffer.RemoveRange(0, i);
                        break;
                    }
                }

                if (!hasF0)
                {
                    // If no header is found, only the last two bytes are kept, because a header
                    // can be split across chunks.
                    _buffer.RemoveRange(0, _buffer.Count - 2);
                }
            }

            // At most one frame is decoded per chunk; any extra bytes wait in the buffer for the
            // next chunk.
            if (_buffer.Count >= 19)
            {
                var block = new byte[19];
                _buffer.CopyTo(0, block, 0, 19);
                ProcessBytesData(block.ToArray());
                _buffer.RemoveRange(0, 19);
            }

            WeightEvent?.Invoke(WeightValue, _state);
        }
        catch (Exception ex)
        {
        }
    }

    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            var arr = Utils.ByteToHexStr(receivedBytes);

            // Bytes 12..13 form a little-endian signed 16-bit weight; for example F4 01 gives 500.
            var weightBytes = receivedBytes.Skip(12).Take(2).ToArray();
            var status = receivedBytes[15];
            WeightValue = BitConverter.ToInt16(weightBytes);
            _state = WeightStatus.Stable;
            // A status byte (byte 15) of 0 means Unstable; any other value means Stable.
            if (status == 0)
            {
                _state = WeightStatus.Unstable;
            }
        }
        catch (Exception ex)
        {
            Log.Error($"2-处理称重仪帧异常-{ex.Message}");
        }
    }
}
