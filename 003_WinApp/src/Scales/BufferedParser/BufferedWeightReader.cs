/*
 * Reassembles weight frames from a byte stream that arrives in chunks of any size, keeping
 * leftover bytes in a buffer between calls. Client_ServerDataReceivedLog appends each chunk, drops
 * bytes ahead of the first 0x01 0x02 header, then cuts the buffer into 16-byte frames and hands
 * each one to ParseBufferedFrame. The parser checks the frame's marker bytes, turns six ASCII
 * characters into an integer weight and maps a status character to a WeightStatus, storing both in
 * WeightValue and _state. After each chunk the latest pair is raised through WeightEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NORVANOR.Common.Enums;
using WinApp.Extern;

namespace Scales.BufferedParser
{
    internal class BufferedWeightReader : AbsWeight
    {
        /// <summary>
        /// Holds received bytes that have not yet formed a complete 16-byte frame; it persists
        /// across calls and only Client_ServerDataReceivedLog changes it.
        /// </summary>
        readonly List<byte> bytes = new();
        public override event WeightDelegate? WeightEvent;

        /// <summary>
        /// Disconnects the shared Monitor when one is set; any exception is logged rather than
        /// passed to the caller.
        /// </summary>
        public override void Exit()
        {
            try
            {
                WinApp.Common.AppVariables.Monitor?.Disconnect();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error($"¶Á×ÐÃûÁîÐ´ÈëÒì³££º{ex}");
            }
        }

        /// <summary>
        /// Reports the Double weight type, while the value written to WeightValue is the reading
        /// times 1000, rounded.
        /// </summary>
        public override WeightType GetWeightType()
        {
            return WeightType.Double;
        }
        /// <summary>
        /// Each chunk first realigns the buffer to the next 0x01 0x02 pair. It then parses every
        /// complete frame in the buffer.
        /// </summary>
        void Client_ServerDataReceivedLog(DateTime ts, byte[] rt)
        {
            try
            {
                List<byte> value = rt.ToList().GetRange(0, rt.Length);
                bytes.AddRange(value);
                // Realignment needs at least three bytes; with fewer, the buffer is left as it is
                // until more data arrives.
                if (bytes.Count >= 3)
                {
                    bool flag = false;
                    // The scan stops two short of the end, so a header in the final two bytes is
                    // not found here; those two bytes survive the trim below and can still start a
                    // frame later.
                    for (int i = 0; i < bytes.Count - 2; i++)
                    {
                        if (bytes[i] == 1 && bytes[i + 1] == 2)
                        {
                            flag = true;
                            if (i > 0)
                            {
                                bytes.RemoveRange(0, i);
                            }

                            break;
                        }
                    }

                    if (!flag)
                    {
                        // With no header, all but the last two bytes are dropped, e.g. a 10-byte
                        // buffer keeps bytes 8 and 9, which may hold the first half of a header.
                        bytes.RemoveRange(0, bytes.Count - 2);
                    }
                }

                // Only the first frame is aligned; later frames in the same pass are cut every 16
                // bytes without another header search, and a partial tail stays buffered for the
                // next chunk.
                while (bytes.Count >= 16)
                {
                    byte[] s = new byte[16];
                    bytes.CopyTo(0, s, 0, 16);
                    ParseBufferedFrame(s);
                    bytes.RemoveRange(0, 16);
                }
                // Raised once per chunk whether or not a frame was parsed, so it can repeat the
                // previous reading.
                WeightEvent?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                // A null chunk makes ToList throw; the error is logged and the buffer is left
                // unchanged.
                Serilog.Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// Expects 0x01 0x02 at the start, 0x03 at index 13 and 0x04 at index 14; index 15 is not
        /// checked. A frame that fails these checks leaves WeightValue and _state untouched.
        /// </summary>
        public void ParseBufferedFrame(byte[] s)
        {
            try
            {
                String dw = "";
                string fh = "";

                bool isMatch = true;
                if (s[0] != 0x01 || s[14] != 0x04)
                {
                    isMatch = false;
                }
                if (isMatch)
                {
                    if (s[1] != 0x02 || s[13] != 0x03)
                    {
                        isMatch = false;
                    }
                }
                if (isMatch)
                {
                    // Index 2 is the status character and index 3 the sign character; the six
                    // characters at indexes 4 to 9 carry the weight text, decimal point included.
                    dw = ((char)s[2]).ToString() ?? "";
                    fh = ((char)s[3]).ToString() ?? "";
                    String weight = ((char)s[4]).ToString() + ((char)s[5]).ToString() + ((char)s[6]).ToString() + ((char)s[7]).ToString() + ((char)s[8]).ToString() + ((char)s[9]).ToString();
                    // 45 is the ASCII code for '-'; any other sign byte gives a positive weight.
                    if (s[3] == 45)
                    {
                        weight = "-" + weight;
                    }

                    byte[] temp2 = Encoding.Default.GetBytes(weight);
                    // If the text does not parse, result stays 0 and the weight becomes 0 while
                    // the status is still updated.
                    double.TryParse(Encoding.ASCII.GetString(temp2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double result);
                    // Rounded to the gram. For example, "01.234" gives 1.234, which becomes
                    // 1234, and "001234" gives 1234000.
                    var _weight = (int)Math.Round(result * 1000);
                    WeightValue = _weight;
                    // '@' means Error when the sign byte is a space and Overflow otherwise; '!' is
                    // Unstable, '0' Stable, and any other status character falls through to Under.
                    if (dw == "@")
                    {
                        if (fh == " ")
                        {
                            _state = WeightStatus.Error;
                        }
                        else
                        {
                            _state = WeightStatus.Overflow;

                        }

                    }
                    else if (dw == "!")
                    {
                        _state = WeightStatus.Unstable;
                    }
                    else if (dw == "0")
                    {
                        _state = WeightStatus.Stable;
                    }
                    else
                    {
                        _state = WeightStatus.Under;
                    }

                }
            }
            catch (Exception e)
            {
                // Catching here lets the caller's loop go on to the remaining buffered frames.
                Serilog.Log.Error("YtWeight==" + e.Message);
            }
        }
    }
}
