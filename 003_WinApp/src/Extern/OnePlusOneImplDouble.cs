/*
 * Turns raw serial chunks from a scale into a weight in grams and a stable or unstable status,
 * then raises WeightEvent. Connect passes OnDataReceived to StartMonitoring, so each received
 * chunk arrives there. A chunk starting with byte 203 opens a new frame in _bytes, and later
 * chunks are appended only while a frame is open. Once 20 bytes have gathered, ProcessBytesData
 * decodes the frame into _g and _state and the buffer is cleared. Exit disconnects the shared
 * AppVariables.Monitor.
 */
using Interop.hhdspmcLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NORVANOR.Common.Enums;
using NORVANOR.Common.Utils;
using NORVANOR.SDKLib;
using WinApp.Common;

namespace WinApp.Extern;

public class OnePlusOneImplDouble : AbsWeight
{
    /// <summary>
    /// Backing delegate for WeightEvent; OnDataReceived invokes it after every chunk.
    /// </summary>
    private WeightDelegate? _onWeightEvent;

    public override event WeightDelegate? WeightEvent
    {
        // Lock-free subscribe: takes a snapshot of the field, builds the combined delegate, and
        // swaps it in only if no other thread changed the field in the meantime.
        add
        {
            WeightDelegate? veriable;
            WeightDelegate? expectedVeriable;
            do
            {
                veriable = _onWeightEvent;
                expectedVeriable = veriable;
                // CompareExchange returns the value it found; if that differs from the snapshot,
                // another thread got there first and the loop retries on the new value.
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
     /// Exceptions from disconnecting are only logged, so Exit never throws to its caller.
     /// </summary>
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

        /// <summary>
        /// Holds the frame being collected across calls; while it is empty no frame is open, and
        /// chunks are dropped until one starts with 203.
        /// </summary>
        private  List<byte> _bytes=new List<byte>();
         public override bool Connect(SerialMonitor sm, Device device) => StartMonitoring(sm, device, OnDataReceived);

         private void OnDataReceived(DateTime dtime, byte[] bytes)
        {

            try
            {

                var bytess = bytes.ToList().GetRange(0, bytes.Length);
                // A chunk starting with 203 replaces any partial frame. An empty chunk throws here
                // and is only logged.
                if (bytes[0] == 203)
                {
                    _bytes = bytess;
                }
                else
                {
                    if (_bytes.Count >= 1)
                    {
                        _bytes.AddRange(bytess);
                    }
                }

                // The whole buffer is decoded even when it holds more than 20 bytes; clearing it
                // means the next frame needs a fresh 203 start byte.
                if (_bytes.Count >=20)
                {
                    ProcessBytesData(_bytes.ToArray());
                    _bytes.Clear();
                }
               

                // Fires after every chunk, even one that completed no frame, so listeners can see
                // the same values repeatedly.
                _onWeightEvent?.Invoke(_g,_state);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Bit 0 of byte 11 set means unstable. Bytes 14 and 15 hold the weight high byte first and
        /// are reversed for BitConverter: 0x01, 0x2C gives 300 on a little-endian machine.
        /// </summary>
        public void ProcessBytesData(byte[] receivedBytes)
        {
            try
            {
                var bt = receivedBytes[11];
                _state = (bt & 0b00000001) == 1 ?WeightStatus.Unstable : WeightStatus.Stable;
                
                var a=receivedBytes.Skip(14).Take(2).ToArray();
                Array.Reverse(a);
                var weight=BitConverter.ToUInt16(a);
                // Bit 7 of byte 12 makes the weight negative: 300 becomes -300.
                _g = (receivedBytes[12] & 0b10000000) == 0b10000000 ? int.Parse("-" + weight) : weight;

               
                
            }
            catch (Exception e)
            {
                Serilog.Log.Error( "称重重量解析报错" + e.Message);
            }
        }
}
