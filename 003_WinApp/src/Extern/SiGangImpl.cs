/*
 * Polls a scale through a native library instead of waiting for serial events. Read calls
 * ReadWeight, which fills a 50-byte buffer from the stdcall read export. GetWeightInfo then
 * decodes that buffer into _g and _state. Read pauses 20 ms before returning those cached values,
 * and always returns true. Tare and Zero forward to the stdcall exports and only log exceptions.
 * Exit closes serialPort when it exists and is open.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Collections.Generic;

using NORVANOR.Common.Enums;
using NORVANOR.Common.Utils;
using NORVANOR.SDKLib;
using WinApp.Common;

namespace WinApp.Extern;


 public class SiGangImpl : AbsWeight
{
    /// <summary>
    /// Exit closes, disposes and nulls it; a null or closed port means Exit does nothing.
    /// </summary>
    protected SerialPort serialPort;
    private  WeightDelegate? _onWeightEvent;
    private readonly List<byte> bytes = new();

    /// <summary>
    /// Each native function is declared twice, once from each of the two DLLs, under different C#
    /// names.
    /// </summary>
    [DllImport(@"dll\SG\pos_ad_dll.dll", CharSet = CharSet.Ansi, EntryPoint = "read_standard")]
    private static extern int read_standard(byte[] rs);
    [DllImport(@"dll\SG\pos_ad_dll_stdcall.dll", CharSet = CharSet.Ansi, EntryPoint = "read_standard")]
    private static extern int read_standard_stdcall(byte[] rs);
    [DllImport(@"dll\SG\pos_ad_dll.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText")]
    private static extern int printText(string str, int linesNum);
    [DllImport(@"dll\SG\pos_ad_dll_stdcall.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText")]
    private static extern int printText_stdcall(string str, int linesNum);
    [DllImport(@"dll\SG\pos_ad_dll_stdcall.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmap")]
    private static extern int printBitmap(String str);
    [DllImport(@"dll\SG\pos_ad_dll.dll", CharSet = CharSet.Ansi, EntryPoint = "send_zero")]
    private static extern int send_zero();
    [DllImport(@"dll\SG\pos_ad_dll_stdcall.dll", CharSet = CharSet.Ansi, EntryPoint = "send_zero")]
    private static extern int send_zero_stdcall();
    [DllImport(@"dll\SG\pos_ad_dll.dll", CharSet = CharSet.Ansi, EntryPoint = "send_tare")]
    private static extern int send_tare(String str);
    [DllImport(@"dll\SG\pos_ad_dll_stdcall.dll", CharSet = CharSet.Ansi, EntryPoint = "send_tare")]
    private static extern int send_tare_stdcall(String str);


    /// <summary>
    /// Same compare-and-swap loop as the remove accessor, retrying until the combined delegate is
    /// stored without interference.
    /// </summary>
    public override event WeightDelegate? WeightEvent
    {
        add
        {
            WeightDelegate? veriable;
            WeightDelegate? expectedVeriable;
            do
            {
                veriable = _onWeightEvent;
                expectedVeriable = veriable;
                expectedVeriable = Interlocked.CompareExchange(ref _onWeightEvent, (WeightDelegate)Delegate.Combine(expectedVeriable, value), expectedVeriable);
            } while (expectedVeriable != veriable);
        }

        remove
        {
            WeightDelegate? veriable;
            WeightDelegate? expectedVeriable;
            do
            {
                veriable = _onWeightEvent;
                expectedVeriable = veriable;
                expectedVeriable = Interlocked.CompareExchange(ref _onWeightEvent, (WeightDelegate)Delegate.Remove(expectedVeriable, value), expectedVeriable);
            } while (expectedVeriable != veriable);
        }
    }

    public override void Exit()
    {
        try
        {
            if (serialPort == null)
            {
                return;
            }

            if (!serialPort.IsOpen)
            {
                return;
            }

            serialPort.Close();
            serialPort.Dispose();
            serialPort = null;
        }
        catch (Exception e)
        {
            Serilog.Log.Error("退出称重程序:" + e.Message);
        }
    }


    /// <summary>
    /// Each call blocks the caller for the native read plus 20 ms.
    /// </summary>
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        ReadWeight();
        Thread.Sleep(20);

        stable = _state;
         g = _g;


         return true;
    }

    private void ReadWeight()
    {
        byte[] rs = new byte[50];
        try
        {
            int iResult = 0;
            iResult = read_standard_stdcall(rs);
            // Any result other than 240 is logged, yet the buffer is still decoded below.
            if (iResult != 240)
            {
                Serilog.Log.Error(iResult.ToString());
            }
            // Exceptions from the native call or from decoding are logged, and _g and _state keep
            // their last values.
            GetWeightInfo(rs);
        }
        catch (Exception e)
        {
            Serilog.Log.Error("读取称重重量异常"+e.Message);

        }
    }

    /// <summary>
    /// Bytes 1 to 7 hold the weight text in kilograms: "  0.250" gives 250 g. Text that fails to
    /// parse yields 0, so _g becomes 0.
    /// </summary>
    private string GetWeightInfo(byte[] bytes)
    {
        var str = Encoding.Default.GetString(bytes, 1, 7);
        double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight);
        _g = (int)Math.Round(weight * 1000);
        // Bit 0 of byte 0 set means stable; clear means unstable.
        if ((bytes[0] & 0x01) != 0)
        {
          _state=  WeightStatus.Stable;
            return str;
        }
        else
        {
           _state= WeightStatus.Unstable;
            return str;

        }
    }

    public override void Tare()
    {
        try
        {
            // Tare is sent with an empty string argument.
            send_tare_stdcall("");
        }
        catch (Exception e)
        {
            Serilog.Log.Error("四钢皮重"+e.Message);
        }
    
    }

    public override void Zero()
    {
        try
        {
            send_zero_stdcall();
            
        }
        catch (Exception e)
        {
            Serilog.Log.Error("四钢置零:"+e.Message);
        }
        
        
    }



}
