/*
 * Collects weight frames from chunked byte data, holding a partial frame in _table across calls
 * until 16 bytes are present. Client_ServerDataReceivedLog looks for a 0x01 0x02 start in a new
 * chunk, or appends to a frame already open, and passes a complete one to ParseSyncFrame. The
 * parser checks the marker bytes, converts six ASCII characters into a signed weight scaled by
 * 1000, and sets WeightValue and _state. WeightEvent then reports those two values after every
 * chunk, even when no frame completed.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NORVANOR.Common.Enums;
using WinApp.Extern;

namespace Scales.SyncParser
{
    internal class SyncWeightReader : AbsWeight
    {
        /// <summary>
        /// Set while a frame has begun but fewer than 16 bytes have been gathered.
        /// </summary>
        private bool _IsStart;
        /// <summary>
        /// Holds the open frame from its 0x01 start byte onward; reset to empty after each parse or
        /// discard.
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
                    // The frame waits for 16 bytes although parsing reads only indexes 0 to 14;
                    // bytes beyond the first 16 are lost when the list is cleared.
                    if (this._table.Count >= 16)
                    {
                        // The header is checked here because collection may have begun on a lone
                        // trailing 0x01 whose follower was not 0x02.
                        if (this._table[0] == 1 && this._table[1] == 2)
                        {
                            this.ParseSyncFrame(this._table);
                        }

                        this._IsStart = false;
                        this._table.Clear();
                    }
                }
                else
                {
                    for (int i = 0; i < rt.Length; i++)
                    {
                        // A 0x01 at the end of a chunk is accepted as a start, so a header split
                        // across two chunks is still caught.
                        if (rt[i] == 1 && (i == rt.Length - 1 || rt[i + 1] == 2))
                        {
                            this._IsStart = true;
                            // E.g. a 20-byte chunk with the start at index 3 gives a 17-byte
                            // table, which is parsed at once and cleared.
                            this._table = rt.ToList().GetRange(i, rt.Length - i);
                            if (this._table.Count >= 16)
                            {
                                if (this._table[0] == 1 && this._table[1] == 2)
                                {
                                    this.ParseSyncFrame(this._table);
                                }

                                this._IsStart = false;
                                this._table.Clear();
                            }
                            break;
                        }
                    }
                }

                // Reported after every chunk, repeating the previous reading when no frame
                // completed.
                WeightEvent?.Invoke(WeightValue, _state);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// The list must hold at least 15 bytes, or the indexing throws and is logged. Only frames
        /// with 0x01 0x02 at the start, 0x03 at 13 and 0x04 at 14 update WeightValue and _state.
        /// </summary>
        public void ParseSyncFrame(List<byte> s)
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
                // Index 2 is the status character and index 3 the sign; a '-' there prefixes a
                // minus to the weight text at indexes 4 to 9.
                byte[] bytes = Encoding.Default.GetBytes((((char)s[3] != '-') ? "" : "-") + ((char)s[4]).ToString() + ((char)s[5]).ToString() + ((char)s[6]).ToString() + ((char)s[7]).ToString() + ((char)s[8]).ToString() + ((char)s[9]).ToString());
                double.TryParse(Encoding.ASCII.GetString(bytes), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result);
                // A failed parse gives 0. It is rounded to the gram, so "00.500" becomes 500.
                WeightValue = (int)Math.Round(result * 1000.0);
                // Status '@' means Error when the sign byte is a space and Overflow otherwise; '!'
                // gives Unstable, '0' Stable and any other character Under.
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
                Serilog.Log.Error("Typ1Weight==" + ex.Message);
            }
        }

        /// <summary>
        /// Disconnects the shared Monitor when present; an exception is logged and not rethrown.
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
