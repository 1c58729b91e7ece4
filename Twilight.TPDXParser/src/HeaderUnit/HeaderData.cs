/*
 * Result of parsing one file: the file-header fields plus the list of parsed blocks, with
 * sqlite-net keying Id.
 */
using System.Collections.Generic;
using SQLite;
using Twilight.TPDXParser.BlockUnit.Models;

namespace Twilight.TPDXParser.HeaderUnit
{
    public class HeaderData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public char[] Identification { get; set; }
        public ushort Version { get; set; }
        public short CRC16 { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// Starts empty, so an empty file still yields a non-null list.
        /// </summary>
        public IList<Block<BlockData>> BlockList { get; set; } = new List<Block<BlockData>>();
    }
}
