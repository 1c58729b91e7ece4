using System.Collections.Generic;

namespace Twilight.Infrastructure.Serializers
{
    /// <summary>
    /// The list form of DatabaseManagement's IntSerializer, for blob columns. A null blob (a column never
    /// written) reads as an empty list.
    /// </summary>
    public class IntSerializer
    {
        private readonly GALRILOR.TestPro.DatabaseManagement.Serializers.IntSerializer _serializer = new GALRILOR.TestPro.DatabaseManagement.Serializers.IntSerializer();

        public List<int> Deserialize(byte[] data)
        {
            return data == null ? new List<int>() : new List<int>(_serializer.Deserialize(data));
        }

        public byte[] Serialize(List<int> data)
        {
            return _serializer.Serialize(data.ToArray());
        }
    }
}
