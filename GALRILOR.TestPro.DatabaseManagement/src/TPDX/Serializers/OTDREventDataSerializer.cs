/*
 * Converts a list of OTDR events to and from a TPDXBlock payload using big-endian Qt encoding. The
 * payload is an int event count followed, for each event, by the ResultType name, the start and
 * end positions as ints, loss and reflectance as doubles, and the EventType name. Enums are stored
 * by member name, so renaming a member makes older blocks fail in Enum.Parse with
 * ArgumentException.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class OTDREventDataSerializer : IBlockSerializer<IOTDREventData>
    {
        #region Implementation of IBlockSerializer<IOTDREventData>

        public TPDXError DeserializeBlock(in TPDXBlock block, out IOTDREventData output)
        {
            // Events are appended to this DTO's IEvents list, which must already be non-null.
            output = new DTOs.OTDREventData();

            using (var serializer = new QtBigEndianSerializer(new MemoryStream(block.Value)))
            {
                // A zero or negative count leaves the list empty.
                var eventCount = serializer.GetInt();
                for (int i = 0; i < eventCount; i++)
                {
                    var otdrEvent = new DTOs.OTDREvent()
                    {
                        ResultType = (Enums.ResultType)Enum.Parse(typeof(Enums.ResultType), serializer.GetString()),
                        StartPosition = serializer.GetInt(),
                        EndPosition = serializer.GetInt(),
                        Loss = serializer.GetDouble(),
                        Reflectance = serializer.GetDouble(),
                        EventType = (Enums.EventType)Enum.Parse(typeof(Enums.EventType), serializer.GetString())
                    };

                    output.IEvents.Add(otdrEvent);
                }
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IOTDREventData input, ref TPDXBlock block)
        {
            var stream = new MemoryStream();
            using (var serializer = new QtBigEndianSerializer(stream))
            {
                serializer.SetInt(input.IEvents.Count);
                for (int i = 0; i < input.IEvents.Count; i++)
                {
                    serializer.SetString(input.IEvents[i].ResultType.ToString());
                    serializer.SetInt(input.IEvents[i].StartPosition);
                    serializer.SetInt(input.IEvents[i].EndPosition);
                    serializer.SetDouble(input.IEvents[i].Loss);
                    serializer.SetDouble(input.IEvents[i].Reflectance);
                    serializer.SetString(input.IEvents[i].EventType.ToString());
                }
            }
            // ToArray still works after disposing the serializer has closed the stream. The
            // payload is stamped version 1.
            block.SetBlockValue(version: 1, value: stream.ToArray());
            return TPDXError.NoError;
        }        

        #endregion
    }
}
