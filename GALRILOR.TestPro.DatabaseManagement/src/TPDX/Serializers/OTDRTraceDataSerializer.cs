/*
 * Converts one OTDR trace to and from a TPDXBlock payload in big-endian Qt encoding. The field
 * order is fixed: result name; start, stop and step as uints; step distance and pulse width as
 * doubles; averaging as a uint; refractive index as a double; an int sample count followed by that
 * many doubles; then launch cord length as a uint. Nothing in the payload labels the fields, so
 * reading must mirror this order exactly.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class OTDRTraceDataSerializer : IBlockSerializer<IOTDRTraceData>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IOTDRTraceData output)
        {
            output = new DTOs.OTDRTraceData();

            using (var serializer = new QtBigEndianSerializer(new MemoryStream(block.Value)))
            {
                output.OverallResult = (Enums.ResultType)Enum.Parse(typeof(Enums.ResultType), serializer.GetString());
                output.StartPosition = serializer.GetUInt();
                output.StopPosition = serializer.GetUInt();
                output.StepSize = serializer.GetUInt();
                output.StepDistance = serializer.GetDouble();
                output.PulseWidth = serializer.GetDouble();
                output.Averaging = serializer.GetUInt();
                output.RefractiveIdx = serializer.GetDouble();
                var dataCount = serializer.GetInt();
                var baseStream = serializer.GetBaseStream();
                // Each sample takes 8 bytes, so the count may not exceed the remaining bytes
                // divided by 8. With 80 bytes left, 10 samples pass and 11 throw
                // InvalidDataException before any array is allocated.
                if (dataCount < 0 || dataCount > (baseStream.Length - baseStream.Position) / sizeof(double))
                {
                    throw new InvalidDataException("Trace data count exceeds the block size");
                }
                output.Data = new double[dataCount];
                for (int i = 0; i < dataCount; i++)
                {
                    output.Data[i] = serializer.GetDouble();
                }
                output.LaunchCordLength = serializer.GetUInt();
            }

            return TPDXError.NoError;
        }


        public TPDXError SerializeBlock(in IOTDRTraceData input, ref TPDXBlock block)
        {
            var stream = new MemoryStream();
            using (var serializer = new QtBigEndianSerializer(stream))
            {
                serializer.SetString(input.OverallResult.ToString());
                serializer.SetUInt(input.StartPosition);
                serializer.SetUInt(input.StopPosition);
                serializer.SetUInt(input.StepSize);
                serializer.SetDouble(input.StepDistance);
                serializer.SetDouble(input.PulseWidth);
                serializer.SetUInt(input.Averaging);
                serializer.SetDouble(input.RefractiveIdx);
                // Data must be non-null. An empty array writes a count of 0 and no samples.
                serializer.SetInt(input.Data.Length);
                for (int i = 0; i < input.Data.Length; i++)
                {
                    serializer.SetDouble(input.Data[i]);
                }
                serializer.SetUInt(input.LaunchCordLength);
            }

            // The payload gets the same version 1 stamp as the event serializer, and the stream's
            // bytes stay readable after disposal.
            block.SetBlockValue(version: 1, value: stream.ToArray());
            return TPDXError.NoError;
        }           
    }
}
