/*
 * Turns one TPDX OTDR result file into the application's TestResult model. It reads the file's
 * blocks for result, adapter, device, fiber and per-wavelength trace and event data, and copies
 * them into probe, device, trace and event models. It then derives a fiber length and an overall
 * verdict from the events of both wavelengths. The two wavelengths go through the same steps in
 * turn and meet only at the end, where their lengths and verdicts are merged.
 */
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using Prism.Events;
using System.IO;
using System.Linq;
using Twilight.Infrastructure.Converters;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.OTDR;

namespace Twilight.Module.Core
{
    public class OTDRService : IOTDRService
    {
        private readonly IEventAggregator _event;
        public OTDRService()
        {

        }

        /// <summary>
        /// The info, adapter, device, cable and connector blocks are used without null checks, so
        /// the file must hold them. The trace and event blocks are checked, so either wavelength
        /// may be absent; an absent one leaves empty trace and event models.
        /// </summary>
        public TestResult ParseTestResults(string filename)
        {
            // Opens the file as a TPDX result. Each GetBlock call below looks up one block by its
            // TPDXTag and hands it out through the out parameter.
            var resultTPDX = new TPDXTestResult(filename);
            
            resultTPDX.GetBlock(TPDXTag.TestResultInformationTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.ITestResult testResult);
            resultTPDX.GetBlock(TPDXTag.LocalAdapterInformationTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.IAdapterInformation adapterInformation);
            resultTPDX.GetBlock(TPDXTag.LocalDeviceInformationTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.IDeviceInformation deviceInformation);

            resultTPDX.GetBlock(TPDXTag.FiberCableTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber.IFxCable fiberCable);
            resultTPDX.GetBlock(TPDXTag.FiberConnectorTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber.IFxConnector fiberConnector);
            resultTPDX.GetBlock(TPDXTag.OTDRWavelength2TestResultTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR.IOTDRTraceData rebasedTraceData2);
            resultTPDX.GetBlock(TPDXTag.OTDRWavelength1TestResultTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR.IOTDRTraceData rebasedTraceData);
            resultTPDX.GetBlock(TPDXTag.OTDRWavelength1EventDataTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR.IOTDREventData eventTraceData);
            resultTPDX.GetBlock(TPDXTag.OTDRWavelength2EventDataTag, out GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR.IOTDREventData eventTraceData2);
            // Copied field by field from the adapter block, with AdapterCount becoming ProbeCount.
            ProbeInfo probeInfo = new ProbeInfo
            {
                CalDate = adapterInformation.CalibrationDate,
                AdapterID = adapterInformation.AdapterID,
                SerialNo = adapterInformation.SerialNo,
                ProbeCount = adapterInformation.AdapterCount,
                Version = adapterInformation.Version,
                HardwareVersion = adapterInformation.HardwareVersion
            };

            // Only the factory calibration date is set here; the remaining device fields are
            // filled in below, once the type is resolved.
            DeviceInfo deviceInfo = new DeviceInfo
            {
                CalibrationDate = deviceInformation.FactoryCalibrationDate,
            };

            // int.Parse throws when the stored device type is not a whole number. The two OTDR
            // types are shown by their enum description, and any other type keeps its raw text.
            var type = int.Parse(deviceInformation.DeviceType);
            if (type == (int)DeviceTypeEnum.OTDR || type == (int)DeviceTypeEnum.OTDRMini)
            {
                var deviceType = (DeviceTypeEnum)type;
                deviceInfo.DeviceType = new EnumDescriptionTypeConverter<DeviceTypeEnum>().GetDescription(deviceType);
            }
            else
            {
                deviceInfo.DeviceType = deviceInformation.DeviceType;
            }

            deviceInfo.HWVersion = deviceInformation.HwRevisionNo;
            deviceInfo.SerialNo = deviceInformation.SerialNo;
            deviceInfo.CoupledUnit = deviceInformation.SerialNoCoupledUnit;
            deviceInfo.SWVersion = deviceInformation.SWVersion;

            // Lengths start at 0 and verdicts at Info, so a wavelength with no trace or events
            // adds nothing to the merge at the end.
            double OTDRLength1 = 0;
            double OTDRLength2 = 0;
            double OTDRLength = 0;
            var result1 = ResultType.Info;
            var result2 = ResultType.Info;

            // The ResultType copied from the file here is replaced further down by the verdict
            // built from the events. UUID is the file name without its extension.
            TestResult testResult1 = new TestResult()
            {
                Label = testResult.Label,
                Operator = testResult.Operator,
                ResultType = (ResultType)testResult.ResultType,
                Project = testResult.SiteName,
                TestTime = testResult.TestTime,
                Profile = TestType.OTDR.ToString(),
                UUID = Path.GetFileNameWithoutExtension(filename),
                Version = resultTPDX.Version
            };

            // TestType is set only for the two OTDR probes; any other adapter leaves it at its
            // default.
            if (adapterInformation.AdapterID == GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_MM
                || adapterInformation.AdapterID == GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_SM)
            {
                testResult1.TestType = TestType.OTDR;
            }

            TraceData1 traceData1 = new TraceData1();
            var eventData1 = new System.Collections.Generic.List<EventData1>();

            // Events are read only inside this block, so wavelength 1 event data without a
            // wavelength 1 trace is ignored.
            if (rebasedTraceData != null)
            {
                traceData1.StartPosition = rebasedTraceData.StartPosition;
                traceData1.PulseWidth = rebasedTraceData.PulseWidth;
                traceData1.RefractiveIdx = rebasedTraceData.RefractiveIdx;
                traceData1.StepSize = rebasedTraceData.StepSize;
                traceData1.StopPosition = rebasedTraceData.StopPosition;
                traceData1.StepDistance = rebasedTraceData.StepDistance;
                traceData1.Averaging = rebasedTraceData.Averaging;
                traceData1.LaunchCordLength = rebasedTraceData.LaunchCordLength;
                // Trace values are cast to float one by one; a missing array yields an empty list,
                // not null.
                var dataList = new System.Collections.Generic.List<float>();
                if (rebasedTraceData.Data != null)
                {
                    foreach (var data in rebasedTraceData.Data)
                    {
                        var i = (float)data;
                        dataList.Add(i);
                    }
                }
                traceData1.TraceDataValues = dataList;

                // Start and end distances are reset for each wavelength so that one cannot carry
                // over into the other.
                double startPosition = 0, endPosition = 0;
                if (eventTraceData != null)
                {
                    // Each source event becomes one EventData1, added in file order, with its
                    // result code cast to ResultType.
                    foreach (GALRILOR.TestPro.DatabaseManagement.DTOs.OTDREvent otdrEventData in eventTraceData.IEvents)
                    {
                        var otdrEventData1 = otdrEventData;
                        // Distance turns the event's sample index into a distance: a start
                        // position of 200 with a step distance of 0.5 gives 100.
                        var eventData = new EventData1
                        {
                            EventType = otdrEventData1.EventType,
                            Loss = otdrEventData1.Loss,
                            Reflection = otdrEventData1.Reflectance,
                            ReflectionString = $"{System.Math.Round(otdrEventData1.Reflectance)} dB",
                            ResultType = (ResultType)otdrEventData1.ResultType,
                            StartPosition = otdrEventData1.StartPosition,
                            EndPosition = otdrEventData1.EndPosition,
                            Distance = otdrEventData1.StartPosition * traceData1.StepDistance
                        };

                        eventData1.Add(eventData);
                        if (otdrEventData1.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber)
                        {
                            startPosition = eventData.Distance;
                        }
                        if (otdrEventData1.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber)
                        {
                            endPosition = eventData.Distance;
                        }

                        // Recomputed after every event, so the final length uses the last
                        // StartOfFiber and EndOfFiber seen; for example, 10 and 1510 give 1500.
                        // OTDRLength is set as well, so it holds this wavelength's length unless
                        // wavelength 2 later overwrites it.
                        OTDRLength1 = OTDRLength = endPosition - startPosition;

                        // Start-of-fiber and end-of-fiber events show "-" instead of a reflectance
                        // value.
                        if (eventData.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber ||
                            eventData.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber)
                        {
                            eventData.ReflectionString = "-";
                        }
                    }

                    // Folds the events into one verdict for this wavelength. A Fail stops the scan
                    // and wins. Otherwise any Pass or MarginalPass gives Pass, and if every event
                    // is neither, the verdict stays Info; block counts those neither events.
                    // Example: Info, MarginalPass, Info gives Pass, while Pass, Fail gives Fail.
                    var block = 0;

                    foreach (EventData1 data in eventData1)
                    {
                        if (data.ResultType.Equals(ResultType.Fail))
                        {
                            result1 = ResultType.Fail;
                            break;
                        }

                        if (data.ResultType.Equals(ResultType.Pass) || data.ResultType.Equals(ResultType.MarginalPass))
                        {
                            result1 = ResultType.Pass;
                        }
                        else
                        {
                            block++;
                        }

                        if (block == eventData1.Count)
                        {
                            result1 = ResultType.Info;
                        }
                    }
                }
            }

            // Wavelength 2 repeats the wavelength 1 steps with its own trace and event blocks. As
            // there, its events are read only when its trace block exists.
            TraceData2 traceData2 = new TraceData2();
            var eventData2 = new System.Collections.Generic.List<EventData2>();

            if (rebasedTraceData2 != null)
            {
                traceData2.StartPosition = rebasedTraceData2.StartPosition;
                traceData2.PulseWidth = rebasedTraceData2.PulseWidth;
                traceData2.RefractiveIdx = rebasedTraceData2.RefractiveIdx;
                traceData2.StepSize = rebasedTraceData2.StepSize;
                traceData2.StopPosition = rebasedTraceData2.StopPosition;
                traceData2.StepDistance = rebasedTraceData2.StepDistance;
                traceData2.Averaging = rebasedTraceData2.Averaging;
                traceData2.LaunchCordLength = rebasedTraceData2.LaunchCordLength;
                var dataList = new System.Collections.Generic.List<float>();
                if (rebasedTraceData2.Data != null)
                {
                    foreach (var data in rebasedTraceData2.Data)
                    {
                        var i = (float)data;
                        dataList.Add(i);
                    }
                }
                traceData2.TraceDataValues = dataList;

                double startPosition = 0, endPosition = 0;

                if (eventTraceData2 != null)
                {
                    foreach (GALRILOR.TestPro.DatabaseManagement.DTOs.OTDREvent otdrEventData in eventTraceData2.IEvents)
                    {
                        var otdrEventData1 = otdrEventData;
                        var eventData = new EventData2
                        {
                            EventType = otdrEventData1.EventType,
                            Loss = otdrEventData1.Loss,
                            Reflection = otdrEventData1.Reflectance,
                            ReflectionString = $"{System.Math.Round(otdrEventData1.Reflectance)} dB",
                            ResultType = (ResultType)otdrEventData1.ResultType,
                            StartPosition = otdrEventData1.StartPosition,
                            EndPosition = otdrEventData1.EndPosition,
                            Distance = otdrEventData1.StartPosition * traceData2.StepDistance,
                        };

                        eventData2.Add(eventData);

                        if (otdrEventData1.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber)
                        {
                            startPosition = eventData.Distance;
                        }
                        if (otdrEventData1.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber)
                        {
                            endPosition = eventData.Distance;
                        }

                        // Also overwrites OTDRLength, so when wavelength 2 has events the shared
                        // length now holds its value.
                        OTDRLength2 = OTDRLength = endPosition - startPosition;

                        if (eventData.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber ||
                            eventData.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber)
                        {
                            eventData.ReflectionString = "-";
                        }
                    }

                    var block = 0;

                    foreach (EventData2 data in eventData2)
                    {
                        if (data.ResultType.Equals(ResultType.Fail))
                        {
                            result2 = ResultType.Fail;
                            break;
                        }

                        if (data.ResultType.Equals(ResultType.Pass) || data.ResultType.Equals(ResultType.MarginalPass))
                        {
                            result2 = ResultType.Pass;
                        }
                        else
                        {
                            block++;
                        }

                        // Compares against the source event count, which equals eventData2.Count
                        // because each source event adds exactly one entry.
                        if (block == eventTraceData2.IEvents.Count)
                        {
                            result2 = ResultType.Info;
                        }
                    }
                }
            }

            // When both wavelengths yield a nonzero length, the longer one is kept: 1500 and 1502
            // give 1502. Otherwise OTDRLength keeps the last value computed.
            if (OTDRLength1 != 0 && OTDRLength2 != 0)
            {
                OTDRLength = System.Math.Max(OTDRLength1, OTDRLength2);
            }

            // Merges the two verdicts, with Fail outranking Pass and Pass outranking Info.
            // Example: Pass and Info give Pass; Pass and Fail give Fail.
            if (result1 == ResultType.Fail || result2 == ResultType.Fail)
            {
                testResult1.ResultType = ResultType.Fail;
            }
            else if (result1 == ResultType.Pass || result2 == ResultType.Pass)
            {
                testResult1.ResultType = ResultType.Pass;
            }
            else
            {
                testResult1.ResultType = ResultType.Info;
            }

            // Both wavelengths are attached, empty ones included.
            var otdr = new OTDRTestResult
            {
                TestResult = testResult1,
                Wavelength1TraceData = traceData1,
                Wavelength2TraceData = traceData2,
                Wavelength1EventDatas = eventData1,
                Wavelength2EventDatas = eventData2,
                Length = OTDRLength,
                FiberConnectorName = fiberConnector.Name,
                FiberCableName = fiberCable.Name
            };

            // The result and its OTDR part now refer to each other, so the two objects form a
            // cycle.
            testResult1.OTDRTestResult = otdr;
            testResult1.LocalDeviceInfo = deviceInfo;
            testResult1.LocalProbeInfo = probeInfo;
            return testResult1;
        }
    }
}
