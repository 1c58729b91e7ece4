/*
 * Serializable OTDR trace behind IOTDRTraceData, with a verdict, uint start, stop and step values,
 * step distance, pulse width, averaging, refractive index, launch cord length and the raw samples.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class OTDRTraceData : Interface.OTDR.IOTDRTraceData
    {
        public OTDRTraceData()
        {

        }

        public ResultType OverallResult { get; set; }

        public uint StartPosition { get; set; }

        public uint StopPosition { get; set; }

        public uint StepSize { get; set; }

        public double StepDistance { get; set; }

        public double PulseWidth { get; set; }

        public uint Averaging { get; set; }

        public double RefractiveIdx { get; set; }

        /// <summary>
        /// The sample array is null until assigned, and the class does not compare its length with
        /// the positions.
        /// </summary>
        public double[] Data { get; set; }

        public uint LaunchCordLength { get; set; }
    }
}
