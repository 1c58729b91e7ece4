/*
 * Generic contract mapping a TPDX block to a T and back, reporting a TPDXError.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public interface IBlockSerializer<T>
    {
        TPDXError DeserializeBlock(in TPDXBlock block, out T output);
        TPDXError SerializeBlock(in T input, ref TPDXBlock block);
    }
}
