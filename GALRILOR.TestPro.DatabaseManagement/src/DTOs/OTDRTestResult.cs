/*
 * Serializable OTDR test result behind IOTDRTestResult pairing an overall verdict and the cable,
 * connector and limit used with two trace data slots and two event data slots. The constructor
 * sets nothing, so every reference is null until assigned.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class OTDRTestResult : Interface.IOTDRTestResult
    {
        public OTDRTestResult()
        {

        }

        public ResultType OverallResult { get; set; }

        public Interface.Fiber.IFxCable IFiberCable { get; set; }

        public Interface.Fiber.IFxConnector IFiberConnector { get; set; }

        public Interface.OTDR.IOTDRLimit IOTDRLimit { get; set; }

        /// <summary>
        /// The numbered trace and event slots are separate properties, and nothing here ties a
        /// trace to its events.
        /// </summary>
        public Interface.OTDR.IOTDRTraceData ITraceData1 { get; set; }
        
        public Interface.OTDR.IOTDRTraceData ITraceData2 { get; set; }

        public Interface.OTDR.IOTDREventData IEventData1 { get; set; }

        public Interface.OTDR.IOTDREventData IEventData2 { get; set; }
    }
}
