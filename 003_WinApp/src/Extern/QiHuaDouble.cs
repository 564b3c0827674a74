/*
 * Collects comma-separated ASCII frames from a serial scale and turns them into a weight in grams
 * and a stable or unstable status. Connect passes OnDataReceived to StartMonitoring. While idle,
 * each chunk is scanned for a frame start, and buffering begins there. While reading, chunks are
 * appended until at least 62 bytes have gathered. If the buffer then begins with "=+",
 * ProcessBytesData parses it. Either way the buffer is reset, and WeightEvent is raised after
 * every chunk with the current _g and _state.
 */
using Interop.hhdspmcLib;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using NORVANOR.Common.Enums;
using NORVANOR.Common.Utils;
using NORVANOR.SDKLib;
using WinApp.Common;

namespace WinApp.Extern;

public class QiHuaDouble : AbsWeight
{
    /// <summary>
    /// True while a frame is being gathered in _lastBytes.
    /// </summary>
    private bool _startRead=false;
    /// <summary>
    /// Bytes of the current frame, starting at its '='.
    /// </summary>
    private List<byte> _lastBytes= new List<byte>();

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

    

    public override void Exit()
        {
            try
            {
                AppVariables.Monitor?.Disconnect();
                
            }
            catch (Exception e)
            {
                Serilog.Log.Error($"退出称重程序异常:{e}");
            }
        }

    public override WeightType GetWeightType()
    {
        return WeightType.Double;
    }

    public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, OnDataReceived);

    private void OnDataReceived(DateTime dtime, byte[] bytes)
    {

        try
        {
           
            if(_startRead)
            {
                _lastBytes.AddRange(new ArraySegment<byte>(bytes.ToArray()));
                // The length check runs only on chunks after the one that opened the frame, even
                // if that first chunk already held 62 bytes.
                if(_lastBytes.Count>=62)
                {
                    // A buffer that does not begin "=+" is discarded unparsed. This happens when a
                    // trailing '=' was not followed by '+' in the next chunk.
                    if(_lastBytes[0]=='=' &&_lastBytes[1]=='+')
                    {
                        ProcessBytesData(_lastBytes.ToArray());
                       

                    }
                    _startRead=false;
                    _lastBytes.Clear();
                }
                
            }
            else
            {
                // Finds the first '=' that is followed by '+' or ends the chunk; a chunk with
                // neither leaves reading off.
                for(int i=0;i<bytes.Length;i++)
                {
                    if(bytes[i]=='=')
                    {
                        // A trailing '=' is accepted because its '+' may come in the next chunk.
                        // The short-circuit stops bytes[i+1] from being read past the end.
                        if(i==bytes.Length-1||bytes[i+1]=='+')
                        {
                            _startRead=true;
                            // Bytes before the '=' are dropped.
                            _lastBytes=bytes.ToList().GetRange(i,bytes.Length-i);
                            break;
                        }
                       
                    }
                }
            }
           

            _onWeightEvent?.Invoke(_g,_state);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e.Message);
        }
    }
    

    public void ProcessBytesData(byte[] receivedBytes)
    {
        try
        {
           // Field 1 holds the weight with a "kg" suffix, and field 4 holds the status text.
           var vs= Encoding.ASCII.GetString(receivedBytes,0, receivedBytes.Length).Split(',');
           // More than two fields are needed for the weight. A value that fails to parse leaves _g
           // unchanged.
           if(vs.Length>2)
            {
                if(double.TryParse(vs[1].Replace("kg",""), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var weight))
                {
                    // Kilograms to grams, rounded: "1.2346kg" gives 1235.
                    _g= (int)Math.Round(weight * 1000);
                }
            }
            // More than five fields are needed for the status. If field 4 contains "ST" the status
            // is stable; any other text is unstable.
            if(vs.Length>5)
            {
                if(vs[4].Contains("ST"))
                {
                      _state =  WeightStatus.Stable;
                }
                else
                {
                      _state =  WeightStatus.Unstable;
                }
            }
            
        }
        catch (Exception e)
        {
            Serilog.Log.Error( "称重重量解析报错" + e.Message);
        }
    }
}
