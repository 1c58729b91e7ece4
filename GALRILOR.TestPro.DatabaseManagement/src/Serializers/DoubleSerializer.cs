/*
 * Converts between double arrays and raw bytes with Buffer.BlockCopy, eight bytes per value in the
 * machine's native byte order; Serialize and Deserialize are inverses.
 */
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Serializers
{
    public class DoubleSerializer : IBinarySerializer<double>
    {
        public double[] Deserialize(byte[] data)
        {
            var doubles = new double[data.Length / 8];
            Buffer.BlockCopy(data, 0, doubles, 0, data.Length);
            return doubles;
        }

        public byte[] Serialize(double[] data)
        {
            var bytes = new byte[data.Length * 8];
            Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
