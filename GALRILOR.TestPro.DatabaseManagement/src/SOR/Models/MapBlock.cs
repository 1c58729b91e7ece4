/*
 * Models the map block: a header of ID, revision, total size and a count, followed by one
 * BlockInformation per listed block. The stored count includes the map itself, so Save writes
 * Blocks.Count + 1 and Load reads one entry fewer than the count. Load recomputes the size with
 * GetSize and reports a mismatch against the stored value.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class MapBlock : ISORSerializer
    {
        public const String BLOCK_ID = "Map";

        public MapBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }


        public MapBlock()
        {
            ID = BLOCK_ID;
            MapRevision = new RevisionNo(200);
            Blocks = new List<BlockInformation>();
        }


        /// <summary>
        /// ID
        /// </summary>
        public String ID { get; private set; }

        /// <summary>
        /// Map Revision
        /// </summary>
        public RevisionNo MapRevision { get; private set; }

        /// <summary>
        /// Number of blocks
        /// </summary>
        public Int16 NumberOfBlocks { get; set; }

        /// <summary>
        /// Block size
        /// </summary>
        public Int32 BlockSize { get; set; }

        /// <summary>
        /// Blocks
        /// 
        /// List of (Block's) Block Information
        /// </summary>
        public List<BlockInformation> Blocks { get; set; }

        #region ISORSerializer implementation

        public SORError Load(ISORDataReader reader)
        {
            this.ID = reader.GetString();
            this.MapRevision = new RevisionNo(reader.GetUShort());
            // The size comes before the count in the stream, which is the reverse of the property
            // order.
            this.BlockSize = reader.GetInt();
            this.NumberOfBlocks = reader.GetShort();

            Blocks = new List<BlockInformation>();
            // Starting at 1 skips the map's own slot; a count of 4 reads 3 entries, and a count of
            // 0 or 1 reads none.
            for (int i = 1; i < NumberOfBlocks; i++)
                Blocks.Add(new BlockInformation(reader));

            // The object stays fully loaded even when this returns SizeMismatch.
            if (BlockSize != GetSize())
                return SORError.SizeMismatch;

            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(this.ID);
            writer.SetUShort(this.MapRevision.Revision);
            // Writes the recomputed size, so the BlockSize property is ignored on save.
            writer.SetInt(this.GetSize());
            writer.SetShort((short)(this.Blocks.Count + 1));

            foreach (BlockInformation block in this.Blocks)
                block.Save(writer);

            return SORError.NoError;
        }
        #endregion

        public int GetSize()
        {
            // Header: ID + 1, 2 for the revision, 4 for the size and 2 for the count; "Map" gives
            // 12, and one "GenParams" entry brings it to 28.
            int size = ID.Length + 1 + 2 + 4 + 2;

            foreach (BlockInformation block in Blocks)
                size += block.GetSize();

            return size;
        }
    }
}
