/*
 * Holds the scale connection choice (device type, serial port name and baud rate, the last two as
 * text) and round-trips it through JSON.
 */
using System;
using WinApp.Common.Enums;
using Newtonsoft.Json;
using Serilog;

namespace WinApp.Common.Setting;

public class WeightSetting
{
    public WeightEnums Type;
    public string SerialPort;
    public string BaudRate;

    public static WeightSetting LoadJson(string json)
    {
        try
        {
            // Empty input or bad JSON yields a new instance with null port and baud strings and
            // Type at its default; a parse error is logged first.
            if (!string.IsNullOrEmpty(json))
                return JsonConvert.DeserializeObject<WeightSetting>(json);
        }
        catch (Exception ex)
        {
            Log.Error("JsonDeserializeError:" + ex.StackTrace + "Message:" + ex.Message);
        }

        //ignore, use default setting
        return new WeightSetting();
    }

    public string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
