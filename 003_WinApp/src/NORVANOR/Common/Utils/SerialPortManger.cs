using System.IO.Ports;
using WinApp.Extern;

namespace NORVANOR.Common.Utils
{
    /// <summary>
    /// 串口管理：打开一个串口，按编号设置参数、写入、关闭，收到的数据通过 OnReceiveData 送出
    /// </summary>
    public class SerialPortManger
    {
        public delegate void ReceiveDataHandler(byte[] bytes);

        public event ReceiveDataHandler OnReceiveData;

        private readonly List<SerialPort> ports = new();

        /// <summary>
        /// 最近打开的串口编号
        /// </summary>
        public int PortIndex { get; private set; } = -1;

        public bool IsOpen => PortIndex >= 0 && ports[PortIndex].IsOpen;

        public void Open(string portName)
        {
            var port = new SerialPort(portName);
            port.DataReceived += (_, _) =>
            {
                var bytes = new byte[port.BytesToRead];
                var count = port.Read(bytes, 0, bytes.Length);
                OnReceiveData?.Invoke(bytes[..count]);
            };
            port.Open();
            ports.Add(port);
            PortIndex = ports.Count - 1;
        }

        public void SetPort(int portIndex, int baudRate, DataBits dataBits, HDStopBits stopBits, HDParity parity)
        {
            var port = ports[portIndex];
            port.BaudRate = baudRate;
            port.DataBits = 5 + (int)dataBits;
            port.StopBits = stopBits == HDStopBits.Two ? StopBits.Two : StopBits.One;
            port.Parity = (Parity)parity;
        }

        public void Write(int portIndex, byte[] data) => ports[portIndex].Write(data, 0, data.Length);

        public void Close(int portIndex)
        {
            if (portIndex >= 0 && portIndex < ports.Count)
            {
                ports[portIndex].Close();
            }
        }
    }
}
