/*
 * Decodes the same 16-byte weight frames as the serial-port reader, but receives raw chunks from a
 * SerialMonitor. Connect hands StartCapture to the inherited StartMonitoring. Each chunk is
 * assembled into a frame, decoded into _state and WeightValue, and then reported through
 * WeightEvent.
 */
using Interop.hhdspmcLib;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public class AclasOS2CompatibleDouble : AbsWeight
{
    private WeightDelegate ? _weightEvent;
    private List<byte> _receivedBytes = new();
    public override event WeightDelegate? WeightEvent
    {
        add { _weightEvent += value; }
        remove { _weightEvent -= value; }
    }

    public override void Exit()
    {
        try
        {
            // Disconnects the monitor held in the shared AppVariables.Monitor rather than one
            // owned by this instance.
            Common.AppVariables.Monitor?.Disconnect();
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
        }
    }

    public override WeightType GetWeightType()
    {
        return WeightType.Double;
    }

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, StartCapture);

    void StartCapture(DateTime time, byte[] data)
    {
        // A leading 0x06 byte is stripped before framing, so a chunk [06 01 02 ...] is treated as
        // one that starts a new frame.
        if (data[0] == 6)
        {
            data = data[1..];
        }

        if (data.Length == 0)
        {
            return;
        }

        if (data.Length == 1)
        {
            _receivedBytes.AddRange(data);
        }
        else if (data[0] == 0x01 && data[1] == 0x02)
        {
            _receivedBytes = data.ToList();
        }
        else
        {
            _receivedBytes.AddRange(data);
        }

        // This is the same framing rule as the serial reader: data whose byte 1 is not 0x02 is
        // dropped.
        if (_receivedBytes.Count > 1 && _receivedBytes[1] != 0x02)
        {
            _receivedBytes.Clear();
            return;
        }

        if (_receivedBytes.Count >= 16)
        {
            ProcessBytesData(_receivedBytes.ToArray());
            _receivedBytes.Clear();
        }
        // The event fires after every chunk, whether or not a frame completed, and carries the
        // last decoded weight and state.
        _weightEvent?.Invoke(WeightValue, _state);
    }
    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
            var state = (char)receivedBytes[2];
            var symbol = (char)receivedBytes[3];

            _state = state switch
            {
                'F' => symbol == '-' ? WeightStatus.Error : WeightStatus.Overflow,
                'U' => WeightStatus.Unstable,
                'S' => WeightStatus.Stable,
                _ => WeightStatus.Under,
            };
            var gramsArray = receivedBytes.Skip(4).Take(6).ToArray();
            if (double.TryParse(Encoding.ASCII.GetString(gramsArray), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var g))
            {
                // Example: ASCII "00.500" with sign '-' parses to 0.5, becomes 500, then -500. A
                // failed parse leaves the previous weight in place.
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
            Log.Error($"[Weight Client]{e1.Message}");
        }
    }
}
