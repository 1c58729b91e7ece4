using System;
using System.Collections.Generic;

namespace Twilight.Infrastructure.Serializers
{
    /// <summary>
    /// Stores a list of floats as a blob, 4 bytes each in machine byte order. A null blob (a column
    /// never written) reads as an empty list.
    /// </summary>
    public class FloatSerializer
    {
        public List<float> Deserialize(byte[] data)
        {
            if (data == null)
                return new List<float>();
            var floats = new float[data.Length / 4];
            Buffer.BlockCopy(data, 0, floats, 0, floats.Length * 4);
            return new List<float>(floats);
        }

        public byte[] Serialize(List<float> data)
        {
            var bytes = new byte[data.Count * 4];
            Buffer.BlockCopy(data.ToArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
