using System.Collections.Generic;

namespace Twilight.Infrastructure.Serializers
{
    /// <summary>
    /// The list form of DatabaseManagement's FloatSerializer, for blob columns. A null blob (a column never
    /// written) reads as an empty list.
    /// </summary>
    public class FloatSerializer
    {
        private readonly GALRILOR.TestPro.DatabaseManagement.Serializers.FloatSerializer _serializer = new GALRILOR.TestPro.DatabaseManagement.Serializers.FloatSerializer();

        public List<float> Deserialize(byte[] data)
        {
            return data == null ? new List<float>() : new List<float>(_serializer.Deserialize(data));
        }

        public byte[] Serialize(List<float> data)
        {
            return _serializer.Serialize(data.ToArray());
        }
    }
}
