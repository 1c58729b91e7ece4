using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public partial class KeyEventsBlock : ISORSerializer
    {
        public const string BLOCK_ID = "KeyEvents";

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
    }
}
