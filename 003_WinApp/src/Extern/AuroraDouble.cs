/*
 * Parses weight frames from a shared serial monitor into WeightValue and _state, and raises
 * WeightEvent for each frame. Connect hands OnMonitorData to StartMonitoring, and Exit disconnects
 * AppVariables.Monitor.
 */
using System;
using System.Linq;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;

namespace WinApp.Extern
{
	public class AuroraDouble : AbsWeight
	{
		public override event WeightDelegate WeightEvent;

		public override void Exit()
		{
			try
			{
				AppVariables.Monitor?.Disconnect();
			}
			catch (Exception ex)
			{
				Log.Error($"Aurora监控协议-关闭异常:{ex}");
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
				// Bytes 2 to 6 hold the digits and byte 1 the sign: digits "01250" with byte 1
				// equal to 45 give -1250. Bit 0x10 of byte 8 marks a stable reading. A short frame
				// or non-digit text throws, and the exception is only logged.
				var text = byteArray.ToList().GetRange(2, 5).ToArray();
				string text2 = System.Text.Encoding.UTF8.GetString(text);
				if (byteArray[1] == 45)
				{
					text2 = "-" + text2;
				}
				WeightValue = int.Parse(text2);
				byte b = byteArray[8];
				_state = (((b & 0x10) != 0) ? WeightStatus.Stable : WeightStatus.Unstable);
				this.WeightEvent?.Invoke(WeightValue, _state);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message);
			}
		}
	}
}
