/*
 * Data shapes for OTDR blocks: per-event results and a sampled trace, both usable as Block values
 * through BlockData.
 */
using Twilight.TPDXParser.BlockUnit.GeneralUnit.Models;
using Twilight.TPDXParser.BlockUnit.Models;
using System.Collections.Generic;
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.TPDXParser.BlockUnit.OTDRUnit.Models
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<EventType>))]
    public enum EventType
    {
        [Description("Loss")] Loss,
        [Description("Reflection")] Reflection
    }

    public class OTDREventData : BlockData
    {
        public int NumberOfEvents { get; set; }
        /// <summary>
        /// Unlike TestResult, this type uses the ResultType enum rather than a string.
        /// </summary>
        public ResultType ResultType { get; set; }
        public uint EventPosition { get; set; }
        public float Loss { get; set; }
        public float Reflection { get; set; }
        public EventType EventType { get; set; }
    }

    public class OTDRTraceData : BlockData
    {
        public uint StartPosition { get; set; }
        public uint StopPosition { get; set; }
        public uint StepSize { get; set; }
        public float RefractiveIdx { get; set; }
        public uint TotalPoints { get; set; }
        public uint PulseWidth { get; set; }
        public int Wavelength { get; set; }
        public uint Averaging { get; set; }
        /// <summary>
        /// A public field rather than a property, created as an empty list so callers can add
        /// points without a null check.
        /// </summary>
        public IList<float> TraceData = new List<float>();
    }
}
