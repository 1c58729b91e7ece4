/*
 * Converts adapter information to and from the byte payload of a block. DeserializeBlock reads six
 * fields from block.Value in the same order SerializeBlock writes them: four unsigned shorts, a
 * date, then one more unsigned short. The two orders must stay identical, because the payload
 * holds no field names or tags, so inserting or moving a field on one side shifts every later
 * read.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class AdapterInformationSerializer : IBlockSerializer<IAdapterInformation>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IAdapterInformation output)
        {
            output = new AdapterInformation();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Version = wr.GetUShort();
                // AdapterID travels as its numeric value, so renumbering members of the AdapterID
                // enum changes how stored blocks read back.
                output.AdapterID = (AdapterID)wr.GetUShort();
                output.SerialNo = wr.GetUShort();
                output.AdapterCount = wr.GetUShort();
                output.CalibrationDate = wr.GetDate();
                output.HardwareVersion = wr.GetUShort();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IAdapterInformation input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetUShort(input.Version);
                wr.SetUShort((ushort)input.AdapterID);
                wr.SetUShort(input.SerialNo);
                wr.SetUShort(input.AdapterCount);
                wr.SetDate(input.CalibrationDate);
                wr.SetUShort(input.HardwareVersion);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
