/*
 * Returns a new General_v1 parser for any version number it is given.
 */
namespace Twilight.TPDXParser.BlockUnit.GeneralUnit
{
    public class GeneralFactory
    {
        public static IBlockParser GetInstance(int version)
        {
            return new General_v1();
        }
    }
}
