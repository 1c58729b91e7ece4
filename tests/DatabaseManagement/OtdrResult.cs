/*
 * Builds one OTDR test result in memory and copies it into a TPDX container block by block, for
 * the SOR and TPDX tests to write and read back. Create fills a failed OTDR result whose two
 * wavelengths share one three-point trace and one end-of-fiber event. ToTpdx stores the result
 * header, local device, adapter and limit, plus only the first wavelength's trace and events, as
 * tagged blocks.
 */
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using GALRILOR.TestPro.DatabaseManagement.TPDX;

namespace Twilight.Tests.DatabaseManagement
{
    /// <summary>An OTDR result as the device would store it in a .tpdx.</summary>
    internal static class OtdrResult
    {
        public static TestResult Create()
        {
            // The three Data values are what the TPDX test expects back unchanged, and their count
            // is the number of data points the SOR export test checks.
            var trace = new OTDRTraceData { OverallResult = ResultType.PASS, StepSize = 2, StepDistance = 0.5, PulseWidth = 30, Averaging = 3, RefractiveIdx = 1.4682, Data = new[] { -10.0, -10.5, -11.25 }, LaunchCordLength = 100 };
            var events = new OTDREventData();
            events.IEvents.Add(new OTDREvent { ResultType = ResultType.FAIL, StartPosition = 1, EndPosition = 2, Loss = 0.75, Reflectance = -40, EventType = EventType.EndOfFiber });
            // TestTime reuses TpdFile.Time, the instant that the SOR timestamp and TPDX TestTime
            // assertions compare against. Label "Fiber 7" is what the SOR test reads back as the
            // CableID.
            var result = new TestResult { TestType = TestType.OTDR, ResultType = ResultType.FAIL, Label = "Fiber 7", SiteName = "Site B", Operator = "Op", TestTime = TpdFile.Time };
            result.ILocalDevice = new DeviceInformation { DeviceType = "TestPro", SerialNo = "SN1", SWVersion = "2.0", HwRevisionNo = "C", SerialNoCoupledUnit = "" };
            result.ILocalAdapter = new AdapterInformation { AdapterID = AdapterID.PROBE_OTDR_SM, SerialNo = 5 };
            // ITraceData2 and IEventData2 point at the same objects as wavelength 1, so a reader
            // that takes either wavelength sees identical values.
            result.IOTDRTestResult = new OTDRTestResult
            {
                IOTDRLimit = new OTDRTestLimit { Name = "OTDR limit", Standard = "ISO", PerformanceGrade = FiberPerformanceGrade.OS2, TotalLossLimit = 3.5 },
                ITraceData1 = trace, ITraceData2 = trace, IEventData1 = events, IEventData2 = events
            };
            return result;
        }

        public static TPDXTestResult ToTpdx(ITestResult r)
        {
            var tpdx = new TPDXTestResult();
            // The whole result is passed under the test information tag. Which of its fields that
            // block keeps is decided by SetBlock for that tag.
            tpdx.SetBlock(TPDXTag.TestResultInformationTag, r);
            tpdx.SetBlock(TPDXTag.LocalDeviceInformationTag, r.ILocalDevice);
            tpdx.SetBlock(TPDXTag.LocalAdapterInformationTag, r.ILocalAdapter);
            tpdx.SetBlock(TPDXTag.OTDRTestLimit, r.IOTDRTestResult.IOTDRLimit);
            tpdx.SetBlock(TPDXTag.OTDRWavelength1TestResultTag, r.IOTDRTestResult.ITraceData1);
            tpdx.SetBlock(TPDXTag.OTDRWavelength1EventDataTag, r.IOTDRTestResult.IEventData1);
            return tpdx;
        }
    }
}
