using System.IO;
using System.IO.Ports;

namespace WinApp.Extern
{
    /// <summary>
    /// 本机串口查询
    /// </summary>
    public static class SerialPortHelper
    {
        /// <summary>
        /// 指定串口存在时返回其名称，否则为 null
        /// </summary>
        public static string GetSpecifySerialPort(string portId)
        {
            return SerialPort.GetPortNames().FirstOrDefault(p => string.Equals(p, portId, StringComparison.OrdinalIgnoreCase)) ?? (File.Exists(portId) ? portId : null);
        }

        /// <summary>
        /// 第一个未被占用的串口，没有时为 null
        /// </summary>
        public static string GetUsingSerialPort() => SerialPort.GetPortNames().FirstOrDefault(p => !IsPortInUse(p));

        /// <summary>
        /// 串口打不开（被其他程序占用或无权限）时为 true
        /// </summary>
        public static bool IsPortInUse(string portName)
        {
            try
            {
                using var port = new SerialPort(portName);
                port.Open();
                return false;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException or IOException or InvalidOperationException)
            {
                return true;
            }
        }
    }
}
