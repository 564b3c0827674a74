/*
 * Picks 15-byte weight frames out of a byte stream delivered in chunks, using a start flag and a
 * byte list that carry a partial frame from one call to the next. Client_ServerDataReceivedLog
 * either searches a new chunk for a frame start or, while a frame is open, appends the chunk until
 * at least 15 bytes are held. ParseShortFrame then checks the marker bytes and writes a signed
 * integer weight and a WeightStatus into WeightValue and _state. Each chunk ends by raising
 * WeightEvent with whatever values are current.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NORVANOR.Common.Enums;
using WinApp.Extern;

namespace Scales.ShortFrameParser
{
    internal class ShortFrameWeightReader : AbsWeight
    {
        /// <summary>
        /// True while _table holds the start of a frame that is still waiting for more bytes.
        /// </summary>
        private bool _IsStart;
        /// <summary>
        /// Bytes of the open frame, starting at the byte that began it; cleared once the frame is
        /// parsed or discarded.
        /// </summary>
        private List<byte> _table = new List<byte>();

        public override event WeightDelegate? WeightEvent;

        void Client_ServerDataReceivedLog(DateTime ts, byte[] rt)
        {
            try
            {
                if (this._IsStart)
                {
                    this._table.AddRange(new ArrayEnumerable<byte>(rt.ToArray()));
                    // Once 15 bytes are gathered, the frame is parsed only if it starts with 0x01
                    // 0x02; either way collection ends and any bytes past the frame are dropped. A
                    // start taken from a trailing 0x01 whose next chunk does not begin with 0x02
                    // is discarded here.
                    if (this._table.Count >= 15)
                    {
                        if (this._table[0] == 1 && this._table[1] == 2)
                        {
                            this.ParseShortFrame(this._table);
                        }

                        this._IsStart = false;
                        this._table.Clear();
                    }
                }
                else
                {
                    for (int i = 0; i < rt.Length; i++)
                    {
                        // A 0x01 as the last byte of the chunk also counts as a start, since its
                        // 0x02 may arrive in the next chunk.
                        if (rt[i] == 1 && (i == rt.Length - 1 || rt[i + 1] == 2))
                        {
                            this._IsStart = true;
                            // Everything from the start byte to the end of the chunk is taken;
                            // bytes before it are discarded.
                            this._table = rt.ToList().GetRange(i, rt.Length - i);
                            // A whole frame inside one chunk is parsed at once and never enters
                            // the collecting state.
                            if (this._table.Count >= 15)
                            {
                                this.ParseShortFrame(this._table);
                                this._IsStart = false;
                                this._table.Clear();
                            }
                            break;
                        }
                    }
                }

                // Raised after every chunk, so a chunk with no complete frame repeats the previous
                // reading.
                WeightEvent?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reads indexes 0 to 14, so the list must hold at least 15 bytes; a shorter list throws
        /// and is logged. Frames without 0x01 0x02 at the start, 0x03 at 13 and 0x04 at 14 are
        /// ignored and leave the previous values in place.
        /// </summary>
        public void ParseShortFrame(List<byte> s)
        {
            try
            {
                string statusChar = "";
                string signChar = "";
                bool isMatch = true;
                if (s[0] != 1 || s[14] != 4)
                {
                    isMatch = false;
                }

                if (isMatch && (s[1] != 2 || s[13] != 3))
                {
                    isMatch = false;
                }

                if (!isMatch)
                {
                    return;
                }

                statusChar = ((char)s[2]).ToString() ?? "";
                signChar = ((char)s[3]).ToString() ?? "";
                // A '-' at index 3 prefixes a minus sign to the six characters at indexes 4 to 9;
                // any other sign byte yields a positive value.
                byte[] bytes = Encoding.Default.GetBytes((((char)s[3] != '-') ? "" : "-") + ((char)s[4]).ToString() + ((char)s[5]).ToString() + ((char)s[6]).ToString() + ((char)s[7]).ToString() + ((char)s[8]).ToString() + ((char)s[9]).ToString());
                double.TryParse(Encoding.ASCII.GetString(bytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result);
                // On a parse failure this is 0. Otherwise it is scaled by 1000 and rounded to the
                // gram, so "-1.005" becomes -1005.
                WeightValue = (int)Math.Round(result * 1000.0);
                // Status '@' maps to Error with a space sign byte and to Overflow otherwise; '!'
                // is Unstable, '0' is Stable and anything else is Under.
                if (!(statusChar == "@"))
                {
                    if (statusChar == "!")
                    {
                        _state = WeightStatus.Unstable;
                    }
                    else if (statusChar == "0")
                    {
                        _state = WeightStatus.Stable;
                    }
                    else
                    {
                        _state = WeightStatus.Under;
                    }
                }
                else if (signChar == " ")
                {
                    _state = WeightStatus.Error;
                }
                else
                {
                    _state = WeightStatus.Overflow;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("WsL106JWeight==" + ex.Message);
            }
        }

        /// <summary>
        /// Disconnects the shared Monitor if one is set and logs any failure instead of passing it
        /// on.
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

        public override WeightType GetWeightType()
        {
            return WeightType.Double;
        }
    }
}
