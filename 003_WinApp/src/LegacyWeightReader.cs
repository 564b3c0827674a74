/*
 * Decodes 16-byte weight frames delivered in chunks to StartCapture and keeps the result in _state
 * and WeightValue for Read. It raises WeightEvent after each chunk. Unlike the other frame
 * readers, it parses the sign as part of the weight text. Exit disconnects the shared
 * AppVariables.Monitor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Serilog;
using NORVANOR.Common.Enums;
using WeightStatus = NORVANOR.Common.Enums.WeightStatus;

    internal class LegacyWeightReader : WinApp.Extern.AbsWeight
    {
        private WinApp.Extern.WeightDelegate ? _weightEvent;
        private List<byte> _receivedBytes = new();
        public override event WinApp.Extern.WeightDelegate ? WeightEvent
        {
            add { _weightEvent += value; }
            remove { _weightEvent -= value; }
        }

        public override void Exit()
        {
            try
            {
                WinApp.Common.AppVariables.Monitor?.Disconnect();
            }
            catch (Exception e)
            {
                Log.Error($"{e}");
            }
        }
        
        public override bool Read(ref WeightStatus stable, ref int g)
        {
            stable=_state;
            g=WeightValue;
            return true;
        }
        public override NORVANOR.Common.Enums.WeightType GetWeightType()
        {
            return NORVANOR.Common.Enums.WeightType.Double;
        }
        void StartCapture(DateTime time, byte[] data)
        {
            try
            {
                if (data.Length == 0)
                {
                    return;
                }
                //第一帧数据
                if (data[0] == 0x01)
                {
                    // Any chunk starting with 0x01 restarts the frame. Later chunks are appended
                    // only while a frame is pending, so data arriving before the first 0x01 is
                    // dropped.
                    _receivedBytes = data.ToList();
                }
                //第二帧有数据
                else if (_receivedBytes.Count >= 1)
                {
                    _receivedBytes.AddRange(data);
                }

                // Example: chunks of 9 and 7 bytes make 16 and are decoded. The buffer is then
                // cleared whether or not ProcessFrame accepted the frame.
                if (_receivedBytes.Count >= 16)
                {
                    ProcessFrame(_receivedBytes.ToList());
                    _receivedBytes.Clear();
                }

                _weightEvent?.Invoke(WeightValue, _state);
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }
        }

        void ProcessFrame(List<byte> data)
        {
            try
            {
                // Frames not starting with 01 02 are ignored, leaving weight and state unchanged.
                if (data[0] == 1 && data[1] == 2)
                {
                    var state = (char)data[2];
                    
                    // Seven bytes from index 3 include the sign character, so "-01.234" parses to
                    // -1.234 and is stored as -1234. A failed parse gives 0.
                    var gramsArray = data.GetRange(3, 7).ToArray();
                    double.TryParse(Encoding.ASCII.GetString(gramsArray), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var g);
                    WeightValue = (int)Math.Round(g * 1000);
                    switch (state)
                    {
                        case 'F':
                            // For an 'F' state, the sign byte at index 3 decides between Error and
                            // Overflow.
                            if (data[3] == (byte)'-')
                            {
                                _state = WeightStatus.Error;
                            }
                            else
                            {
                                _state = WeightStatus.Overflow;
                            }

                            break;
                        case 'U':
                            _state = WeightStatus.Unstable;
                            break;
                        case 'S':
                            _state = WeightStatus.Stable;
                            break;
                        default:
                            _state = WeightStatus.Under;
                            break;
                    }
                }
            }
            catch (Exception e)
            {

                Log.Error($"[Weight Client]{e.Message}");
            }
        }

    }
