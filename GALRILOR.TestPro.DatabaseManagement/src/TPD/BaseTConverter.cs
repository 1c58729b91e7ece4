/*
 * Reads a copper test result from a serializer in one fixed sequence: cable, connector, validator
 * limit, length, an eight-wire map, then three SNR results. Deserialize stores the version in
 * _version first, because DeserializeValidatorLimit reads it to decide whether two extra fields
 * follow. The SNR step uses the already-read limit for thresholds and speed flags, and the wiremap
 * to blank open pairs. Helper return codes are ignored, and every helper returns NoError.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public class BaseTConverter : BaseCopperConverter, IResultConverter
    {
        #region Constant
        /// <summary>
        /// Eight wires are read per wiremap, each followed by five connection codes.
        /// </summary>
        private const int MAX_WIRE = 8;
        private const int MAX_CONNECTING_WIRE = 5;
        #endregion
        /// <summary>
        /// Set at the start of Deserialize; a helper called on its own sees the last version
        /// stored.
        /// </summary>
        private ResultVersion _version;

        public TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary)
        {
            _version = version;

            // Replaces any existing MVTestResult, so testResult must be non-null.
            testResult.IMVTestResult = new MVTestResult();

            DeserializeCopperCable(in serializer, out ICuCable copperCable);
            testResult.IMVTestResult.ICopperCable = copperCable;

            DeserializeCopperConnector(in serializer, out ICuConnector copperConnector);
            testResult.IMVTestResult.ICopperConnector = copperConnector;

            DeserializeValidatorLimit(serializer, out IValidatorLimit validatorLimit);
            testResult.IMVTestResult.IValidatorLimit = validatorLimit;

            // Length sits between the limit and the wiremap in the stream, so this read cannot be
            // moved.
            testResult.IMVTestResult.Length = serializer.GetDouble();

            DeserializeWiremapResult(serializer, out IValidatorWiremapResult validatorWiremapResult);
            testResult.IMVTestResult.IWiremapResult = validatorWiremapResult;

            // Must run after the limit and wiremap reads, since it uses both.
            DeserializeSNRResult(serializer, in validatorLimit, in validatorWiremapResult, out List<ISNRResult> snrResults);
            testResult.IMVTestResult.ISNRResults = snrResults;

			return TPDError.NoError;
		}

        protected TPDError DeserializeValidatorLimit(IQtDataSerializer serializer, out IValidatorLimit limit)
        {
            limit = new ValidatorLimit()
            {
                ConnectionSpeed = (NetworkConnectionSpeed) serializer.GetInt(),
                TenG = serializer.GetDouble(),
                FiveG = serializer.GetDouble(),
                TwoFiveG = serializer.GetDouble(),
                OneG = serializer.GetDouble(),
                OneHundred = serializer.GetDouble()
            };

            // From V_0_2_7_0 on, a bool and a PoE standard int follow. The bool is read and
            // discarded to keep the stream aligned, and older results leave PoEStandard at its
            // default.
            if (_version >= ResultVersion.V_0_2_7_0) {
                serializer.GetBool();
                limit.PoEStandard = (PoEStandard) serializer.GetInt();
            }

            return TPDError.NoError;
        }

        protected TPDError DeserializeWiremapResult(IQtDataSerializer serializer, out IValidatorWiremapResult wiremapResult)
        {
            // Relies on the new WiremapResult exposing a non-null IWireResults list, since results
            // are added to it directly.
            wiremapResult = new WiremapResult() { NoWires =  MAX_WIRE};

            var wireResults = wiremapResult.IWireResults;

            for (int i = 0; i < MAX_WIRE; i++)
            {
                var wireResult = new WireResult()
                {
                    Label = serializer.GetString(),
                    LocalFaultDistance = serializer.GetDouble(),
                    RemoteFaultDistance = serializer.GetDouble()
                };

                var connectWires = new List<Connection>();

                // Exactly five codes are read per wire whatever their values, keeping the stream
                // position fixed.
                for (int j  = 0; j < MAX_CONNECTING_WIRE; j++)
                {
                    connectWires.Add((Connection) serializer.GetInt());
                }

                wireResult.ConnectingWires = connectWires;
                wireResults.Add(wireResult);
            }

            wiremapResult.IWireResults = wireResults;

            return TPDError.NoError;
        }

        protected TPDError DeserializeSNRResult(IQtDataSerializer serializer, in IValidatorLimit limit, in IValidatorWiremapResult wiremap, out List<ISNRResult> snrResults)
        {
            snrResults = new List<ISNRResult>();

            var oneGResult = new SNRResult();
            var oneHundredMResult = new SNRResult();
            var tenMResult = new SNRResult();

            // Wires 0, 2, 4 and 6 stand for pairs A to D. A pair counts as open when that wire's
            // connection codes include Open, and the other wire of each pair is not checked.
            bool pairAOpen = wiremap.IWireResults[0].ConnectingWires.Contains(GALRILOR.TestPro.DatabaseManagement.Enums.Connection.Open);
            bool pairBOpen = wiremap.IWireResults[2].ConnectingWires.Contains(GALRILOR.TestPro.DatabaseManagement.Enums.Connection.Open);
            bool pairCOpen = wiremap.IWireResults[4].ConnectingWires.Contains(GALRILOR.TestPro.DatabaseManagement.Enums.Connection.Open);
            bool pairDOpen = wiremap.IWireResults[6].ConnectingWires.Contains(GALRILOR.TestPro.DatabaseManagement.Enums.Connection.Open);

            oneGResult.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            // The three speed blocks are always read in the order 1G, 100M, 10M, each as a bool
            // then four doubles, whichever speeds are kept later.
            oneGResult.IsConnected = serializer.GetBool();
            oneGResult.PairA = serializer.GetDouble();
            oneGResult.PairB = serializer.GetDouble();
            oneGResult.PairC = serializer.GetDouble();
            oneGResult.PairD = serializer.GetDouble();
            oneGResult.Limit = limit.OneG;

            oneHundredMResult.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            oneHundredMResult.IsConnected = serializer.GetBool();
            oneHundredMResult.PairA = serializer.GetDouble();
            oneHundredMResult.PairB = serializer.GetDouble();
            oneHundredMResult.PairC = serializer.GetDouble();
            oneHundredMResult.PairD = serializer.GetDouble();
            oneHundredMResult.Limit = limit.OneHundred;

            tenMResult.ConnectionSpeed = NetworkConnectionSpeed.Speed_10M;
            tenMResult.IsConnected = serializer.GetBool();
            tenMResult.PairA = serializer.GetDouble();
            tenMResult.PairB = serializer.GetDouble();
            tenMResult.PairC = serializer.GetDouble();
            tenMResult.PairD = serializer.GetDouble();
            // The limit carries no 10M threshold, so zero is used.
            tenMResult.Limit = 0;

            // An open pair is blanked across all three speeds, not only the one measured.
            if (pairAOpen)
            {
                oneGResult.PairA = null; oneHundredMResult.PairA = null; tenMResult.PairA = null;
            }
            if (pairBOpen)
            {
                oneGResult.PairB = null; oneHundredMResult.PairB = null; tenMResult.PairB = null;
            }
            if (pairCOpen)
            {
                oneGResult.PairC = null; oneHundredMResult.PairC = null; tenMResult.PairC = null;
            }
            if (pairDOpen)
            {
                oneGResult.PairD = null; oneHundredMResult.PairD = null; tenMResult.PairD = null;
            }

            // ConnectionSpeed acts as a flag set. For example, a limit combining 1G and 100M
            // yields two results in the order 1G, 100M, and the 10M result is dropped.
            if (limit.ConnectionSpeed.HasFlag(oneGResult.ConnectionSpeed))
            {
                snrResults.Add(oneGResult);
            }

            if (limit.ConnectionSpeed.HasFlag(oneHundredMResult.ConnectionSpeed))
            {
                snrResults.Add(oneHundredMResult);
            }

            if (limit.ConnectionSpeed.HasFlag(tenMResult.ConnectionSpeed))
            {
                snrResults.Add(tenMResult);
            }

            return TPDError.NoError;
        }
    }
}
