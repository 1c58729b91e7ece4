/*
 * Contract for block parsers: each one reads one block body from the serializer's current
 * position.
 */
using Twilight.TPDXParser.BlockUnit.Models;

namespace Twilight.TPDXParser.BlockUnit
{
    public interface IBlockParser
    {
        BlockData Deserialize(IRawResultSerializerTPDX serializer);
    }
}
