/*
 * Reads a scale through SerialPortManger and decodes its data with a native protocol library.
 * Connect opens the port, subscribes to its receive event and sets 9600 baud, 8 data bits, one
 * stop bit and no parity. Each received block goes to paraseWeight, which writes a
 * semicolon-separated ASCII record into _Result. ParseWeightData copies that record into a
 * WeightFrameParser. The second field updates _g and the sixth updates _state. Read returns those
 * cached values without touching the port, so it reflects the last parsed block. Zero asks the
 * library for the zero command bytes and writes them to the port.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using NORVANOR.Common.Enums;
using NORVANOR.Common.Utils;
using WinApp.Common;
using WeightMessages;

namespace WinApp.Extern;

public class QiHuaImpl : AbsWeight
{
    /// <summary>
    /// Opened by Connect; closed by Exit or by a Connect call while it is already open.
    /// </summary>
    private SerialPortManger myCom = new();   
    /// <summary>
    /// Output buffer for paraseWeight; its return value says how many of these 128 bytes are valid.
    /// </summary>
    private byte[] _Result=new byte[128];
    private WeightDelegate? _onWeightEvent;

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

    
    /// <summary>
    /// Byte parameters are passed as ref to element 0, so the library reads or fills the array from
    /// its start.
    /// </summary>
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern int initLib(int protocalType);
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern void getLibVersion(ref byte str);
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern int getKeyTare(ref byte b, int length);
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern int getKeyZero(ref byte b, int length);
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern int getKeyClearTare(ref byte b, int length);
    [DllImport(@"dll\QiHuaWeightProtocalDll.dll")]
    public static extern int paraseWeight(ref byte data, int length, ref byte result);

   

    public override void Zero()
    {
        byte[] vs = new byte[10];

      
        // getKeyZero fills vs with the command and returns its length, and only that many bytes
        // are sent.
        var zero = getKeyZero(ref vs[0],vs.Length);
        var cmd = new byte[zero];
        Array.Copy(vs, cmd, zero);
        myCom.Write(myCom.PortIndex, cmd);
    }

    private void ParseWeightData(byte[] bytes)
    {

       
        int iret = 0;
        int j = 0;
        // The parser is local to each call; only _g and _state outlive it.
        WeightFrameParser weightInfo = new WeightFrameParser();
        // iret is the length of the record in _Result; zero or less means no record, and nothing
        // changes.
        iret = paraseWeight(ref bytes[0], bytes.Length, ref _Result[0]);
        if (iret > 0)
        {
            var data = Encoding.ASCII.GetString(_Result, 0, iret).Split(';');
            j = 0;
            foreach (string s2 in data)
            {
                // j numbers the fields from 1, so case n handles the nth field; fields past the
                // sixth are ignored.
                j++;
                switch (j)
                {
                    case 1:
                        weightInfo.SetCode(s2);
                        break;
                    case 2:
                        weightInfo.SetReading(s2);
                        string str = weightInfo.GetReading().Replace("kg", "");
                        // Kilograms to grams, rounded; a weight that does not parse keeps the
                        // previous value.
                        if (double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var kg))
                        {
                            _g = (int)Math.Round(kg * 1000);
                        }
                        
                        break;
                    case 3:
                        weightInfo.Unit = s2;
                        break;
                    case 4:
                        weightInfo.SetTimestamp(s2);
                        break;
                    case 5:
                        weightInfo.SetDeviceId(s2);
                        break;
                    case 6:
                        weightInfo.SetDescription(s2);


                        // Status text other than "US" or "ST" leaves _state as it was.
                        if ( weightInfo.GetDescription() == "US")
                        {
                              _state =  WeightStatus.Unstable;
                        }
                        else if (weightInfo.GetDescription() == "ST")
                        {
                              _state =  WeightStatus.Stable;
                        }
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Raised by myCom for each received block; parsing runs on whatever thread myCom raises it on.
    /// </summary>
    private void myCom_OnReceiveData(byte[] bytes)
    {
        
        ParseWeightData(bytes);
    }
    
    /// <summary>
    /// Called on a closed port, it opens and configures the port. Called on an open port, it closes
    /// it instead, and it still returns true.
    /// </summary>
    public override bool Connect(string Port, int Baudrate)
    {
        
        if (!myCom.IsOpen)
        {
            byte[] vs = new byte[10];
           
            // A null port or a baud rate of zero or less returns false before anything is opened.
            if (Port == null)
            {
                return false;
            }

            if (Baudrate <= 0)
            {
                return false;
            }

            // The number after "COM" goes to initLib: "COM3" gives 3. A name without digits there
            // makes int.Parse throw.
            initLib(int.Parse(Port.Replace("COM", "")));
            //get version
            getLibVersion(ref vs[0]);
            var version = Encoding.Default.GetString(vs, 0, vs.Length);
            myCom.Open(Port);
            myCom.OnReceiveData += myCom_OnReceiveData;
           // The port is always set to 9600 baud; Baudrate is only checked to be positive.
           myCom.SetPort(myCom.PortIndex, 9600, DataBits.Eight, HDStopBits.One, HDParity.None);
            Serilog.Log.Information("打开斤统计成功");
        }
        else
        {
            myCom.Close(myCom.PortIndex);


        }

        return true;
    }

    public override void Exit()
    {
        myCom.Close(myCom.PortIndex);
    }

  

    /// <summary>
    /// Always returns true with the last values parsed from the port, or the defaults if none has
    /// arrived.
    /// </summary>
    public override bool Read(ref WeightStatus stable, ref int g)
    {
        stable = _state;
        g = _g;
        return true;
    }
}
