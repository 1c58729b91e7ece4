/*
 * Converts an OTDR test limit to and from a block payload: name, standard, a performance grade
 * stored as its member name, then three loss limits (total, connector, splice). DeserializeBlock
 * reads the fields into a new OTDRTestLimit in exactly the order SerializeBlock writes them.
 * Unlike the float fields of the cable serializers, these limits are written as doubles.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class OTDRTestLimitSerializer : IBlockSerializer<IOTDRLimit>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IOTDRLimit output)
        {
            output = new OTDRTestLimit();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Name = wr.GetString();
                output.Standard = wr.GetString();
                // The grade is matched by member name, so an unknown or renamed name makes
                // Enum.Parse throw instead of returning an error code.
                output.PerformanceGrade = (FiberPerformanceGrade)System.Enum.Parse(typeof(FiberPerformanceGrade), wr.GetString());
                output.TotalLossLimit = wr.GetDouble();
                output.ConnectorLossLimit = wr.GetDouble();
                output.SpliceLossLimit = wr.GetDouble();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IOTDRLimit input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.Name);
                wr.SetString(input.Standard);
                wr.SetString(input.PerformanceGrade.ToString());
                wr.SetDouble(input.TotalLossLimit);
                wr.SetDouble(input.ConnectorLossLimit);
                wr.SetDouble(input.SpliceLossLimit);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
