/*
 * Packs a series of float samples into bytes and back. The first sample is stored as a 16-bit
 * integer in tenths. Each later sample is stored as a 4-bit index into a fixed table of step
 * values, two per byte, low nibble first. Encode and Decode share that table and both rebuild
 * values by adding steps to the previous value, so they must change together.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

namespace Twilight.Module.Core
{
    public class HBCompression : IHBCompression
    {
        private readonly Dictionary<int, float> _compTable;

        public HBCompression()
        {
            _compTable = new Dictionary<int, float>
            {
                {0, 0.0f}, {1, 0.1f}, {2, -0.1f}, {3, 0.3f}, {4, -0.3f}, {5, 0.7f}, {6, -0.7f}, {7, 1.1f}, {8, -1.1f}, {9, 1.5f}, {10, -1.5f}, {11, 1.9f}, {12, -1.9f}, {13, 2.4f}, {14, -2.4f}, {15, 2.9f}
            };
        }

        /// <summary>
        /// Needs at least two bytes. Example: a header worth 300 starts the list at 30.0, and each
        /// further byte then adds up to two values.
        /// </summary>
        public List<float> Decode(byte[] encoded, int? size = null)
        {
            var decoded = new List<float>();
            using (Stream stream = new MemoryStream(encoded))
            {
                float datum = BitConverter.ToInt16(new[] { (byte)stream.ReadByte(), (byte)stream.ReadByte() }, 0) * 0.1f;
                decoded.Add((float)Math.Round(datum, 4));

                for (int i = 2; i < stream.Length; i++)
                {
                    decoded.Add((float)Math.Round(decoded.Last() + _compTable[encoded[i] & 0xF], 4));
                    // When size is null both nibbles of each byte are decoded. The size limit also
                    // drops the unused high nibble when the count is odd.
                    if (size == null || decoded.Count < size)
                        decoded.Add((float)Math.Round(decoded.Last() + _compTable[encoded[i] >> 0x4], 4));
                }

                return decoded;
            }
        }

        public List<byte> Encode(float[] data)
        {
            //first point is an integer of resolution 0.1
            var encoded = new List<byte>();
            // previous tracks the value the decoder will rebuild, not the input, so rounding from
            // the table does not pile up across samples. data[0] is read at once, so data must not
            // be empty.
            var previous = data[0];
            encoded.AddRange(BitConverter.GetBytes((short)(data[0] * 10.0f)));
            for (int i = 1; i < data.Length; i += 2) //iterate through pairs
            {
                byte result;
                if (i == data.Length - 1) //last one just encode once
                {
                    result = (byte)GetClosestEncoder(data[i] - previous);
                    previous += _compTable[result];
                }
                else
                {
                    result = (byte)GetClosestEncoder(data[i] - previous);
                    previous += _compTable[result];
                    result += (byte)(GetClosestEncoder(data[i + 1] - (previous)) << 0x4); //shift left 4 bits
                    previous += _compTable[result >> 4];
                }
                encoded.Add(result);
            }

            return encoded;
        }

        /// <summary>
        /// Matches Encode's output length. Example: 7 values give (int)(3.5 + 2) = 5 bytes, made of
        /// the 2-byte header and three pair bytes.
        /// </summary>
        public int GetCompressionSize(int dataSize)
        {
            return (int)(dataSize * 0.5 + 2);
        }

        /// <summary>
        /// Picks the table key whose step lies nearest to value; on a tie the first key found wins.
        /// </summary>
        private int GetClosestEncoder(float value)
        {
            var encoder = 0;
            var min = 999.0;

            foreach (KeyValuePair<int, float> kvp in _compTable)
            {
                var test = Math.Abs(value - kvp.Value);
                if (test < min)
                {
                    encoder = kvp.Key;
                    min = test;
                }
            }

            return encoder;
        }
    }
}
