/*
 * Contract for one OTDR trace: overall result, start and stop positions and step size as unsigned
 * integers, step distance, pulse width, averaging, refractive index, the sample array and launch
 * cord length.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR
{
    public interface IOTDRTraceData
    {
        ResultType OverallResult { get; set; }

        uint StartPosition { get; set; }

        uint StopPosition { get; set; }

        uint StepSize { get; set; }

        double StepDistance { get; set; }

        double PulseWidth { get; set; }

        uint Averaging { get; set; }

        double RefractiveIdx { get; set; }

        double[] Data { get; set; }

        uint LaunchCordLength { get; set; }
    }
}
