/*
 * Picks a block parser by tag number and passes the version on to the chosen sub-factory.
 */
using Twilight.TPDXParser.BlockUnit.GeneralUnit;
using Twilight.TPDXParser.BlockUnit.OTDRUnit;

namespace Twilight.TPDXParser.BlockUnit
{
    public class BlockFactory
    {
        public static IBlockParser GetInstance(int tag, int version)
        {
            switch (tag)
            {
                case 1: return GeneralFactory.GetInstance(version);
                case 2: return OTDRFactory.GetInstance(version);
            }
            // Tags other than 1 and 2 return null, so callers must check the result before calling
            // Deserialize.
            return null;
        }
    }
}
