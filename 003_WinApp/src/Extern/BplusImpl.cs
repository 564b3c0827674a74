/*
 * Reads a scale over a SerialPort. Connect opens the port and sends a start command. The
 * DataReceived handler assembles chunks in receiveBuffer and passes each frame of 19 or more bytes
 * to ProcessBytesData, which updates WeightValue and _state for Read to return. Tare and Zero
 * write short commands to the same port, and nothing here raises WeightEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
	public class BplusImpl : AbsWeight
	{
		protected SerialPort serialPort;

		private List<byte> receiveBuffer = new List<byte>();

		public override event WeightDelegate WeightEvent;

		public override bool Connect(string Port, int Baudrate)
		{
			try
			{
				serialPort = new SerialPort(Port, Baudrate);
				serialPort.DataReceived += SerialPort_DataReceived;
				serialPort.Open();
				byte[] array = new byte[5] { 83, 73, 82, 10, 13 };
				serialPort.Write(array, 0, array.Length);
				return true;
			}
			catch (Exception ex)
			{
				Log.Error("初始化失败：" + ex.Message);
				return false;
			}
		}

		public override void Exit()
		{
			try
			{
				if (!serialPort.IsOpen)
				{
					return;
				}
				serialPort.Close();
				serialPort.Dispose();
				serialPort = null;
			}
			catch (Exception ex)
			{
				Log.Error("关闭异常：" + ex.Message);
			}
		}

		public override bool Read(ref WeightStatus stable, ref int g)
		{
			g = WeightValue;
			stable = _state;
			return true;
		}

		private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			SerialPort port = (SerialPort)sender;
			if (!port.IsOpen)
			{
				return;
			}
			try
			{
				byte[] buffer = new byte[32];
				int count = port.Read(buffer, 0, buffer.Length);
				List<byte> received = buffer.ToList().GetRange(0, count);
				// A chunk whose first byte is 83 begins a new frame and replaces the buffer. Other
				// chunks are appended only after a frame has started, so bytes arriving before any
				// start byte are dropped.
				if (buffer[0] == 83)
				{
					receiveBuffer = received;
				}
				else if (receiveBuffer.Count >= 1)
				{
					receiveBuffer.AddRange(received);
				}
				// Once 19 bytes have gathered, the whole buffer is parsed and cleared. Read errors
				// in this handler are swallowed without logging.
				if (receiveBuffer.Count >= 19)
				{
					ProcessBytesData(receiveBuffer.ToArray());
					receiveBuffer.Clear();
				}
			}
			catch
			{
			}
		}

		public void ProcessBytesData(byte[] receivedBytes)
		{
			try
			{
				// Bytes 8 to 13 hold the weight text: " 1.235" parses to 1.235 and is scaled to
				// 1235. If TryParse fails the result stays 0, so the weight becomes 0. Byte 1
				// equal to 32 marks the reading stable.
				byte[] source = receivedBytes.Skip(8).Take(6).ToArray();
				string s = Encoding.ASCII.GetString(source);
				double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result);
				result *= 1000.0;
				WeightValue = (int)Math.Round(result);
				if (receivedBytes[1] == 32)
				{
					_state = WeightStatus.Stable;
				}
				else
				{
					_state = WeightStatus.Unstable;
				}
			}
			catch (Exception ex)
			{
				Log.Error("B+狄量协议数据处理：" + ex.Message);
			}
		}

		public override void Tare()
		{
			try
			{
				byte[] array = new byte[3] { 84, 13, 10 };
				serialPort.Write(array, 0, array.Length);
			}
			catch (Exception ex)
			{
				Log.Error("去皮发生异常：" + ex.Message);
			}
		}

		public override void Zero()
		{
			try
			{
				byte[] array = new byte[3] { 90, 13, 10 };
				serialPort.Write(array, 0, array.Length);
			}
			catch (Exception ex)
			{
				Log.Error("清零发送异常：" + ex.Message);
			}
		}
	}
}
