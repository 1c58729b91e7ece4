/*
 * Envelope for one block: the Tag, Version, Length and CRC16 header fields plus the parsed Value.
 */
namespace Twilight.TPDXParser.BlockUnit.Models
{
    public class Block<T>
    {
        public Tag Tag { get; set; }
        public ushort Version { get; set; }
        public uint Length { get; set; }
        public T Value { get; set; }
        public short CRC16 { get; set; }
    }
}
