using System;
using System.Collections.Generic;

namespace Twilight.Infrastructure.Serializers
{
    /// <summary>
    /// Stores a list of ints as a blob, 4 bytes each in machine byte order. A null blob (a column
    /// never written) reads as an empty list.
    /// </summary>
    public class IntSerializer
    {
        public List<int> Deserialize(byte[] data)
        {
            if (data == null)
                return new List<int>();
            var ints = new int[data.Length / 4];
            Buffer.BlockCopy(data, 0, ints, 0, ints.Length * 4);
            return new List<int>(ints);
        }

        public byte[] Serialize(List<int> data)
        {
            var bytes = new byte[data.Count * 4];
            Buffer.BlockCopy(data.ToArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
