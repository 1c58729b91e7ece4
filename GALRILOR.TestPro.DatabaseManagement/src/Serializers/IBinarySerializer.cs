/*
 * Generic contract converting an array of T to bytes and back.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Serializers
{
    public interface IBinarySerializer<T>
    {
        byte[] Serialize(T[] data);
        T[] Deserialize(byte[] data);
    }
}
