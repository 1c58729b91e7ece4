/*
 * Derives wiremap faults for each pair from raw bit words, where rawDatas[i] belongs to
 * WireDatas[i], and appends Connection values to that pair's list in the passed WiremapData.
 * Interpret stores the data and raw words in fields so the private checks can consult every pair.
 * It then runs two passes: the first marks Open for each pair missing its own F or N bit, and the
 * second classifies stray bits as shorts. The second pass must follow the first in full, because
 * each short decision asks whether other pairs are already marked Open. Bits 0–8 of a word are
 * read through F flags and bits 9–17 through N flags.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement
{
	public class WiremapInterpretor: IWiremapInterpretor
	{
        #region Enum Declaration

        /// <summary>
        /// Each member is one bit, F1..FS in bits 0–8 and N1..NS in bits 9–17, so a raw int is cast
        /// to WireBit and tested bit by bit. Enum.GetValues returns them sorted by value, which
        /// places pair i's F bit at index i and its N bit at index i + 9.
        /// </summary>
        [Flags]
	    private enum WireBit
		{
            F1 = 1 << 0,
            F2 = 1 << 1,
            F3 = 1 << 2,
            F4 = 1 << 3,
            F5 = 1 << 4,
            F6 = 1 << 5,
            F7 = 1 << 6,
            F8 = 1 << 7,
            FS = 1 << 8,
            N1 = 1 << 9,
            N2 = 1 << 10,
            N3 = 1 << 11,
            N4 = 1 << 12,
            N5 = 1 << 13,
            N6 = 1 << 14,
            N7 = 1 << 15,
            N8 = 1 << 16,
            NS = 1 << 17,
		}

        /// <summary>
        /// Values 0–8 equal pair indices, so casting a member to int gives the WireDatas index of
        /// that pair, with Shield at 8.
        /// </summary>
        private enum WirePair
        {
            Pair1 = 0,
            Pair2,
            Pair3,
            Pair4,
            Pair5,
            Pair6,
            Pair7,
            Pair8,
            Shield
        }

        #endregion

        /// <summary>
        /// Holds all 18 WireBit values in ascending order; index idx selects pair idx's F bit and
        /// idx + NUM_PAIRS its N bit.
        /// </summary>
        private WireBit[] _arrWireBits;
		/// <summary>
		/// Offset from a pair's F bit to its N bit in _arrWireBits; Interpret recomputes it as 18 /
		/// 2 = 9 before any check reads it.
		/// </summary>
		private int NUM_PAIRS = 9;

        /// <summary>
        /// Set by Interpret and read by the helpers, so results reflect only the most recent call;
        /// a second call replaces them.
        /// </summary>
        private WiremapData _wiremapData;
        private int[] _rawDatas;

		public WiremapInterpretor()
		{
			// The array cast works because GetValues returns an array of the enum type, and its
			// sorted order is what the index arithmetic depends on.
			_arrWireBits = Enum.GetValues(typeof(WireBit)) as WireBit[];
		}

		/// <summary>
		/// rawDatas may hold at most 9 words, since idx + NUM_PAIRS must stay below 18, and
		/// WireDatas needs at least as many entries. Returns this so a caller can chain on the same
		/// interpreter.
		/// </summary>
		public IWiremapInterpretor Interpret(WiremapData wiremapData, params int[] rawDatas)
		{
            _wiremapData = wiremapData;
            _rawDatas = rawDatas;

            NUM_PAIRS = _arrWireBits.Length / 2;

            // All Open marks are set before any short check, because CheckLSBShortConnection and
            // CheckMSBShortConnection test other pairs' Open state.
            for (int i = 0; i < rawDatas.Length; i++)
			{
			    CheckOpenConnection(i, wiremapData.WireDatas[i], rawDatas[i]);
			}

			for (int i = 0; i < rawDatas.Length; i++)
			{
				CheckLSBShortConnection(i, wiremapData.WireDatas[i], rawDatas[i]);

				// The N-bit checks run only when no raw word carries this pair's F bit.
				if(CheckColumnOpenConnection(i, rawDatas))
				{
					CheckMSBShortConnection(i, wiremapData.WireDatas[i], rawDatas[i]);
				}
			}

			return this;
		}
		
		#region Task 2

		/// <summary>
		/// For every F bit set apart from the pair's own, adds L if this pair is not open, else R
		/// if the bit's pair is not open, else D. Example: word 517 = F1|F3|N1 at idx 0, with pair
		/// 0 not open, gives L3.
		/// </summary>
		private void CheckLSBShortConnection(int idx, WireData wireData, int rawData)
		{
            if (IsWireBitExist((WireBit)rawData, WireBit.F1) && _arrWireBits[idx] != WireBit.F1)
			{
				if(!IsOpenConnection(idx))
				{
					wireData.WireConnections.Add(Connection.L1);
				}
				else if (!IsOpenConnection((int)WirePair.Pair1))
				{
					// Reached only when pair idx is open; the choice then rests on the pair named
					// by the bit, here Pair1.
					wireData.WireConnections.Add(Connection.R1);
				}
				else
				{
					// Both this pair and Pair1 are open.
					wireData.WireConnections.Add(Connection.D1);
				}
			}

            if (IsWireBitExist((WireBit)rawData, WireBit.F2) && _arrWireBits[idx] != WireBit.F2)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L2);
                }
                else if (!IsOpenConnection((int)WirePair.Pair2))
                {
                    wireData.WireConnections.Add(Connection.R2);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D2);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F3) && _arrWireBits[idx] != WireBit.F3)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L3);
                }
                else if (!IsOpenConnection((int)WirePair.Pair3))
                {
                    wireData.WireConnections.Add(Connection.R3);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D3);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F4) && _arrWireBits[idx] != WireBit.F4)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L4);
                }
                else if (!IsOpenConnection((int)WirePair.Pair4))
                {
                    wireData.WireConnections.Add(Connection.R4);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D4);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F5) && _arrWireBits[idx] != WireBit.F5)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L5);
                }
                else if (!IsOpenConnection((int)WirePair.Pair5))
                {
                    wireData.WireConnections.Add(Connection.R5);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D5);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F6) && _arrWireBits[idx] != WireBit.F6)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L6);
                }
                else if (!IsOpenConnection((int)WirePair.Pair6))
                {
                    wireData.WireConnections.Add(Connection.R6);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D6);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F7) && _arrWireBits[idx] != WireBit.F7)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L7);
                }
                else if (!IsOpenConnection((int)WirePair.Pair7))
                {
                    wireData.WireConnections.Add(Connection.R7);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D7);
                }
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F8) && _arrWireBits[idx] != WireBit.F8)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.L8);
                }
                else if (!IsOpenConnection((int)WirePair.Pair8))
                {
                    wireData.WireConnections.Add(Connection.R8);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.D8);
                }
            }

            // The shield bit follows the same rule, with WirePair.Shield (8) as the other pair.
            if (IsWireBitExist((WireBit)rawData, WireBit.FS) && _arrWireBits[idx] != WireBit.FS)
            {
                if (!IsOpenConnection(idx))
                {
                    wireData.WireConnections.Add(Connection.LS);
                }
                else if (!IsOpenConnection((int)WirePair.Shield))
                {
                    wireData.WireConnections.Add(Connection.RS);
                }
                else
                {
                    wireData.WireConnections.Add(Connection.DS);
                }
            }
        }

        #endregion

        #region Task 3

        /// <summary>
        /// Handles each N bit set other than the pair's own. It adds L only when the matching pair
        /// is open and no pair lists the remote connection for idx. _arrWireBits[idx + NUM_PAIRS]
        /// is the pair's own N bit.
        /// </summary>
        private void CheckMSBShortConnection(int idx, WireData wireData, int rawData)
        {
            // _arrWireBits[idx + NUM_PAIRS] relies on NUM_PAIRS already being set to 9 by
            // Interpret. HasRemoteConnection(idx) gives the same answer for every bit, so once a
            // matching entry exists, no L is added anywhere in this method.
            if (IsWireBitExist((WireBit)rawData, WireBit.N1) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N1 && IsOpenConnection((int)WirePair.Pair1) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L1);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N2) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N2 && IsOpenConnection((int)WirePair.Pair2) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L2);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N3) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N3 && IsOpenConnection((int)WirePair.Pair3) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L3);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N4) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N4 && IsOpenConnection((int)WirePair.Pair4) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L4);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N5) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N5 && IsOpenConnection((int)WirePair.Pair5) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L5);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N6) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N6 && IsOpenConnection((int)WirePair.Pair6) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L6);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N7) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N7 && IsOpenConnection((int)WirePair.Pair7) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L7);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.N8) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N8 && IsOpenConnection((int)WirePair.Pair8) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.L8);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.NS) && _arrWireBits[idx + NUM_PAIRS] != WireBit.NS && IsOpenConnection((int)WirePair.Shield) && !HasRemoteConnection(idx))
            {
                wireData.WireConnections.Add(Connection.LS);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reads the Open marks from the first pass; idx indexes WireDatas directly, so it takes a
        /// pair index or a WirePair cast to int.
        /// </summary>
        private bool IsOpenConnection(int idx)
        {
            return _wiremapData.WireDatas[idx].WireConnections.Contains(Connection.Open);
        }

		/// <summary>
		/// Scans only the first _rawDatas.Length entries, the pairs that Interpret processed.
		/// </summary>
		private bool HasRemoteConnection(int idx)
		{
		    // Maps a pair index to the Connection whose underlying value is 21 + idx; for example,
		    // idx 2 looks for value 23.
		    Connection con = (Connection)(21 + idx);
		    for (int i = 0; i < _rawDatas.Length; i++)
		    {
		        if (_wiremapData.WireDatas[i].WireConnections.Contains(con))
		        {
		            return true;
		        }
		    }
		    return false;
		}

		/// <summary>
		/// Requires every bit of wireBit to be present; with the single-bit flags used here it is a
		/// plain bit test.
		/// </summary>
		private bool IsWireBitExist(WireBit rawData, WireBit wireBit)
		{
			return (rawData & wireBit) == wireBit;
		}

		#endregion

        #region Task 1

        /// <summary>
        /// A pair is Open if either its own F bit or its own N bit is missing from its own word;
        /// for example, idx 0 with word 1 (F1 only) lacks N1 and gets Open.
        /// </summary>
        private void CheckOpenConnection(int idx, WireData wireData, int rawData)
		{
			if (!IsWireBitExist((WireBit)rawData, _arrWireBits[idx]) || !IsWireBitExist((WireBit)rawData, _arrWireBits[idx + NUM_PAIRS]))
			{
				wireData.WireConnections.Add(Connection.Open);
			}
		}

		/// <summary>
		/// Returns true only when no word, the pair's own included, has this pair's F bit, so a
		/// true result also means pair idx was marked Open in the first pass; an empty rawDatas
		/// returns true.
		/// </summary>
		private bool CheckColumnOpenConnection(int idx, int[] rawDatas)
		{
			for (int i = 0; i < rawDatas.Length; i++)
			{
				if (IsWireBitExist((WireBit)rawDatas[i], _arrWireBits[idx]))
				{
					return false;
				}
			}

			return true;
		}

        #endregion
    }
}
