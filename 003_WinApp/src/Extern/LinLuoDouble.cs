/*
 * Decodes ASCII frames from a SerialMonitor. A frame starting "ST" means stable and one starting
 * "US" means unstable, and the weight text sits at bytes 6..13. Chunks build up in _buffer until
 * at least 18 bytes are present. The buffer is then decoded into _state and WeightValue, and
 * WeightEvent is raised. Incomplete frames are logged and left waiting for more chunks.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Common.Tools;

namespace WinApp.Extern;

public class LinLuoDouble : AbsWeight
{
    private List<byte> _buffer = new();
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

    //很多鸡八数据 需要做残留处理
    private void Monitor_FrameReceived(DateTime arg1, byte[] arg2)
    {
        try
        {
            // 0x53 ('S') or 0x55 ('U') starts a frame unless a partial "ST" frame is already
            // buffered, in which case the chunk continues that frame.
            if (arg2[0] is 0x53 or 0x55)
            {
                if ((_buffer.Count > 1) && (_buffer[0] == 0x53) && (_buffer[1] == 0x54))
                {
                    _buffer.AddRange(arg2);
                }
                else
                {
                    _buffer.Clear();
                    _buffer.AddRange(arg2);
                }
            }
            else if (_buffer.Count >= 1)
            {
                _buffer.AddRange(arg2);
            }

            // Any buffer whose second byte is not 'T' ("ST") or 'S' ("US") is cleared.
            if (_buffer.Count > 1 && _buffer[1] is not (0x54 or 0x53))
            {
                _buffer.Clear();
                return;
            }
            // Once 18 bytes are buffered, the whole buffer is decoded and cleared.
            if (_buffer.Count >= 18)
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
            // The event fires only after a complete frame has been decoded.
            WeightEvent?.Invoke(WeightValue, _state);
        }
        catch (Exception ex)
        {
            // An empty chunk makes arg2[0] throw, and the exception is logged here.
            Log.Error($"林洛称读取异常-{ex}");
        }
    }

    /// <summary>
    ///  解析接收到的字节数组
    /// </summary>
    /// <param name="array"></param>
    public void ProcessBytesData(byte[] array)
    {
        try
        {
            // Monitor_FrameReceived always passes at least 18 bytes, so this check only affects
            // direct callers.
            if (array.Length < 17)
            {
                _state = WeightStatus.Under;
                return;
            }

            if (array[0] == 0x53 && array[1] == 0x54)
            {
                _state = WeightStatus.Stable;
            }

            else if (array[0] == 0x55 && array[1] == 0x53)
            {
                _state = WeightStatus.Unstable;
            }
            else
            {
                // An unknown header reports Under and resets the weight to 0.
                _state = WeightStatus.Under;
                WeightValue = 0;
                return;
            }

            // The eight ASCII bytes are parsed and multiplied by 1000; for example "  12.345"
            // gives 12345. If parsing fails, num is 0 and so is WeightValue.
            var dataByte = array.Skip(6).Take(8).ToArray();
            Double.TryParse(Encoding.ASCII.GetString(dataByte), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var num);
            WeightValue = (int)Math.Round(num * 1000);
        }
        catch (Exception ex)
        {
            Log.Error($"灵洛称重仪帧异常-{ex.Message}");
        }
    }
}
