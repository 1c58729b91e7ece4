/*
 * Trace for the second wavelength of an OTDR test, linked one-to-one as Wavelength2TraceData. The
 * samples live in the TraceDataBlobbed column and are read and written as floats through
 * FloatSerializer, and the settings add LaunchCordLength to those of TraceData.
 */
using System.Collections.Generic;
using SQLiteNetExtensions.Attributes;
using SQLite;
using Twilight.Infrastructure.Serializers;

namespace Twilight.Module.Core.Models.OTDR
{
    public class TraceData2
    {
        FloatSerializer _floatSerializer = new FloatSerializer();

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(OTDRTestResult))]
        public int OTDRTestResultId { get; set; }
        public uint StartPosition { get; set; }
        public uint StopPosition { get; set; }
        public uint StepSize { get; set; }
        public double StepDistance { get; set; }
        public double RefractiveIdx { get; set; }
        public uint TotalPoints { get; set; }
        public double PulseWidth { get; set; }
        public int Wavelength { get; set; }
        public uint Averaging { get; set; }
        public uint LaunchCordLength { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }

        /// <summary>
        /// Each get deserializes the blob again, so read it once into a variable before looping.
        /// Only the setter rewrites the blob, so in-place edits to a returned list are not saved
        /// unless the list is assigned back.
        /// </summary>
        [Ignore]
        public List<float> TraceDataValues
        {
            get { return _floatSerializer.Deserialize(TraceDataBlobbed); }
            set { TraceDataBlobbed = _floatSerializer.Serialize(value); }
        }
        public byte[] TraceDataBlobbed { get; set; }
    }
}
