/*
 * Parses a file's header and first block into HeaderData. The whole file is loaded into a buffer,
 * and the serializer is pointed at a reader over it. Fields are then read in a fixed order: 4
 * identifier bytes, version, CRC, length, then a block header and its body.
 */
using System.IO;
using Twilight.TPDXParser.BlockUnit;
using Twilight.TPDXParser.BlockUnit.Models;

namespace Twilight.TPDXParser.HeaderUnit
{
    public class Header_v1 : IHeader
    {
        private readonly IRawResultSerializerTPDX _serializer;

        public Header_v1(IRawResultSerializerTPDX serializer)
        {
            _serializer = serializer;
        }

        public HeaderData Deserialize(string filename)
        {
            var header = new HeaderData();
            using (var fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                // An empty file returns the header untouched: Identification is null, the numbers
                // are 0 and BlockList is empty.
                if (fs.Length == 0) return header;
                using (var reader = new BinaryReader(new MemoryStream(buffer)))
                {
                    // The serializer keeps Reader as state, and each Deserialize call repoints it.
                    // Every Get call below depends on this assignment happening first.
                    _serializer.Reader = reader;

                    //Headers Section of TPDX File
                    char[] identifier = new char[4];
                    // Each byte is widened to a char on its own, so the four bytes map one-to-one
                    // to characters.
                    for (int i = 0; i < 4; i++)
                        identifier[i] = (char)_serializer.GetByte();

                    header.Identification = identifier;
                    header.Version = _serializer.GetUShort();
                    header.CRC16 = _serializer.GetShort();
                    header.Length = _serializer.GetInt();

                    //Header Template, Its a List that contains all the block
                    int tag_type = _serializer.GetInt();
                    ushort block_version = _serializer.GetUShort();
                    uint block_length = _serializer.GetUInt();
                    // Only one block is read. Its tag, version and length are stored as read, and
                    // Length does not limit how much the body parser consumes.
                    var blocks = new System.Collections.Generic.List<Block<BlockData>>();
                    var blockResult = new Block<BlockData>
                    {
                        Tag = (Tag)tag_type,
                        Version = block_version,
                        Length = block_length
                    };

                    // The body is parsed with the tag-1 general parser, whose fields start right
                    // after the 10-byte block header.
                    blockResult.Value = BlockFactory.GetInstance(1, 1).Deserialize(_serializer);

                    blocks.Add(blockResult);
                    header.BlockList = blocks;
                }

            }
            return header;
        }
    }
}
