/*
 * Wraps a native scale library that pushes readings through a callback. Connect registers OnWeight
 * before opening the port, OnWeight stores the latest net weight and stability, and Read returns
 * those stored values. Zero, Tare and Clear forward to native commands. Nothing here raises
 * WeightEvent.
 */
using System.Runtime.InteropServices;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
	public class AuroraImpl : AbsWeight
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		private delegate void WeightCallback(int NetWeight, int TareWeight, int IsStable, int AtZero, int AtTare, int isOver);

		/// <summary>
		/// Kept in a field so the delegate stays reachable for the garbage collector while native
		/// code keeps calling it.
		/// </summary>
		private WeightCallback weightCallback;

		public override event WeightDelegate WeightEvent;

		[DllImport("dll\\aurora_pos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern int pcbox_OpenComm(int port, int baudRate);

		[DllImport("dll\\aurora_pos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern int pcbox_CloseComm();

		[DllImport("dll\\aurora_pos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void pcbox_zero();

		[DllImport("dll\\aurora_pos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void pcbox_tare();

		[DllImport("dll\\aurora_pos.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void pcbox_reset();

		[DllImport("dll\\aurora_pos.dll")]
		private static extern void pcbox_GetWeightCallback(WeightCallback callback);

		public override bool Connect(string Port, int Baudrate)
		{
			weightCallback = OnWeight;
			pcbox_GetWeightCallback(weightCallback);
			int result;
			string s = Port;
			// Takes the characters after the first three, so "COM3" gives 3. A failed parse leaves
			// 0, and the open call's return value is ignored, so Connect returns true in every
			// case.
			int.TryParse(s.Substring(3, s.Length - 3), out result);
			pcbox_OpenComm(result, Baudrate);
			return true;
		}

		public override void Exit()
		{
			pcbox_CloseComm();
		}

		public override bool Read(ref WeightStatus stable, ref int g)
		{
			g = WeightValue;
			stable = _state;
			return true;
		}

		public override void Tare()
		{
			pcbox_tare();
		}

		public override void Zero()
		{
			pcbox_zero();
		}

		public override void Clear()
		{
			pcbox_reset();
		}

		private void OnWeight(int NetWeight, int TareWeight, int IsStable, int IsZero, int IsTare, int isOver)
		{
			WeightValue = NetWeight;
			// IsStable is cast straight to WeightStatus, so its meaning depends on that enum's
			// numeric values. The tare, zero and over flags are not used.
			_state = (WeightStatus)IsStable;
		}
	}
}
