/*
 * Parser for tag 2: Deserialize returns a default OTDREventData and reads nothing, so the
 * serializer position stays where it was.
 */
using Twilight.TPDXParser.BlockUnit.Models;
using Twilight.TPDXParser.BlockUnit.OTDRUnit.Models;

namespace Twilight.TPDXParser.BlockUnit.OTDRUnit
{
    public class OTDR_v1: IBlockParser
    {
        public BlockData Deserialize(IRawResultSerializerTPDX serializer)
        {
            return new OTDREventData();
        }
    }
}
