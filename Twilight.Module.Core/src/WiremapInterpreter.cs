/*
 * Decodes wiremap readings into Connection entries added to the WireData items of a supplied
 * WiremapData. Each reading is a bitmask made of three nine-bit groups: F bits, N bits and S bits,
 * with one bit per pair plus the shield in each group. Interpret stores the data and readings in
 * fields and then runs three passes in a fixed order: open detection for every pair, then short
 * detection per pair, then split detection. The short checks read the OpenConnection results of
 * other pairs, so the open pass must finish for all pairs first. Because the helpers share the
 * stored fields, an instance holds one interpretation at a time.
 */
using System;
using System.Collections.Generic;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Models;

namespace Twilight.Module.Core
{
    public class WiremapInterpreter : IWiremapInterpreter
    {
        /// <summary>
        /// Bit layout of one reading: bits 0–8 are F1..FS, bits 9–17 are N1..NS, and bits 18–26 are
        /// S1..SS. Each group holds eight pairs followed by the shield.
        /// </summary>
        [Flags]
        private enum WireBit
        {
            F1  = (1 << 0), F2 = (1 << 1), F3 = (1 << 2), F4 = (1 << 3),
            F5  = (1 << 4), F6 = (1 << 5), F7 = (1 << 6), F8 = (1 << 7),
            FS  = (1 << 8),
            N1  = (1 << 9), N2 = (1 << 10), N3 = (1 << 11), N4 = (1 << 12),
            N5  = (1 << 13), N6 = (1 << 14), N7 = (1 << 15), N8 = (1 << 16),
            NS  = (1 << 17),
            S1  = (1 << 18), S2 = (1 << 19), S3 = (1 << 20), S4 = (1 << 21),
            S5  = (1 << 22), S6 = (1 << 23), S7 = (1 << 24), S8 = (1 << 25),
            SS  = (1 << 26)
        }

        /// <summary>
        /// The ordinal of each member is the index of that pair's reading and of its WireData. It
        /// is also the position of its F bit in _arrWireBits.
        /// </summary>
        private enum WirePair
        {
            Pair1, Pair2, Pair3, Pair4, Pair5, Pair6, Pair7, Pair8, Shield
        }

        /// <summary>
        /// Holds every WireBit value in ascending order. For pair index i, the F bit is at index i,
        /// the N bit at i + NUM_PAIRS, and the S bit at i + 2 * NUM_PAIRS.
        /// </summary>
        private readonly WireBit[] _arrWireBits;
        /// <summary>
        /// This field and _rawDatas are set by Interpret and read by IsOpenConnection and
        /// HasRemoteConnection. Those helpers only give meaningful results during an Interpret
        /// call.
        /// </summary>
        private Twilight.Infrastructure.Models.WiremapData _wiremapData;
        private decimal[] _rawDatas;
        /// <summary>
        /// The value 9 is the number of WirePair members and the size of each bit group. It serves
        /// as the offset from a pair's F bit to its N bit in _arrWireBits.
        /// </summary>
        private int NUM_PAIRS = 9;

        public WiremapInterpreter()
        {
            // Enum.GetValues returns the members sorted by value. Since every member is a single
            // ascending bit, the array order is exactly F1..FS, N1..NS, S1..SS.
            this._arrWireBits = Enum.GetValues(typeof(WireBit)) as WireBit[];
        }

        #region IWiremapInterpreter Implementation

        /// <summary>
        /// The readings are expected in WirePair order, at most nine of them. WireDatas must be a
        /// List&lt;WireData&gt; with an entry for each reading, or the casts throw. Each decimal
        /// reading is converted to WireBit, which drops any fraction and throws on values outside
        /// the int range. Results are appended to the existing WireConnections, and nothing here
        /// clears them first. Returns this for chaining.
        /// </summary>
        public IWiremapInterpreter Interpret(Twilight.Infrastructure.Models.WiremapData wiremapData, params decimal[] rawDatas)
        {
            _wiremapData = wiremapData;
            _rawDatas = rawDatas;

            // NUM_PAIRS stays 9, so idx + NUM_PAIRS is always the pair's own N bit. The passes run
            // over the readings given, one per pair in WirePair order; empty input makes every pass
            // a no-op.

            // check OpenConnection
            for (int i = 0; i < rawDatas.Length; ++i)
                CheckOpenConnection(i, ((List<Twilight.Infrastructure.Models.WireData>)_wiremapData.WireDatas)[i], rawDatas[i]);

            // Within one iteration, the MSB check runs only when no reading at all carries the
            // current pair's F bit.
            for (int i = 0; i < rawDatas.Length; ++i)
            {
                // check ShortConnections
                CheckLSBShortConnection(i, ((List<Twilight.Infrastructure.Models.WireData>)_wiremapData.WireDatas)[i], rawDatas[i]);
                // Example: at i = 0, this is true only if bit 0 (F1) is clear in every reading.
                var isColumnOpenConnection = CheckColumnOpenConnection(i, rawDatas);
                if (isColumnOpenConnection)
                    CheckMSBShortConnection(i, ((List<Twilight.Infrastructure.Models.WireData>)wiremapData.WireDatas)[i], rawDatas[i]);
            }

            // Split bits are read on their own, without reference to the open or short results, so
            // this pass only affects where the Split entries land in each list.
            for (int i = 0; i < rawDatas.Length; ++i)
                // check SplitConnections
                CheckSplitConnection(i, ((List<Twilight.Infrastructure.Models.WireData>)_wiremapData.WireDatas)[i], rawDatas[i]);



            return this;
        }

