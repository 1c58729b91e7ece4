/*
 * OTDR trace with its sampling settings and sample values; the values are kept in SQLite as a byte
 * blob and exposed as a float list through FloatSerializer. PulseWidth is a uint here but a double
 * in TraceData1 and TraceData2.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using System.Collections.Generic;
using Twilight.Infrastructure.Serializers;

namespace Twilight.Module.Core.Models.OTDR
{
    public class TraceData
    {
        /// <summary>
        /// A field rather than a property, so it is not mapped to a column.
        /// </summary>
        private FloatSerializer _floatSerializer = new FloatSerializer();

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
        public uint PulseWidth { get; set; }
        public int Wavelength { get; set; }
        public uint Averaging { get; set; }


        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }

        /// <summary>
        /// Not stored; each get deserializes TraceDataBlobbed again, and only the setter writes the
        /// blob, so edits to a returned list are saved only once it is assigned back.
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
