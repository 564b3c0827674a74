/*
 * Reads a scale over a SerialPort. The DataReceived handler collects chunks until one carries the
 * line terminator, then parses the first five buffered bytes as an integer weight. Read returns
 * that weight with a Stable status. Tare and Zero write two-byte commands, and nothing here raises
 * WeightEvent.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
	public class DaHuaAcs : AbsWeight
	{
		protected SerialPort serialPort;

		private readonly List<byte> receiveBuffer = new List<byte>();

		public override event WeightDelegate WeightEvent;

		public override bool Connect(string Port, int Baudrate)
		{
			try
			{
				serialPort = new SerialPort(Port, Baudrate);
				serialPort.DataReceived += SerialPort_DataReceived;
				serialPort.Open();
				return true;
			}
			catch (Exception ex)
			{
				Log.Error("启动串口失败：" + ex.Message);
				return false;
			}
		}

		public override void Exit()
		{
			try
			{
				if (serialPort != null && serialPort.IsOpen)
				{
					serialPort.Close();
					serialPort.Dispose();
					serialPort = null;
				}
			}
			catch (Exception ex)
			{
				Log.Error("关闭串口失败：" + ex.Message);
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
			SerialPort serialPort = (SerialPort)sender;
			if (!serialPort.IsOpen)
			{
				return;
			}
			try
			{
				var list = new byte[16];
				int count = serialPort.Read(list, 0, list.Length);
				List<byte> list2 = list.ToList().GetRange(0, count);
				int num = list2.IndexOf(10);
				int num2 = list2.IndexOf(13);
				// The terminator test holds when the first 13 directly follows the first 10, or
				// when a chunk starts with 13 and has no 10. That chunk is not added; only the
				// bytes buffered before it are used.
				if (num2 - 1 == num)
				{
					// Frames with fewer than 16 buffered bytes are discarded. Longer ones yield
					// digits from bytes 0 to 4, for example "01234" gives 1234.
					if (receiveBuffer.Count >= 16)
					{
						List<byte> bytes = receiveBuffer.GetRange(0, 5);
						ProcessBytesData(bytes.ToArray());
					}
					receiveBuffer.Clear();
				}
				else
				{
					receiveBuffer.AddRange(list2);
				}
			}
			catch
			{
				Log.Error("串口解析数据异常！");
			}
		}

		public void ProcessBytesData(byte[] receivedBytes)
		{
			try
			{
				string s = Encoding.UTF8.GetString(receivedBytes);
				// Stable is set before parsing, so a failed parse leaves Stable with the previous
				// weight.
				_state = WeightStatus.Stable;
				int g = int.Parse(s);
				WeightValue = g;
			}
			catch (Exception ex)
			{
				Log.Error("大华协议-解析串口数据异常：" + ex.Message);
			}
		}

		public override void Tare()
		{
			try
			{
				byte[] array = new byte[2] { 1, 254 };
				serialPort.Write(array, 0, array.Length);
			}
			catch (Exception ex)
			{
				Log.Error("大华协议-去皮异常：" + ex.Message);
			}
		}

		public override void Zero()
		{
			try
			{
				byte[] array = new byte[2] { 2, 253 };
				serialPort.Write(array, 0, array.Length);
			}
			catch (Exception ex)
			{
				Log.Error("大华协议-清零异常：" + ex.Message);
			}
		}
	}
}
