// A stand-in for the HHD serial-monitor COM control (Interop.hhdspmcLib), which can't be had here:
// neither the control nor its driver. The real control listens to the traffic between a shop's
// POS and its scale. This one opens the named serial port itself (System.IO.Ports) and passes each
// chunk it reads to the OnRecvData handlers as (time received, bytes).
// It was written from the app's call sites: Weight.cs (new SerialMonitorClass(), Devices,
// Device.Port), AbsWeight.Connect(SerialMonitor, Device), AppVariables.Monitor (a Monitoring) and
// the drivers' Exit (Monitoring.Disconnect, IMonitoring.Disconnect). The drivers' receive handlers
// take (DateTime, byte[]).
using System.IO.Ports;

namespace Interop.hhdspmcLib;

/// <summary>Takes the bytes read from a monitored port, together with the time they arrived.</summary>
public delegate void RecvDataEventHandler(DateTime time, byte[] data);

/// <summary>The serial monitor: lists the machine's serial ports and starts monitoring one of them.</summary>
public interface SerialMonitor
{
    /// <summary>The serial ports of this machine, listed again on each read.</summary>
    IReadOnlyList<Device> Devices { get; }

    /// <summary>Creates a monitoring for one device. Subscribe to OnRecvData, then call Connect.</summary>
    Monitoring CreateMonitoring(Device device);
}

/// <summary>The creatable serial monitor (<c>new SerialMonitorClass()</c>).</summary>
public class SerialMonitorClass : SerialMonitor
{
    public IReadOnlyList<Device> Devices
    {
        get
        {
            // On Linux GetPortNames gives the full paths: /dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM*, ...
            var names = new List<string>(SerialPort.GetPortNames());
            // Pseudo-terminal slaves (/dev/pts/N) are listed as well, so that a port fed through a
            // pty pair (socat, or a test's own pty) can be matched by name.
            if (OperatingSystem.IsLinux() && Directory.Exists("/dev/pts"))
            {
                names.AddRange(Directory.GetFiles("/dev/pts")
                    .Where(p => Path.GetFileName(p).All(char.IsAsciiDigit))
                    .OrderBy(p => int.Parse(Path.GetFileName(p))));
            }
            return names.Distinct().Select(n => new Device(n)).ToList();
        }
    }

    public Monitoring CreateMonitoring(Device device)
    {
        ArgumentNullException.ThrowIfNull(device);
        return new Monitoring(device);
    }
}

/// <summary>One serial port. Port is its name as the system gives it ("COM3", "/dev/ttyUSB0").</summary>
public class Device
{
    /// <summary>Any port can also be named directly, a pseudo-terminal such as "/dev/pts/3" for example.</summary>
    public Device(string port)
    {
        Port = port ?? throw new ArgumentNullException(nameof(port));
    }

    public string Port { get; }

    public override string ToString() => Port;
}

/// <summary>The monitoring interface that the drivers cast AppVariables.Monitor to.</summary>
public interface IMonitoring
{
    /// <summary>Stops the monitoring and releases the port. It does nothing when not connected.</summary>
    void Disconnect();
}

/// <summary>
/// Monitors one device. Connect opens its port and starts a reader thread. Each chunk read is
/// passed, in order, to every OnRecvData handler on that thread. Disconnect closes the port.
/// Connect may be called again after that.
/// </summary>
public class Monitoring : IMonitoring
{
    private readonly object _gate = new();
    private readonly Device _device;
    private SerialPort _port;
    private Thread _reader;

    internal Monitoring(Device device)
    {
        _device = device;
    }

    /// <summary>Raised for every chunk of bytes that arrives on the monitored port.</summary>
    public event RecvDataEventHandler OnRecvData;

    /// <summary>
    /// Opens the device's port (8 data bits, no parity, one stop bit) and starts delivering the
    /// bytes it receives. It throws as SerialPort.Open does when the port can't be opened, and
    /// does nothing if this monitoring is already connected.
    /// </summary>
    public void Connect(int baudRate = 9600)
    {
        lock (_gate)
        {
            if (_port is not null) return;
            var port = new SerialPort(_device.Port, baudRate, Parity.None, 8, StopBits.One);
            port.Open();
            _port = port;
            _reader = new Thread(() => ReadLoop(port))
            {
                IsBackground = true,
                Name = "hhdspmc " + _device.Port
            };
            _reader.Start();
        }
    }

    public void Disconnect()
    {
        SerialPort port;
        Thread reader;
        lock (_gate)
        {
            port = _port;
            reader = _reader;
            _port = null;
            _reader = null;
        }
        if (port is null) return;
        // Closing the port ends the reader's pending read.
        port.Dispose();
        if (reader is not null && reader != Thread.CurrentThread) reader.Join(TimeSpan.FromSeconds(2));
    }

    private void ReadLoop(SerialPort port)
    {
        var buffer = new byte[4096];
        while (true)
        {
            int count;
            try
            {
                count = port.BaseStream.Read(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                // The port was closed by Disconnect, or the device went away.
                return;
            }
            if (count <= 0) return;

            var time = DateTime.Now;
            var data = buffer.AsSpan(0, count).ToArray();
            var handlers = OnRecvData;
            if (handlers is null) continue;
            foreach (RecvDataEventHandler handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(time, data);
                }
                catch (Exception)
                {
                    // A failing handler must not stop the reading or the other handlers. The
                    // drivers log their own errors.
                }
            }
        }
    }
}
