/*
 * Holds one entry of a block map: an identifier string, a revision number and a size. Load and
 * Save move these three fields through the reader or writer in the same fixed order, and GetSize
 * gives the byte count of that layout.
 */
using System;
using System.Text;

using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class BlockInformation : ISORSerializer
    {
        public BlockInformation(ISORDataReader reader)
        {
            Load(reader);

        }

        /// <summary>
        /// Starts at revision 200 but leaves ID null, so ID must be assigned before GetSize or Save
        /// is called.
        /// </summary>
        public BlockInformation()
        {
            BlockRevision = new RevisionNo(200);
        }

        /// <summary>
        /// ID
        /// </summary>
        public String ID { get; set; }

        /// <summary>
        /// Block Revision
        /// </summary>
        public RevisionNo BlockRevision { get; private set; }

        /// <summary>
        /// Size
        /// </summary>
        public Int32 Size { get; set; }

        #region ISORSerializer implementation

        public SORError Load(ISORDataReader reader)
        {
            this.ID = reader.GetString();
            this.BlockRevision = new RevisionNo(reader.GetUShort());
            this.Size = reader.GetInt();
      

            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(this.ID);
            writer.SetUShort(this.BlockRevision.Revision);
            writer.SetInt(this.Size);
           
            return SORError.NoError;
        }
        #endregion

        public Int32 GetSize()
        {
            // ID characters plus one extra byte, 2 for the ushort revision and 4 for the int size;
            // for example, ID "GenParams" gives 9 + 1 + 2 + 4 = 16.
            return ID.Length + 1 + 2 + 4;
        }
    }
}
