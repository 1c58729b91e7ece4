/*
 * Settable connector description, held beside ICuCable by ICuTestResult, IAQTestResult and
 * IMVTestResult.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuConnector
    {
        string Name { get; set; }
        string Manufacturer { get; set; }
        CopperConnectorType ConnectorType { get; set; }
        PerformanceGrade PerformanceGrade { get; set; }
    }
}
