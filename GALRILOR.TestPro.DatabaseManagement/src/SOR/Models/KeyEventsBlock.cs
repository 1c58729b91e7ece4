/*
 * Holds the key-events block: a zero-terminated ID, an event count, that many KeyEvent records,
 * then end-to-end loss and optical return loss with their marker positions. Load hands the same
 * reader to each KeyEvent in turn, so the records must sit back to back in the stream.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public partial class KeyEventsBlock : ISORSerializer
    {
        public const string BLOCK_ID = "KeyEvents";

        /// <summary>
        /// ID comes from the stream and Load creates KeyEvents; the parameterless constructor
        /// leaves KeyEvents null.
        /// </summary>
        public KeyEventsBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }

        public KeyEventsBlock()
        {
            ID = BLOCK_ID;
        }

        public string ID { get; private set; }
        public short NumberOfKeyEvents { get; set; }
        public List<KeyEvent> KeyEvents { get; set; }        
        public int EndToEndLoss { get; set; }
        public int EndToEndMarkerStartPosition { get; set; }
        public int EndToEndMarkerFinishPosition { get; set; }
        public ushort OpticalReturnLoss { get; set; }
        public int OpticalReturnMarkerStartPosition { get; set; }
        public int OpticalReturnMarkerFinishPosition { get; set; }

        public int GetSize()
        {
            // ID with its zero byte plus 2 for the count, then each event's size, then 22 trailer
            // bytes; "KeyEvents" with two empty-comment events gives 12 + 86 + 22 = 120.
            int size = ID.Length + 1 + 2;
            for (int i = 0; i < KeyEvents.Count; i++)
            {
                size = size + KeyEvents[i].GetSize();
            }
            return size + 4 + 4 + 4 + 2 + 4 + 4;
        }

        public SORError Load(ISORDataReader reader)
        {
            ID = reader.GetString();
            // A zero or negative count reads no events and goes straight to the trailer fields.
            NumberOfKeyEvents = reader.GetShort();
            KeyEvents = new List<KeyEvent>();
            for (int i = 0; i < NumberOfKeyEvents; i++)
            {
                KeyEvents.Add(new KeyEvent(reader));
            }
            EndToEndLoss = reader.GetInt();
            EndToEndMarkerStartPosition = reader.GetInt();
            EndToEndMarkerFinishPosition = reader.GetInt();
            OpticalReturnLoss = reader.GetUShort();
            OpticalReturnMarkerStartPosition = reader.GetInt();
            OpticalReturnMarkerFinishPosition = reader.GetInt();
            return SORError.NoError;
        }

        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(ID);
            // The written count is the list's length; NumberOfKeyEvents is not used on save.
            writer.SetShort((short)KeyEvents.Count);
            for (int i = 0; i < KeyEvents.Count; i++)
            {
                KeyEvents[i].Save(writer);
            }
            writer.SetInt(EndToEndLoss);
            writer.SetInt(EndToEndMarkerStartPosition);
            writer.SetInt(EndToEndMarkerFinishPosition);
            writer.SetUShort(OpticalReturnLoss);
            writer.SetInt(OpticalReturnMarkerStartPosition);
            writer.SetInt(OpticalReturnMarkerFinishPosition);
            return SORError.NoError;
        }
    }
}
