/*
 * Reads one fiber certification result from a sequential binary stream into the test result's
 * fiber section, with field layout depending on the result format version. Deserialize stores the
 * version in a field and then calls the private readers in a fixed order (cable, connector, limit,
 * network limits, optional reference, summary values, losses, per-limit results, PoF, resistance
 * and wiremap). Each reader consumes its fields in stream order, so reordering any call or read
 * shifts every later value. The version field is the only state the readers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public class FiberCertifierConverter : IResultConverter
    {
        /// <summary>
        /// Fixed number of network-limit result slots in the stream, read whatever the actual limit
        /// count is.
        /// </summary>
        private const int MAX_NETWORK_LIMITS = 100;

        /// <summary>
        /// Set at the start of Deserialize and read by the helpers to decide which
        /// version-dependent fields exist, so they depend on Deserialize running first.
        /// </summary>
        private GALRILOR.TestPro.DatabaseManagement.Enums.ResultVersion _version;

        private readonly IWiremapInterpretor _wiremapInterpreter = new WiremapInterpretor();

        /// <summary>
        /// Replaces testResult.IFxTestResult with a new object and fills it by reading the
        /// serializer in order. Every helper returns NoError, and their return values are not
        /// checked, so this method always returns NoError.
        /// </summary>
        public TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary)
        {
            _version = version;

            testResult.IFxTestResult = new FxTestResult();

            DeserializeFiberCable(in serializer, out IFxCable fiberCable);
            testResult.IFxTestResult.IFiberCable = fiberCable;

            DeserializeFiberConnector(in serializer, out IFxConnector connector);
            testResult.IFxTestResult.IFiberConnector = connector;

            DeserializeFiberLimit(in serializer, out IFxLimit limit);
            testResult.IFxTestResult.IFiberLimit = limit;

            DeserializeNetworkLimits(in serializer, out List<IFxNetworkLimit> networkLimits);
            testResult.IFxTestResult.INetworkLimits = networkLimits;

            if (_version >= ResultVersion.V_0_2_5_0)
            {
                DeserializeFiberReference(in serializer, out IFxReference reference);
                testResult.IFxTestResult.IFiberReference = reference;
            }

            var idate = serializer.GetUInt();
            testResult.IFxTestResult.OverallResult = (ResultType)serializer.GetInt();
            // Length and delay are stored as tenths, so a raw 1234 gives 123.4.
            testResult.IFxTestResult.Length = serializer.GetInt() * 0.1;
            testResult.IFxTestResult.Delay = serializer.GetInt() * 0.1;

            // The limit's configuration, read earlier, decides how many loss records are kept, so
            // limits must be deserialized before losses.
            DeserializeFiberLoss(testResult.IFxTestResult.IFiberLimit.Configuration, in serializer, out List<IFxLossResult> lossResults);
            testResult.IFxTestResult.ILossResults = lossResults;

            var count = serializer.GetInt();


            // The stream always holds 100 result ints. The first ones go to the network limits
            // read earlier (for example, 3 limits take slots 0 to 2), and the rest are read and
            // discarded to keep the stream aligned.
            for (var i = 0; i < MAX_NETWORK_LIMITS; i++)
            {
                if (i < testResult.IFxTestResult.INetworkLimits.Count)
                {
                    testResult.IFxTestResult.INetworkLimits[i].Result = (ResultType)serializer.GetInt();
                }
                else
                {
                    serializer.GetInt();
                }
            }

            // Reads and discards a fixed 4000-byte block so the following fields line up.
            serializer.GetBytes(4000);

            if (_version >= ResultVersion.V_0_2_4_0)
            {
                // An int precedes PoF and is consumed without being stored.
                serializer.GetInt();
                testResult.IFxTestResult.PoF = serializer.GetDouble();
            }

            if (_version >= ResultVersion.V_0_3_5_0)
            {
                testResult.IFxTestResult.Resistance = serializer.GetDouble();
                DeserializeWiremap(in serializer, out IFxWiremapResult wiremap);
                testResult.IFxTestResult.IWiremapResult = wiremap;
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// Builds a two-wire map labelled DC+ and DC-. It passes two ints from the stream to the
        /// wiremap interpreter, which fills each wire's connections, then copies labels and
        /// connections into WireResult objects.
        /// </summary>
        private TPDError DeserializeWiremap(in IQtDataSerializer serializer, out GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber.IFxWiremapResult wiremap)
        {
            wiremap = new FxWiremapResult();

            List<GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper.ICuWireResult> lWireDatas = new List<GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper.ICuWireResult>();
            var wireDatas = new WiremapData()
            {
                WireDatas = new WireDatas()
            };
            wireDatas.WireDatas.Add(new WireData { Label = "DC+" });
            wireDatas.WireDatas.Add(new WireData { Label = "DC-" });

            // C# evaluates array initializers left to right, so the first int read becomes element
            // 0 and the second becomes element 1.
            _wiremapInterpreter.Interpret(wireDatas, new int[] { serializer.GetInt(), serializer.GetInt() });

            foreach (var wire in wireDatas.WireDatas)
            {
                var wireData = new WireResult();
                wireData.Label = wire.Label;
                wireData.ConnectingWires = wire.WireConnections;

                lWireDatas.Add(wireData);
            }

            wiremap.IWireResults = lWireDatas;

            return TPDError.NoError;
        }

        /// <summary>
        /// Reads the reference delay, four power records (lower Fiber1, lower Fiber2, upper Fiber1,
        /// upper Fiber2), two V0 doubles and the jumper method. It then builds four reference
        /// results keyed by wavelength and fiber from those values.
        /// </summary>
        private TPDError DeserializeFiberReference(in IQtDataSerializer serializer, out IFxReference fiberReference)
        {
            fiberReference = new FiberReference();

            fiberReference.Delay = serializer.GetInt();
            var lowerFiber1Power = DeserializerReferencePower(in serializer);
            var lowerFiber2Power = DeserializerReferencePower(in serializer);
            var upperFiber1Power = DeserializerReferencePower(in serializer);
            var upperFiber2Power = DeserializerReferencePower(in serializer);
            var lowerV0 = serializer.GetDouble();
            var upperV0 = serializer.GetDouble();
            fiberReference.JumperMethod = (FiberJumperMethod)serializer.GetInt();
            fiberReference.IFiberReferenceResults = new List<IFxReferenceResult>
            {
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.LowerLambda,
                    FiberWire = FiberWire.Fiber1,
                    Power = lowerFiber1Power,
                    V0 = upperV0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.LowerLambda,
                    FiberWire = FiberWire.Fiber2,
                    Power = lowerFiber2Power,
                    V0 = lowerV0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.HigherLambda,
                    FiberWire = FiberWire.Fiber1,
                    Power = upperFiber1Power,
                    V0 = upperV0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.HigherLambda,
                    FiberWire = FiberWire.Fiber2,
                    Power = upperFiber2Power,
                    V0 = lowerV0
                }
            };

            if (_version >= ResultVersion.V_0_3_6_0)
            {
                fiberReference.Timestamp = serializer.GetDateTime();
            }
            return TPDError.NoError;
        }

        /// <summary>
        /// Each power record is an int, a double and a double. Only the middle double is returned,
        /// and the other two values are read only to advance the stream.
        /// </summary>
        private double DeserializerReferencePower(in IQtDataSerializer serializer)
        {
            serializer.GetInt();
            var power = serializer.GetDouble();
            serializer.GetDouble();
            
            return power;
        }

        /// <summary>
        /// Always reads eight loss records, four for each direction, so the stream carries both
        /// directions whatever the configuration. If the configuration is not DEBD, the Direction2
        /// entries are dropped afterwards.
        /// </summary>
        private TPDError DeserializeFiberLoss(FiberConfiguration configuration, in IQtDataSerializer serializer, out List<IFxLossResult> lossResults)
        {
            lossResults = new List<IFxLossResult>();

            DeserializeFiberLoss(FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber1, in serializer, out IFxLossResult lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber2, in serializer, out lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber1, in serializer, out lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber2, in serializer, out lossResult);
            lossResults.Add(lossResult);
            // A separator int between the two direction blocks is consumed without being stored.
            serializer.GetInt();
            DeserializeFiberLoss(FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber1, in serializer, out lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber2, in serializer, out lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber1, in serializer, out lossResult);
            lossResults.Add(lossResult);
            DeserializeFiberLoss(FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber2, in serializer, out lossResult);
            lossResults.Add(lossResult);

            if (configuration != FiberConfiguration.DEBD)
            {
                // Removes indices 4 to 7, which are the four Direction2 records added above,
                // leaving a list of four.
                lossResults.RemoveRange(4, 4);
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// Each loss record is a result int, a loss float and a margin float. Object initializers
        /// run in textual order, so the property order here must match the stream.
        /// </summary>
        private TPDError DeserializeFiberLoss(FiberDirection direction, Wavelength lambda, FiberWire fiber, in IQtDataSerializer serializer, out IFxLossResult lossResult)
        {
            lossResult = new FiberLossResult
            {
                FiberDirection = direction,
                Wavelength = lambda,
                FiberWire = fiber,
                Result = (ResultType)serializer.GetInt(),
                Loss = serializer.GetFloat(),
                Margin = serializer.GetFloat()
            };

            return TPDError.NoError;
        }

        /// <summary>
        /// Reads a count-prefixed list of network limits. A count of zero or less leaves the list
        /// empty.
        /// </summary>
        private TPDError DeserializeNetworkLimits(in IQtDataSerializer serializer, out List<IFxNetworkLimit> networkLimits)
        {
            networkLimits = new List<IFxNetworkLimit>();
            var count = serializer.GetInt();
            for (var i = 0; i < count; i++)
            {
                var networkLimit = new FiberNetworkLimit
                {
                    Name = serializer.GetString(),
                    Standard = serializer.GetString(),
                    Speed = serializer.GetString(),
                    PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt(),
                    LossLimit1 = serializer.GetShort() * 0.01,
                    LossLimit2 = serializer.GetShort() * 0.01
                };

                if (_version >= ResultVersion.V_0_2_3_0)
                {
                    networkLimit.LengthLimit = serializer.GetInt() * 0.01;
                }
                else
                {
                    networkLimit.LengthLimit = serializer.GetShort() * 0.01;
                }

                networkLimits.Add(networkLimit);
            }

            return TPDError.NoError;
        }

        private TPDError DeserializeFiberLimit(in IQtDataSerializer serializer, out IFxLimit fiberLimit)
        {
            fiberLimit = new FiberLimit();

            if (_version >= ResultVersion.V_0_2_4_0)
            {
                fiberLimit.Name = serializer.GetString();
                fiberLimit.Standard = serializer.GetString();
                fiberLimit.PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt();
            }

            fiberLimit.LimitType = (FiberLimitType)serializer.GetInt();
            fiberLimit.Configuration = (FiberConfiguration)serializer.GetInt();
            // Example: a stored short of 250 gives a total loss of 2.5.
            fiberLimit.TotalLoss1 = serializer.GetShort() * 0.01;
            fiberLimit.TotalLoss2 = serializer.GetShort() * 0.01;
            fiberLimit.LossPerKM1 = serializer.GetShort() * 0.01;
            fiberLimit.LossPerKM2 = serializer.GetShort() * 0.01;
            fiberLimit.NoConnectors = serializer.GetShort();
            fiberLimit.NoSplices = serializer.GetShort();
            fiberLimit.ConnectorLoss = serializer.GetShort() * 0.01;
            fiberLimit.SpliceLoss = serializer.GetShort() * 0.01;

            if (_version >= ResultVersion.V_0_2_4_0)
            {
                fiberLimit.NoEndConnectors = serializer.GetShort();
                fiberLimit.EndConnectorLoss = serializer.GetShort() * 0.01;
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// Reads the cable's name, manufacturer, grade and two refractive indexes in that order.
        /// </summary>
        protected TPDError DeserializeFiberCable(in IQtDataSerializer serializer, out IFxCable fiberCable)
        {
            fiberCable = new FiberCable
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                PerformanceGrade = (FiberPerformanceGrade)serializer.GetInt(),
                RefractiveIdx1 = serializer.GetDouble(),
                RefractiveIdx2 = serializer.GetDouble()
            };

            if (_version >= ResultVersion.V_0_2_9_0)
            {
                serializer.GetShort();
                serializer.GetShort();
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// The connector block is just two strings, name then manufacturer.
        /// </summary>
        protected TPDError DeserializeFiberConnector(in IQtDataSerializer serializer, out IFxConnector fiberConnector)
        {
            fiberConnector = new FiberConnector
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString()
            };

            return TPDError.NoError;
        }
    }
}
