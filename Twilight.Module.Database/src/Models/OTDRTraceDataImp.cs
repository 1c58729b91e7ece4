/*
 * Settable OTDR trace parameters covering the position range, step size and distance, pulse width,
 * averaging, refractive index and launch cord length, plus the raw sample array.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;

namespace Twilight.Module.Database.Models
{
    class OTDRTraceDataImp : IOTDRTraceData
    {
        public ResultType OverallResult { get; set; }
        public uint StartPosition { get; set; }
        public uint StopPosition { get; set; }
        public uint StepSize { get; set; }
        public double StepDistance { get; set; }
        public uint PulseWidth { get; set; }
        public uint Averaging { get; set; }
        public double RefractiveIdx { get; set; }
        /// <summary>
        /// Data is null until assigned, and its length is not checked against the position range or
        /// the step size.
        /// </summary>
        public double[] Data { get; set; }
        public uint LaunchCordLength { get; set; }
        /// <summary>
        /// An explicit implementation, so code that holds IOTDRTraceData reads and writes this
        /// separate double, not the public uint PulseWidth, and the two values can differ.
        /// </summary>
        double IOTDRTraceData.PulseWidth { get; set; }
    }
}
