/*
 * Converts a fiber cable description to and from a block payload: name, manufacturer, a
 * performance grade stored as its member name, and two refractive indices stored as floats. Both
 * methods use the same field order, and DeserializeBlock fills a new FiberCable from block.Value.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class FiberCableSerializer : IBlockSerializer<IFxCable>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IFxCable output)
        {
            output = new FiberCable();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Name = wr.GetString();
                output.Manufacturer = wr.GetString();
                // FiberPerformanceGrade is matched by name, so renaming a member breaks reading
                // stored blocks, and an unknown name throws from Enum.Parse.
                output.PerformanceGrade = (FiberPerformanceGrade)System.Enum.Parse(typeof(FiberPerformanceGrade), wr.GetString());
                output.RefractiveIdx1 = wr.GetFloat();
                output.RefractiveIdx2 = wr.GetFloat();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IFxCable input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.Name);
                wr.SetString(input.Manufacturer);
                wr.SetString(input.PerformanceGrade.ToString());
                // Each index is written as a 32-bit float, so any precision beyond float is lost
                // on a round trip.
                wr.SetFloat((float)input.RefractiveIdx1);
                wr.SetFloat((float)input.RefractiveIdx2);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
