/*
 * Collects one OTDR test result: the overall verdict, the cable and connector descriptions, the
 * limits, and two trace/event-data pairs held as interface references.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;

namespace Twilight.Module.Database.Models
{
    class OTDRResultImp : IOTDRTestResult
    {
        public ResultType OverallResult { get; set; }
        public IFxCable IFiberCable { get; set; }
        public IFxConnector IFiberConnector { get; set; }
        public IOTDRLimit IOTDRLimit { get; set; }
        /// <summary>
        /// Trace 1 and event data 1, like the matching pair for 2, are independent properties, and
        /// nothing here requires both to be set.
        /// </summary>
        public IOTDRTraceData ITraceData1 { get; set; }
        public IOTDRTraceData ITraceData2 { get; set; }
        public IOTDREventData IEventData1 { get; set; }
        public IOTDREventData IEventData2 { get; set; }
    }
}
