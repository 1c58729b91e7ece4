/*
 * Returns a Header_v1 backed by a new big-endian serializer, whatever the version.
 */
namespace Twilight.TPDXParser.HeaderUnit
{
    public class HeaderFactory
    {
        public static IHeader GetInstance(int version)
        {
            return new Header_v1(new QtBigEndianSerializerTPDX());
        }
    }
}
