/*
 * Applies the same terminator and five-digit framing as DaHuaAcs to chunks from a shared serial
 * monitor. It raises WeightEvent with the current weight and status after every chunk, whether or
 * not a new frame was parsed. Exit disconnects AppVariables.Monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
	public class DaHuaAcsDouble : AbsWeight
	{
		private readonly List<byte> receiveBuffer = new List<byte>();

		public override event WeightDelegate WeightEvent;

		public override void Exit()
		{
			try
			{
				AppVariables.Monitor?.Disconnect();
			}
			catch (Exception ex)
			{
				Log.Error($"大华监控协议-关闭异常:{ex}");
			}
		}

		public override WeightType GetWeightType()
		{
			return WeightType.Double;
		}

		public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, OnMonitorData);

		private void OnMonitorData(DateTime dateTime, byte[] byteArray)
		{
			try
			{
				List<byte> list = byteArray.ToList();
				int num = list.IndexOf(10);
				int num2 = list.IndexOf(13);
				if (num2 - 1 == num)
				{
					if (receiveBuffer.Count >= 16)
					{
						List<byte> bytes = receiveBuffer.GetRange(0, 5);
						ProcessBytesData(bytes.ToArray());
					}
					receiveBuffer.Clear();
				}
				else
				{
					receiveBuffer.AddRange(list);
				}
				// Exceptions in this handler are swallowed without logging; parse errors inside
				// ProcessBytesData are logged there.
				this.WeightEvent?.Invoke(WeightValue, _state);
			}
			catch (Exception)
			{
			}
		}

		public void ProcessBytesData(byte[] receivedBytes)
		{
			try
			{
				string s = Encoding.UTF8.GetString(receivedBytes);
				// As in DaHuaAcs, Stable is set first, so a failed int.Parse keeps the previous
				// weight.
				_state = WeightStatus.Stable;
				int g = int.Parse(s);
				WeightValue = g;
			}
			catch (Exception ex)
			{
				Log.Error("大华协议-监控协议解析串口数据异常：" + ex.Message);
			}
		}
	}
}
