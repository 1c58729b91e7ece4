/*
 * Holds one record of the key-events list and reads or writes it as fixed-width numbers, a
 * six-character and a two-character field with no terminator, five marker ints and a
 * zero-terminated comment. KeyEventsBlock calls the reader constructor for each event in sequence,
 * so each Load must consume exactly this record's bytes.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public partial class KeyEvent : ISORSerializer
    {        
        public KeyEvent(ISORDataReader reader)
        {
            Load(reader);
        }
        /// <summary>
        /// Strings stay null here; GetSize needs Comment, and Save needs all three strings, set
        /// first.
        /// </summary>
        public KeyEvent()
        {
        }

        public short EventNumber { get; set; }
        public int EventPropagationTime { get; set; }
        public short AttenuationCoefficientLeadInFiber { get; set; }
        public short EventLoss { get; set; }
        public int EventReflectance { get; set; }
        public string EventCode { get; set; }
        public string LossMeasurementTechnique { get; set; }
        public int MarkerLocation1 { get; set; }
        public int MarkerLocation2 { get; set; }
        public int MarkerLocation3 { get; set; }
        public int MarkerLocation4 { get; set; }
        public int MarkerLocation5 { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// With an empty comment the size is 42 + 0 + 1 = 43 bytes; a ten-character comment gives
        /// 53.
        /// </summary>
        public int GetSize()
        {
            // The event code is 6 characters and the loss technique 2, both without an end byte.
            return 2 + 4 + 2 + 2 + 4 + 6 + 2 + (5 * 4) + Comment.Length + 1;
        }

        public SORError Load(ISORDataReader reader)
        {
            EventNumber = reader.GetShort();
            EventPropagationTime = reader.GetInt();
            AttenuationCoefficientLeadInFiber = reader.GetShort();
            EventLoss = reader.GetShort();
            EventReflectance = reader.GetInt();
            EventCode = reader.GetString(6);
            LossMeasurementTechnique = reader.GetString(2);
            MarkerLocation1 = reader.GetInt();
            MarkerLocation2 = reader.GetInt();
            MarkerLocation3 = reader.GetInt();
            MarkerLocation4 = reader.GetInt();
            MarkerLocation5 = reader.GetInt();
            Comment = reader.GetString();
            return SORError.NoError;
        }

        /// <summary>
        /// EventCode and LossMeasurementTechnique are written at exactly 6 and 2 characters: longer
        /// values are cut to that many, and shorter ones make the writer throw.
        /// </summary>
        public SORError Save(ISORDataWriter writer)
        {
            writer.SetShort(EventNumber);
            writer.SetInt(EventPropagationTime);
            writer.SetShort(AttenuationCoefficientLeadInFiber);
            writer.SetShort(EventLoss);
            writer.SetInt(EventReflectance);
            writer.SetString(EventCode, 6);
            writer.SetString(LossMeasurementTechnique, 2);
            writer.SetInt(MarkerLocation1);
            writer.SetInt(MarkerLocation2);
            writer.SetInt(MarkerLocation3);
            writer.SetInt(MarkerLocation4);
            writer.SetInt(MarkerLocation5);
            writer.SetString(Comment);
            return SORError.NoError;
        }
    }
}
