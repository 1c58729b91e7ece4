/*
 * Returns a new OTDR_v1 parser for any version number it is given.
 */
namespace Twilight.TPDXParser.BlockUnit.OTDRUnit
{
    public class OTDRFactory
    {
        public static IBlockParser GetInstance(int version)
        {
            return new OTDR_v1();
        }
    }
}
