/*
 * Result with an overall ResultType, cable and connector descriptions, an OTDR limit, and two
 * numbered sets of data: ITraceData1 with IEventData1, and ITraceData2 with IEventData2.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IOTDRTestResult
    {
        ResultType OverallResult { get; set; }
        IFxCable IFiberCable { get; set; }
        IFxConnector IFiberConnector { get; set; }
        IOTDRLimit IOTDRLimit { get; set; }
        IOTDRTraceData ITraceData1 { get; set; }
        IOTDRTraceData ITraceData2 { get; set; }
        IOTDREventData IEventData1 { get; set; }
        IOTDREventData IEventData2 { get; set; }
    }
}
