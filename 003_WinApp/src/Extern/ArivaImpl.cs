/*
 * Drives a scale through two native libraries. Connect initialises the communication library,
 * selects protocol type 23 and starts continuous weight output. Read then polls the latest status
 * and weight, and Zero, Tare and Clear each send a single command. Exit stops output and releases
 * the communication layer. All scale state lives on the native side, so Read is only meaningful
 * between Connect and Exit.
 */
using System.Runtime.InteropServices;
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
	public class ArivaImpl : AbsWeight
	{
		public override event WeightDelegate WeightEvent;

		[DllImport("dll\\MtArivaComm.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtArivaComm_Init(int port, int baudRate, int dataBits, int stopBit, int Parity);

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern void MtProtocol_SetProtocolType(int type);

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_DoScaleZero();

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_DoScaleClearPresetTare();

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_StartContinueOutputScaleWgtInfo();

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_StopContinueOutputScaleWgtInfo();

		[DllImport("dll\\MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_DoScalePushbuttonTare();

		[DllImport("dll\\MtArivaComm.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern void MtArivaComm_Cleanup();

		[DllImport("MtArivaProtocol.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int MtProtocol_GetWgtPriceInfoData(ref int pStatus, ref int pWgt, ref int pTare, ref int pUnitPrice, ref int pTotalPrice);

		public override bool Connect(string Port, int Baudrate)
		{
			// Port and Baudrate are not passed on: Init gets zeros and its result is not checked.
			// The return value of Connect depends only on whether continuous output starts
			// (returns 1).
			MtArivaComm_Init(0, 0, 0, 0, 0);
			MtProtocol_SetProtocolType(23);
			return MtProtocol_StartContinueOutputScaleWgtInfo() == 1;
		}

		public override void Exit()
		{
			// Continuous output is stopped first, and only then is the communication layer set up
			// in Connect released.
			MtProtocol_StopContinueOutputScaleWgtInfo();
			MtArivaComm_Cleanup();
		}

		public override bool Read(ref WeightStatus stable, ref int g)
		{
			int pStatus = -1;
			int pWgt = 0;
			int pTare = 0;
			int pUnitPrice = 0;
			int pTotalPrice = 0;
			// Any result other than 1 reports Under with 0 g. Read returns true on every path, so
			// callers must judge failure from the status.
			if (MtProtocol_GetWgtPriceInfoData(ref pStatus, ref pWgt, ref pTare, ref pUnitPrice, ref pTotalPrice) != 1)
			{
				stable = WeightStatus.Under;
				g = 0;
				return true;
			}
			// Status 0 maps to Stable, 20 to Unstable, 30 or 31 to Error and 32 to Overflow. Any
			// other value, including the initial -1 if the call leaves it untouched, becomes
			// Under. Example: status 20 with weight 1500 yields Unstable and g = 1500.
			stable = pStatus switch
			{
				0 => WeightStatus.Stable, 
				20 => WeightStatus.Unstable, 
				30 => WeightStatus.Error, 
				31 => WeightStatus.Error, 
				32 => WeightStatus.Overflow, 
				_ => WeightStatus.Under, 
			};
			g = pWgt;
			return true;
		}

		public override void Zero()
		{
			MtProtocol_DoScaleZero();
		}

		public override void Tare()
		{
			MtProtocol_DoScalePushbuttonTare();
		}

		public override void Clear()
		{
			MtProtocol_DoScaleClearPresetTare();
		}
	}
}
