/*
 * Reads one validator test result from an IQtDataSerializer into a new AQTestResult on the given
 * test result. It goes section by section: copper cable, copper connector, limits, measured
 * length, wiremap, SNR and PoE. All sections share one stream position, so the order of calls here
 * is the stored order, and changing it shifts every later field. The version passed to Deserialize
 * is kept in a field so the limit reader can tell whether PoE limit fields are present. The limits
 * are then handed to the SNR reader to label and select its results.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;
using System.Collections.Generic;
using ResultVersion = GALRILOR.TestPro.DatabaseManagement.Enums.ResultVersion;
using TPDError = GALRILOR.TestPro.DatabaseManagement.TPD.TPDError;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public class ValidatorConverter : BaseCopperConverter, IResultConverter
    {
        /// <summary>
        /// Fixed record counts: eight wire entries, each with five connection codes. Changing
        /// either changes how many values the wiremap section consumes.
        /// </summary>
        private const int MAX_WIRE = 8;
        private const int MAX_CONNECTING_WIRE = 5;
        /// <summary>
        /// Set at the start of Deserialize and read by DeserializeValidatorLimit; calling that
        /// method first would see the enum's default value.
        /// </summary>
        private ResultVersion _version;

        public TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary)
        {
            _version = version;
            // Replaces any AQTestResult already on the test result; a null testResult throws
            // NullReferenceException here.
            testResult.IAQTestResult = new AQTestResult();

            #region Section Copper Cable

            DeserializeCopperCable(serializer, out var copperCable);
            testResult.IAQTestResult.ICopperCable = copperCable;

            #endregion

            #region Section Copper Connector

            DeserializeCopperConnector(serializer, out var copperConnector);
            testResult.IAQTestResult.ICopperConnector = copperConnector;

            #endregion

            #region Section Limit

            DeserializeValidatorLimit(serializer, out var limit);
            testResult.IAQTestResult.IValidatorLimit = limit;

            #endregion


            #region Section Result

            // Length is a single double stored between the limits and the wiremap section.
            testResult.IAQTestResult.Length = serializer.GetDouble();

            DeserializeWiremapResult(serializer, out var wiremapResult);
            testResult.IAQTestResult.IWiremapResult = wiremapResult;

            DeserializeSNRResult(serializer, limit, wiremapResult, out var snrResults);
            testResult.IAQTestResult.ISNRResults = snrResults;

            DeserializePoEResult(serializer, out var poeResult);
            testResult.IAQTestResult.IPoEResult = poeResult;

            #endregion

            // Every returning path reports NoError, and read failures surface as exceptions thrown
            // by the serializer.
            return TPDError.NoError;
        }

        protected TPDError DeserializeValidatorLimit(IQtDataSerializer serializer, out IValidatorLimit limit)
        {
            // Object initializers assign in textual order, so this property order is the stream
            // order: a speed int, then five doubles for 10G, 5G, 2.5G, 1G and 100M.
            limit = new ValidatorLimit
                {
                    ConnectionSpeed = (NetworkConnectionSpeed)serializer.GetInt(),
                    TenG = serializer.GetDouble(),
                    FiveG = serializer.GetDouble(),
                    TwoFiveG = serializer.GetDouble(),
                    OneG = serializer.GetDouble(),
                    OneHundred = serializer.GetDouble()
                };
            // From V_0_2_7_0 on, two values follow: a bool read only to advance the stream, then a
            // PoE standard int. Older records end after the five doubles.
            if (_version >= ResultVersion.V_0_2_7_0)
            {
                serializer.GetBool();
                limit.PoEStandard = (PoEStandard)serializer.GetInt();
            }

            return TPDError.NoError;
        }

        protected TPDError DeserializeWiremapResult(IQtDataSerializer serializer, out IValidatorWiremapResult wiremapResult)
        {
            wiremapResult = new WiremapResult { NoWires = MAX_WIRE };
            var wireResults = wiremapResult.IWireResults;
            // Each of the eight entries is a label string, the local and remote fault distances,
            // then five Connection codes in order.
            for (var i = 0; i < MAX_WIRE; i++)
            {
                var w = new WireResult
                    {
                        Label = serializer.GetString(),
                        LocalFaultDistance = serializer.GetDouble(),
                        RemoteFaultDistance = serializer.GetDouble()
                    };
                var wires = new List<Connection>();
                for (var ii = 0; ii < MAX_CONNECTING_WIRE; ii++)
                {
                    wires.Add((Connection)serializer.GetInt());
                }

                w.ConnectingWires = wires;
                wireResults.Add(w);
            }

            wiremapResult.IWireResults = wireResults;

            return TPDError.NoError;
        }

        protected TPDError DeserializeSNRResult(IQtDataSerializer serializer,
                                                in IValidatorLimit limit,
                                                in IValidatorWiremapResult wiremap,
                                                out List<ISNRResult> snrResults)
        {
            snrResults = new List<ISNRResult>();
            var snr1 = new SNRResult();
            var snr2 = new SNRResult();
            var snr3 = new SNRResult();
            var snr4 = new SNRResult();
            var snr5 = new SNRResult();

            // All five speed records are read unconditionally to keep the stream aligned. The 10G,
            // 5G and 2.5G records hold a bool and four pair doubles, while the 1G and 100M records
            // hold only a bool. Each record takes its limit from the matching limit field.
            snr1.ConnectionSpeed = NetworkConnectionSpeed.Speed_10G;
            snr1.IsConnected = serializer.GetBool();
            snr1.PairA = serializer.GetDouble();
            snr1.PairB = serializer.GetDouble();
            snr1.PairC = serializer.GetDouble();
            snr1.PairD = serializer.GetDouble();
            snr1.Limit = limit.TenG;

            snr2.ConnectionSpeed = NetworkConnectionSpeed.Speed_5G;
            snr2.IsConnected = serializer.GetBool();
            snr2.PairA = serializer.GetDouble();
            snr2.PairB = serializer.GetDouble();
            snr2.PairC = serializer.GetDouble();
            snr2.PairD = serializer.GetDouble();
            snr2.Limit = limit.FiveG;

            snr3.ConnectionSpeed = NetworkConnectionSpeed.Speed_2_5G;
            snr3.IsConnected = serializer.GetBool();
            snr3.PairA = serializer.GetDouble();
            snr3.PairB = serializer.GetDouble();
            snr3.PairC = serializer.GetDouble();
            snr3.PairD = serializer.GetDouble();
            snr3.Limit = limit.TwoFiveG;

            snr4.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            snr4.IsConnected = serializer.GetBool();
            snr4.Limit = limit.OneG;

            snr5.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            snr5.IsConnected = serializer.GetBool();
            snr5.Limit = limit.OneHundred;

            // HasFlag keeps a record only when all bits of its speed are set in the limit's
            // ConnectionSpeed. The list therefore holds zero to five results, in descending speed
            // order.
            if (limit.ConnectionSpeed.HasFlag(snr1.ConnectionSpeed))
            {
                snrResults.Add(snr1);
            }

            if (limit.ConnectionSpeed.HasFlag(snr2.ConnectionSpeed))
            {
                snrResults.Add(snr2);
            }

            if (limit.ConnectionSpeed.HasFlag(snr3.ConnectionSpeed))
            {
                snrResults.Add(snr3);
            }

            if (limit.ConnectionSpeed.HasFlag(snr4.ConnectionSpeed))
            {
                snrResults.Add(snr4);
            }

            if (limit.ConnectionSpeed.HasFlag(snr5.ConnectionSpeed))
            {
                snrResults.Add(snr5);
            }

            return TPDError.NoError;
        }

        protected TPDError DeserializePoEResult(IQtDataSerializer serializer, out IPoEResult poeResult)
        {
            // Stream layout: a bool, three ints, the allocated power double, a PSE type int, then
            // the Voltage and Current doubles.
            poeResult = new PoEResult
                {
                    IsPseDetected = serializer.GetBool(),
                    Standard = (PoEStandard)serializer.GetInt(),
                    PDClass = (PDClass)serializer.GetInt(),
                    CablePairing = (PoECablePairing)serializer.GetInt(),
                    PSEAllocPwr = serializer.GetDouble(),
                    PSEType = (PSEType)serializer.GetInt(),
                    Voltage = serializer.GetDouble(),
                    Current = serializer.GetDouble()
                };
            // Two more doubles follow Current. The first overwrites the Voltage set above, so only
            // the later value is kept, and the second is Power.
            poeResult.Voltage = serializer.GetDouble();
            poeResult.Power = serializer.GetDouble();
            return TPDError.NoError;
        }
    }
}
