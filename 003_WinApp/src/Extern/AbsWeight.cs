/*
 * Base class for the scale drivers. Every IWeight member here defaults to returning false, doing
 * nothing, or reporting WeightType.Single, so each driver overrides only what its device supports.
 * WeightValue and _state hold the last decoded reading, which the frame parsers in the subclasses
 * write and then pass to WeightEvent. StartMonitoring is the shared Connect for drivers that
 * receive bytes through a SerialMonitor rather than their own port.
 */
using Interop.hhdspmcLib;
using NORVANOR.Common.Enums;

namespace WinApp.Extern;

public abstract class AbsWeight : IWeight
{
    /// <summary>
    /// Last decoded weight, in the device's units as produced by each subclass's parser.
    /// </summary>
    public int WeightValue;
    public WeightStatus _state;
    public int _g;

    #region IWeigh接口声明

    public abstract event WeightDelegate WeightEvent;

    public virtual WeightType GetWeightType()
    {
        return WeightType.Single;
    }

    public virtual bool Connect(SerialMonitor sm, Device device)
    {
        return false;
    }

    /// <summary>
    /// The double-screen drivers' Connect: the monitor hands the bytes seen on the device's port
    /// to the driver's handler, and AppVariables.Monitor keeps the monitoring for Exit.
    /// </summary>
    protected static bool StartMonitoring(SerialMonitor sm, Device device, RecvDataEventHandler handler)
    {
        var monitoring = sm.CreateMonitoring(device);
        monitoring.OnRecvData += handler;
        // If the configured baud rate is not a valid integer, 9600 is used instead.
        monitoring.Connect(int.TryParse(WinApp.Class.Settings.Instance.WeightData.BaudRate, out var baudRate) ? baudRate : 9600);
        WinApp.Common.AppVariables.Monitor = monitoring;
        return true;
    }

    public virtual bool Connect(string Port, int Baudrate)
    {
        return false;
    }

    public virtual bool Read(ref WeightStatus stable, ref int g)
    {
        return false;
    }

    public virtual void Exit()
    {
    }

    public virtual void Zero()
    {
    }

    public virtual void Tare()
    {
    }

    public virtual void Clear()
    {
    }

    #endregion
}
