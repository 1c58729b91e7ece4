/*
 * Models the general-parameters block as a flat record of strings, shorts and ints. Load and Save
 * walk one identical field sequence through the reader or writer. LanguageCode and CurrentDataFlag
 * are fixed two-character strings, and every other string is variable length. GetSize totals the
 * bytes of that layout.
 */
using System;
using System.Text;

using GALRILOR.TestPro.DatabaseManagement.SOR.Models;
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class GeneralParametersBlock : ISORSerializer
    {
        public const String BLOCK_ID = "GenParams";

        /// <summary>
        /// ID comes from the stream here, not from BLOCK_ID.
        /// </summary>
        public GeneralParametersBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }

        /// <summary>
        /// Only ID is set, so every other string stays null and GetSize throws until all of them
        /// are assigned.
        /// </summary>
        public GeneralParametersBlock()
        {
            ID = BLOCK_ID;
        }

        public string ID { get; private set; }
        public string LanguageCode { get; set; }
        public string CableID { get; set; }
        public string FiberID { get; set; }
        public Int16 FiberType { get; set; }
        public Int16 NominalWavelength { get; set; }
        public string OriginatingLocation { get; set; }
        public string TerminatingLocation { get; set; }
        public string CableCode { get; set; }
        public string CurrentDataFlag { get; set; }
        public Int32 UserOffset { get; set; }
        public Int32 UserOffsetDistance { get; set; }
        public string Operator { get; set; }
        public string Comment { get; set; }

        public Int32 GetSize()
        {
            // Each variable-length string adds its Length plus 1, and the two fixed fields add
            // only their Length; shorts add 2 and ints add 4. Example: ID "GenParams" (10), "EN"
            // (2), five empty strings (1 each), "BC" (2), two shorts (4) and two ints (8) total
            // 33.
            return ID.Length + 1 + LanguageCode.Length + CableID.Length + 1 +
                FiberID.Length + 1 + 2 + 2 + OriginatingLocation.Length + 1 + 
                TerminatingLocation.Length + 1 + CableCode.Length + 1 + CurrentDataFlag.Length +
                4 + 4 + Operator.Length + 1 + Comment.Length + 1;
        }

        /// <summary>
        /// The read order must match Save field for field, since each call advances the same
        /// reader.
        /// </summary>
        public SORError Load(ISORDataReader reader)
        {
            this.ID = reader.GetString();
            // Reads exactly two characters instead of a variable-length string.
            this.LanguageCode = reader.GetString(2) ;
            this.CableID = reader.GetString();
            this.FiberID = reader.GetString();
            this.FiberType = reader.GetShort();
            this.NominalWavelength = reader.GetShort();
            this.OriginatingLocation = reader.GetString();
            this.TerminatingLocation = reader.GetString();
            this.CableCode = reader.GetString();
            this.CurrentDataFlag = reader.GetString(2);
            this.UserOffset = reader.GetInt();
            this.UserOffsetDistance = reader.GetInt();
            this.Operator = reader.GetString();
            this.Comment = reader.GetString();


            return SORError.NoError;
        }

        /// <summary>
        /// Writes in exactly the order Load reads.
        /// </summary>
        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(this.ID);
            writer.SetString(this.LanguageCode,2);
            writer.SetString(this.CableID);
            writer.SetString(this.FiberID);
            writer.SetShort(this.FiberType);
            writer.SetShort(this.NominalWavelength);
            writer.SetString(this.OriginatingLocation);
            writer.SetString(this.TerminatingLocation);
            writer.SetString(this.CableCode);
            writer.SetString(this.CurrentDataFlag,2);
            writer.SetInt(this.UserOffset);
            writer.SetInt(this.UserOffsetDistance);
            writer.SetString(this.Operator);
            writer.SetString(this.Comment);
            return SORError.NoError;
        }
    }
}
