/*
 * Converts a fiber connector's name and manufacturer to and from a block payload. SerializeBlock
 * writes the two strings into a MemoryStream and stores the bytes in the block. DeserializeBlock
 * reads them back in the same order into a new FiberConnector. Both methods return NoError
 * whenever they complete, and failures surface as exceptions.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class FiberConnectorSerializer : IBlockSerializer<IFxConnector>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IFxConnector output)
        {
            output = new FiberConnector();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Name = wr.GetString();
                output.Manufacturer = wr.GetString();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IFxConnector input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.Name);
                wr.SetString(input.Manufacturer);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