        #endregion

        /// <summary>
        /// For each F bit set in this reading, other than the pair's own, exactly one short is
        /// recorded. If this pair is not open, the plain ShortOfPn is added. If this pair is open
        /// but pair n is not, ShortOfPnOpen is added. If both are open, ShortOfPnRemote is added.
        /// Example: reading 2053 for Pair3 (idx 2) has F1 (1), F3 (4) and N3 (2048) set. Pair3 is
        /// therefore not open, so ShortOfP1 is added.
        /// </summary>
        private void CheckLSBShortConnection(int idx, Twilight.Infrastructure.Models.WireData wireData, decimal rawData)
        {
            if (IsWireBitExist((WireBit)rawData, WireBit.F1) && _arrWireBits[idx] != WireBit.F1)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP1);
                else if (!IsOpenConnection((int)WirePair.Pair1))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP1Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP1Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F2) && _arrWireBits[idx] != WireBit.F2)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP2);
                else if (!IsOpenConnection((int)WirePair.Pair2))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP2Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP2Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F3) && _arrWireBits[idx] != WireBit.F3)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP3);
                else if (!IsOpenConnection((int)WirePair.Pair3))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP3Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP3Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F4) && _arrWireBits[idx] != WireBit.F4)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP4);
                else if (!IsOpenConnection((int)WirePair.Pair4))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP4Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP4Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F5) && _arrWireBits[idx] != WireBit.F5)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP5);
                else if (!IsOpenConnection((int)WirePair.Pair5))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP5Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP5Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F6) && _arrWireBits[idx] != WireBit.F6)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP6);
                else if (!IsOpenConnection((int)WirePair.Pair6))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP6Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP6Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F7) && _arrWireBits[idx] != WireBit.F7)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP7);
                else if (!IsOpenConnection((int)WirePair.Pair7))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP7Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP7Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.F8) && _arrWireBits[idx] != WireBit.F8)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP8);
                else if (!IsOpenConnection((int)WirePair.Pair8))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP8Open);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP8Remote);
            }

            if (IsWireBitExist((WireBit)rawData, WireBit.FS) && _arrWireBits[idx] != WireBit.FS)
            {
                if (!IsOpenConnection(idx))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfPS);
                else if (!IsOpenConnection((int)WirePair.Shield))
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfPSOpen);
                else
                    wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfPSRemote);
            }
        }

        /// <summary>
        /// For each N bit set in this reading, other than the pair's own, ShortOfPn is added when
        /// pair n is open. The entry is skipped if any WireData already contains the Remote value
        /// derived from idx. Because this runs in the same loop as the LSB check, only Remote
        /// entries added for pairs 0 to idx can be found.
        /// </summary>
        private void CheckMSBShortConnection(int idx, Twilight.Infrastructure.Models.WireData wireData, decimal rawData)
        {
            if (IsWireBitExist((WireBit)rawData, WireBit.N1) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N1 && IsOpenConnection((int)WirePair.Pair1) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP1);

            if (IsWireBitExist((WireBit)rawData, WireBit.N2) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N2 && IsOpenConnection((int)WirePair.Pair2) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP2);

            if (IsWireBitExist((WireBit)rawData, WireBit.N3) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N3 && IsOpenConnection((int)WirePair.Pair3) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP3);

            if (IsWireBitExist((WireBit)rawData, WireBit.N4) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N4 && IsOpenConnection((int)WirePair.Pair4) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP4);

            if (IsWireBitExist((WireBit)rawData, WireBit.N5) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N5 && IsOpenConnection((int)WirePair.Pair5) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP5);

            if (IsWireBitExist((WireBit)rawData, WireBit.N6) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N6 && IsOpenConnection((int)WirePair.Pair6) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP6);

            if (IsWireBitExist((WireBit)rawData, WireBit.N7) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N7 && IsOpenConnection((int)WirePair.Pair7) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP7);

            if (IsWireBitExist((WireBit)rawData, WireBit.N8) && _arrWireBits[idx + NUM_PAIRS] != WireBit.N8 && IsOpenConnection((int)WirePair.Pair8) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfP8);

            if (IsWireBitExist((WireBit)rawData, WireBit.NS) && _arrWireBits[idx + NUM_PAIRS] != WireBit.NS && IsOpenConnection((int)WirePair.Shield) && !HasRemoteConnection(idx))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.ShortOfPS);
        }

        /// <summary>
        /// Reads the result of CheckOpenConnection. It is valid only after the first pass of
        /// Interpret has covered the index being asked about.
        /// </summary>
        private bool IsOpenConnection(int idx)
        {
            return ((List<Twilight.Infrastructure.Models.WireData>)_wiremapData.WireDatas)[idx].WireConnections.Contains(Twilight.Infrastructure.Models.WireData.Connection.OpenConnection);
        }

        /// <summary>
        /// Forms the Connection value by adding idx to the integer value of ShortOfP1Remote. For
        /// example, idx 2 gives ShortOfP1Remote + 2. It then searches the WireConnections of the
        /// first _rawDatas.Length entries for that value.
        /// </summary>
        private bool HasRemoteConnection(int idx)
        {
            var remote = (Twilight.Infrastructure.Models.WireData.Connection)((int)Twilight.Infrastructure.Models.WireData.Connection.ShortOfP1Remote + idx);
            for (int i = 0; i < _rawDatas.Length; ++i)
                if (((List<Twilight.Infrastructure.Models.WireData>)_wiremapData.WireDatas)[i].WireConnections.Contains(remote))
                    return true;

            return false;
        }

        /// <summary>
        /// True when every bit of wireBit is set in rawData. Every WireBit member is a single bit,
        /// so this tests one bit.
        /// </summary>
        private bool IsWireBitExist(WireBit rawData, WireBit wireBit)
        {
            return (rawData & wireBit) == wireBit;
        }

        /// <summary>
        /// A pair is open when either its own F bit or its own N bit is missing. Example for Pair2
        /// (idx 1): reading 1026 has F2 (2) and N2 (1024), so nothing is added. Reading 2 lacks N2,
        /// so OpenConnection is added.
        /// </summary>
        private void CheckOpenConnection(int idx, Twilight.Infrastructure.Models.WireData wireData, decimal rawData)
        {
            if (!IsWireBitExist((WireBit)rawData, _arrWireBits[idx]) || !IsWireBitExist((WireBit)rawData, _arrWireBits[idx + NUM_PAIRS]))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.OpenConnection);
        }

        /// <summary>
        /// Scans the same pair's F bit across all readings and returns false on the first hit. An
        /// empty array returns true.
        /// </summary>
        private bool CheckColumnOpenConnection(int idx, decimal[] rawDatas)
        {
            for (int i = 0; i < rawDatas.Length; ++i)
            {
                if (IsWireBitExist((WireBit)rawDatas[i], _arrWireBits[idx]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Each S bit maps directly to its Split entry, so a reading can add up to nine entries,
        /// one per pair and one for the shield.
        /// </summary>
        private void CheckSplitConnection(int idx, Twilight.Infrastructure.Models.WireData wireData, decimal rawData)
        {
            if (IsWireBitExist((WireBit)rawData, WireBit.S1))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split1);

            if (IsWireBitExist((WireBit)rawData, WireBit.S2))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split2);

            if (IsWireBitExist((WireBit)rawData, WireBit.S3))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split3);

            if (IsWireBitExist((WireBit)rawData, WireBit.S4))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split4);

            if (IsWireBitExist((WireBit)rawData, WireBit.S5))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split5);

            if (IsWireBitExist((WireBit)rawData, WireBit.S6))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split6);

            if (IsWireBitExist((WireBit)rawData, WireBit.S7))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split7);

            if (IsWireBitExist((WireBit)rawData, WireBit.S8))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.Split8);

            if (IsWireBitExist((WireBit)rawData, WireBit.SS))
                wireData.WireConnections.Add(Twilight.Infrastructure.Models.WireData.Connection.SplitS);
        }
    }
}
