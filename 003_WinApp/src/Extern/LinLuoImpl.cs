/*
 * Drives a scale over a serial port that sends text lines. Connect opens the port and hooks
 * OnDataReceived, which parses each line into the inherited _state and _g fields. Read later
 * copies those cached values out. Zero, Tare and Clear write fixed byte commands to the same port,
 * so Connect must succeed before any of them is called. Callers get readings by polling Read.
 */
using System.Globalization;
using System.IO.Ports;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    public class LinLuoImpl : AbsWeight
    {
        private byte[] _zeroCommand = [0x01, 0x02, 0x5A, 0x03, 0x04];
        private byte[] _tareCommand = [0x01, 0x02, 0x54, 0x03, 0x04];
        private byte[] _clearCommand = [0x01, 0x02, 0x43, 0x03, 0x04];
        private SerialPort? _serialPort;
        /// <summary>
        /// Holds the WeightEvent subscribers. The accessors below update it with compare-and-swap
        /// instead of a lock.
        /// </summary>
        private WeightDelegate? _eventHandlers;
        /// <summary>
        /// _lastLine and _lastBytes keep the most recent line, as received and as ASCII bytes. Both
        /// are overwritten on every DataReceived call.
        /// </summary>
        private string? _lastLine;
        private byte[]? _lastBytes;

        public override event WeightDelegate? WeightEvent
        {
            add
            {
                // Lock-free add: read the current list, build a combined one, and store it only if
                // no other thread replaced the field meanwhile. Otherwise CompareExchange returns
                // the newer list and the loop retries with it.
                WeightDelegate? xxxDelegate;
                WeightDelegate? xxxDelegate1 = _eventHandlers;
                do
                {
                    xxxDelegate = xxxDelegate1;
                    WeightDelegate xxxDelegate2 = (WeightDelegate)Delegate.Combine(xxxDelegate, value);
                    xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
                } while (xxxDelegate1 != xxxDelegate);
            }
            remove
            {
                // Same retry loop as add, but with Delegate.Remove. Removing a handler that is not
                // subscribed leaves the list unchanged.
                WeightDelegate? xxxDelegate;
                WeightDelegate? xxxDelegate1 = _eventHandlers;
                do
                {
                    xxxDelegate = xxxDelegate1;
                    WeightDelegate xxxDelegate2 = (WeightDelegate)Delegate.Remove(xxxDelegate, value);
                    xxxDelegate1 = Interlocked.CompareExchange(ref _eventHandlers, xxxDelegate2, xxxDelegate);
                } while (xxxDelegate1 != xxxDelegate);
            }
        }

        public override bool Connect(string Port, int Baudrate)
        {
            try
            {
                // Line settings are fixed here at 9600 baud, 8 data bits, no parity and one stop
                // bit. The 1000 ms WriteTimeout makes a stalled command write throw a
                // TimeoutException, which Zero, Tare and Clear catch and log.
                _serialPort = new SerialPort
                {
                    PortName = Port,
                    BaudRate = 9600,
                    Parity = Parity.None,
                    DataBits = 8,
                    StopBits = StopBits.One,
                    ReadBufferSize = 4096,
                    WriteBufferSize = 2048,
                    WriteTimeout = 1000
                };
                // Attached before Open, so the first bytes received already reach OnDataReceived.
                // SerialPort raises this event on a secondary thread, so _state and _g are written
                // off the caller's thread.
                _serialPort.DataReceived += OnDataReceived;
                _serialPort.Open();
                return true;
            }
            catch (Exception e)
            {
                Log.Error("成功打开串口" + Port + "失败！" + e.Message);
                return false;
            }
        }

        public override void Exit()
        {
            try
            {
                // Close and Dispose run only while the port is open. The field is then set to
                // null.
                if (!_serialPort.IsOpen) return;
                _serialPort.Close();
                _serialPort.Dispose();
                _serialPort = null;
            }
            catch (Exception e)
            {
                Log.Error("GB串口关闭失败:" + e.Message);
            }
        }

        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // ReadLine blocks until the SerialPort NewLine sequence arrives and returns the
                // text without it. Each event therefore consumes one line, and any further bytes
                // stay buffered for the next event.
                string text = _serialPort.ReadLine();
                _lastLine = text;
                _lastBytes = System.Text.Encoding.ASCII.GetBytes(_lastLine);
                // A line shorter than 17 ASCII bytes is not treated as a reading. The state
                // becomes Under and the previous _g is left as it was.
                if (_lastBytes.Length < 17)
                {
                    _state = WeightStatus.Under;
                    return;
                }

                // The first two characters carry the status: ST is stable and US is unstable. Any
                // other prefix sets Under and resets the weight to 0.
                if (_lastBytes[0] == 'S' && _lastBytes[1] == 'T')
                {
                    _state = WeightStatus.Stable;
                }
                else if (_lastBytes[0] == 'U' && _lastBytes[1] == 'S')
                {
                    _state = WeightStatus.Unstable;
                }
                else
                {
                    _state = WeightStatus.Under;
                    _g = 0;
                    return;
                }


                // Characters 6 to 13 hold the weight in kilograms. For example "+001.250" parses
                // to 1.25 and is stored as 1250 g. Text that fails to parse leaves weight at 0, so
                // _g becomes 0.
                var weightBytes = _lastBytes.Skip(6).Take(8).ToArray(); //值
                double.TryParse(System.Text.Encoding.ASCII.GetString(weightBytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight);
                _g = (int)Math.Round(weight * 1000);
            }
            catch (Exception exception)
            {
                Log.Error($"Error reading weight data: {exception}");
            }
        }

        /// <summary>
        /// Returns the values last cached by OnDataReceived without touching the port. It always
        /// returns true, even before any data has arrived.
        /// </summary>
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            stable = _state;
            g = _g;
            return true;
        }

        public override void Zero()
        {
            try
            {
                _serialPort.Write(_zeroCommand, 0, _zeroCommand.Length);
            }
            catch (Exception e)
            {
                Log.Error("置零失败:" + e.Message);
            }
        }

        public override void Tare()
        {
            try
            {
                // The clear command is written first and the tare command right after it, with no
                // wait for a reply between them.
                _serialPort.Write(_clearCommand, 0, _clearCommand.Length);
                _serialPort.Write(_tareCommand, 0, _tareCommand.Length);
            }
            catch (Exception e)
            {
                Log.Error("去皮失败:" + e.Message);
            }
        }

        public override void Clear()
        {
            try
            {
                _serialPort.Write(_clearCommand, 0, _clearCommand.Length);
            }
            catch (Exception e)
            {
                Log.Error("清零失败:" + e.Message);
            }
        }
    }
}
