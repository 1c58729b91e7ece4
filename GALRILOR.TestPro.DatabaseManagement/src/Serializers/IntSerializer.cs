using System;

namespace GALRILOR.TestPro.DatabaseManagement.Serializers
{
    /// <summary>
    /// Converts between int arrays and raw bytes with Buffer.BlockCopy, four bytes per value in the
    /// machine's native byte order; both directions mirror each other.
    /// </summary>
    public class IntSerializer : IBinarySerializer<int>
    {
        public int[] Deserialize(byte[] data)
        {
            var floats = new int[data.Length / 4];
            Buffer.BlockCopy(data, 0, floats, 0, data.Length);
            return floats;
        }

        public byte[] Serialize(int[] data)
        {
            var bytes = new byte[data.Length * 4];
            Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
