/*
 * Converts a copper RF result to and from a block payload. The layout starts with a pair count, a
 * sweep point count and the result name. Next come NoPairs×TotalSweepPoints local floats, the same
 * number of remote floats, and a limit point count with its floats. Eight per-pair arrays follow
 * only when that count is above zero. DeserializeBlock checks each count against the block length
 * before allocating.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    #region Copper RFR Source Code
    public class CopperRFResultSerializer : IBlockSerializer<ICuRFResult>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out ICuRFResult output)
        {
            output = new RFResult();
            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.NoPairs = wr.GetShort();
                output.TotalSweepPoints = wr.GetInt();
                output.Result = (ResultType)System.Enum.Parse(typeof(ResultType), wr.GetString());

                // The counts come from the payload, so negative values are rejected, and the bytes
                // both sweep blocks need (pairs × points × 2 sides × 4 bytes) must not exceed the
                // whole block length. For example, 4 pairs and 100 points need 4×100×2×4 = 3200
                // bytes. The cast to long keeps a product such as 30000 pairs × 2000000 points
                // from overflowing int.
                if (output.NoPairs < 0 || output.TotalSweepPoints < 0 ||
                    (long)output.NoPairs * output.TotalSweepPoints * 2 * sizeof(float) > ms.Length)
                {
                    throw new InvalidDataException("Sweep point count exceeds block size.");
                }

                // Arrays are jagged: one row per pair, each TotalSweepPoints long, and all local
                // rows are read before any remote row.
                output.LocalData = new float[output.NoPairs][];
                output.RemoteData = new float[output.NoPairs][];

                for (int j = 0; j < output.NoPairs; ++j)
                {
                    output.LocalData[j] = new float[output.TotalSweepPoints];
                    for (int i = 0; i < output.TotalSweepPoints; ++i) { output.LocalData[j][i] = wr.GetFloat(); }
                }

                for (int j = 0; j < output.NoPairs; ++j)
                {
                    output.RemoteData[j] = new float[output.TotalSweepPoints];
                    for (int i = 0; i < output.TotalSweepPoints; ++i) { output.RemoteData[j][i] = wr.GetFloat(); }
                }

                output.TotalLimitPoints = wr.GetInt();
                // The limit curve gets the same check, at 4 bytes per point, so 50 limit points
                // need 200 bytes of block length.
                if (output.TotalLimitPoints < 0 ||
                    (long)output.TotalLimitPoints * sizeof(float) > ms.Length)
                {
                    throw new InvalidDataException("Limit point count exceeds block size.");
                }
                output.LimitData = new float[output.TotalLimitPoints];
                for (int i = 0; i < output.TotalLimitPoints; ++i) { output.LimitData[i] = wr.GetFloat(); }

                // The eight per-pair arrays are in the payload only when there is a limit curve.
                // With zero limit points they are not read, and these properties keep whatever the
                // RFResult constructor gave them.
                if (output.TotalLimitPoints > 0)
                {
                    output.LocalMarginFreq = new int[output.NoPairs];
                    output.RemoteMarginFreq = new int[output.NoPairs];
                    output.LocalValueFreq = new int[output.NoPairs];
                    output.RemoteValueFreq = new int[output.NoPairs];

                    output.LocalMarginDetail = new float[output.NoPairs];
                    output.RemoteMarginDetail = new float[output.NoPairs];
                    output.LocalValueDetail = new float[output.NoPairs];
                    output.RemoteValueDetail = new float[output.NoPairs];

                    // Frequencies are stored as 16-bit shorts and widened to int here, and all
                    // four short arrays come before the four float arrays.
                    for (int i = 0; i < output.NoPairs; ++i) { output.LocalMarginFreq[i] = wr.GetShort(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.RemoteMarginFreq[i] = wr.GetShort(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.LocalValueFreq[i] = wr.GetShort(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.RemoteValueFreq[i] = wr.GetShort(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.LocalMarginDetail[i] = wr.GetFloat(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.RemoteMarginDetail[i] = wr.GetFloat(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.LocalValueDetail[i] = wr.GetFloat(); }

                    for (int i = 0; i < output.NoPairs; ++i) { output.RemoteValueDetail[i] = wr.GetFloat(); }
                }
            }
            return TPDXError.NoError;
        }

        /// <summary>
        /// LocalData and RemoteData must hold at least NoPairs rows of at least TotalSweepPoints
        /// values, and LimitData must hold TotalLimitPoints values. When TotalLimitPoints is above
        /// zero, the eight per-pair arrays must hold at least NoPairs entries. Shorter arrays throw
        /// IndexOutOfRangeException partway through writing.
        /// </summary>
        public TPDXError SerializeBlock(in ICuRFResult input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer ss = new QtBigEndianSerializer(ms))
            {
                ss.SetShort(input.NoPairs);
                ss.SetInt(input.TotalSweepPoints);
                ss.SetString(input.Result.ToString());
                for (int j = 0; j < input.NoPairs; j++)
                {
                    for (int i = 0; i < input.TotalSweepPoints; ++i)
                    { ss.SetFloat(input.LocalData[j][i]); }
                }
                for (int j = 0; j < input.NoPairs; j++)
                {
                    for (int i = 0; i < input.TotalSweepPoints; ++i)
                    { ss.SetFloat(input.RemoteData[j][i]); }
                }
                ss.SetInt(input.TotalLimitPoints);
                for (int i = 0; i < input.TotalLimitPoints; ++i)
                { ss.SetFloat(input.LimitData[i]); }
                if (input.TotalLimitPoints > 0)
                {
                    // Each frequency is narrowed to short, so it must lie within −32768 to 32767
                    // to read back unchanged.
                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetShort((short)input.LocalMarginFreq[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetShort((short)input.RemoteMarginFreq[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetShort((short)input.LocalValueFreq[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetShort((short)input.RemoteValueFreq[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetFloat(input.LocalMarginDetail[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetFloat(input.RemoteMarginDetail[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetFloat(input.LocalValueDetail[i]); }

                    for (int i = 0; i < input.NoPairs; ++i) { ss.SetFloat(input.RemoteValueDetail[i]); }
                }
            }

            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }

    #endregion Copper RFR Source Code
}
