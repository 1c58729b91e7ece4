/*
 * Contract for one OTDR trace event: result, start and end positions as integers, loss,
 * reflectance and event type.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR
{
    public interface IOTDREvent
    {
        ResultType ResultType { get; set; }
        int StartPosition { get; set; }
        int EndPosition { get; set; }
        double Loss { get; set; }
        double Reflectance { get; set; }
        EventType EventType { get; set; }
    }
}
