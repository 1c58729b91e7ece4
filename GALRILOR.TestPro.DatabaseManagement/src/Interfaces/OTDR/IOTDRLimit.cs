/*
 * Contract for a named OTDR limit tied to a standard and performance grade, with total, connector
 * and splice loss limits.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR
{
    public interface IOTDRLimit
    {
        string Name { get; set; }
        string Standard { get; set; }
        FiberPerformanceGrade PerformanceGrade { get; set; }
        double TotalLossLimit { get; set; }
        double ConnectorLossLimit { get; set; }
        double SpliceLossLimit { get; set; }
    }
}
