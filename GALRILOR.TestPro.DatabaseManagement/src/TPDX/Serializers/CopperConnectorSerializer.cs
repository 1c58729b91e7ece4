/*
 * Converts a copper connector description to and from a block payload: two plain strings followed
 * by two enums written as their member names. DeserializeBlock must read the four strings in the
 * order SerializeBlock writes them, since the payload carries no field tags.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class CopperConnectorSerializer : IBlockSerializer<ICuConnector>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out ICuConnector output)
        {
            output = new CopperConnector();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Name = wr.GetString();
                output.Manufacturer = wr.GetString();
                output.ConnectorType = (CopperConnectorType)System.Enum.Parse(typeof(CopperConnectorType), wr.GetString());
                output.PerformanceGrade = (PerformanceGrade)System.Enum.Parse(typeof(PerformanceGrade), wr.GetString());
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in ICuConnector input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.Name);
                wr.SetString(input.Manufacturer);
                wr.SetString(input.ConnectorType.ToString());
                wr.SetString(input.PerformanceGrade.ToString());
            }
            // ToArray is taken after the using block has disposed the serializer, so it sees every
            // byte written, and MemoryStream.ToArray still works on a closed stream.
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
