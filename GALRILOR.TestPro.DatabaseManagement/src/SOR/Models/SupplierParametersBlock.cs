/*
 * Holds the supplier block: eight zero-terminated strings, the block ID first and then instrument
 * and software descriptions, read and written in the same order.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class SupplierParametersBlock : ISORSerializer
    {
        public const string BLOCK_ID = "SupParams";

        /// <summary>
        /// ID is taken from the stream; the other constructor sets it to BLOCK_ID and leaves the
        /// rest null.
        /// </summary>
        public SupplierParametersBlock(ISORDataReader serializer)
        {
            Load(serializer);
        }

        public SupplierParametersBlock()
        {
            ID = BLOCK_ID;
        }

        public string ID { get; private set; }
        public string SupplierName { get; set; }
        public string OTDRMainframeID { get; set; }
        public string OTDRMainframeSN { get; set; }
        public string OpticalModuleID { get; set; }
        public string OpticalModuleSN { get; set; }
        public string SoftwareRevision { get; set; }
        public string Other { get; set; }

        public int GetSize()
        {
            // Each string costs its length plus one zero byte; "SupParams" with seven empty
            // strings gives 10 + 7 = 17. This matches the written bytes only for characters the
            // writer encodes in one byte, and a null string throws here.
            return ID.Length + 1 +
                (SupplierName.Length + 1) +
                (OTDRMainframeID.Length + 1) +
                (OTDRMainframeSN.Length + 1) +
                (OpticalModuleID.Length + 1) +
                (OpticalModuleSN.Length + 1) +
                (SoftwareRevision.Length + 1) +
                (Other.Length + 1);
        }

        public SORError Load(ISORDataReader reader)
        {
            ID = reader.GetString();
            SupplierName = reader.GetString();
            OTDRMainframeID = reader.GetString();
            OTDRMainframeSN = reader.GetString();
            OpticalModuleID = reader.GetString();
            OpticalModuleSN = reader.GetString();
            SoftwareRevision = reader.GetString();
            Other = reader.GetString();
            return SORError.NoError;
        }

        /// <summary>
        /// Every property must be non-null before Save, since the writer turns each into a char
        /// array.
        /// </summary>
        public SORError Save(ISORDataWriter writer)
        {
            writer.SetString(ID);
            writer.SetString(SupplierName);
            writer.SetString(OTDRMainframeID);
            writer.SetString(OTDRMainframeSN);
            writer.SetString(OpticalModuleID);
            writer.SetString(OpticalModuleSN);
            writer.SetString(SoftwareRevision);
            writer.SetString(Other);
            return SORError.NoError;
        }
    }
}
