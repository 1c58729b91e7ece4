/*
 * Reads an AQ test result from a serializer that hands out values one after another, so every read
 * must follow the stored layout exactly. The cable, connector and validator limit come first. The
 * limit must be read before the SNR results, because it supplies each speed's SNR limit and
 * decides which speed entries are kept. Length, wiremap and PoE data follow in a fixed order.
 * Version 270 and later adds two values to the limit block.
 */
using System.Collections.Generic;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.NetworkTest;
using AQTestResult = Twilight.Module.Core.Models.NetworkTest.AQTestResult;

namespace Twilight.Module.Core.TPDFileParsers
{
    public class ValidatorConverter : BaseCopperConverter, IResultConverter<AQTestResult>
    {
        /// <summary>
        /// The wiremap block always holds this many wire records, each followed by
        /// MAX_CONNECTING_WIRE integers.
        /// </summary>
        private const int MAX_WIRE = 8;
        private const int MAX_CONNECTING_WIRE = 5;

        public AQTestResult Deserialize(IRawResultSerializer serializer, TestResult testResult)
        {
            var result = new AQTestResult()
            {
                TestResult = testResult,
                CopperCable = DeserializeCopperCable(serializer),
                CopperConnector = DeserializeCopperConnector(serializer)
            };

            // Needs result.TestResult to be set first, because DeserializeValidatorLimit checks
            // its Version.
            result.ValidatorLimit = DeserializeValidatorLimit(serializer, result);
            // Length sits between the limit block and the wiremap in the stream, so this read
            // cannot be moved.
            result.Length = serializer.GetDouble();
            result.WiremapResult = DeserializeWiremapResult(serializer);
            result.SNRResults = DeserializeSNRResult(serializer, result.ValidatorLimit);
            result.PoEResult = DeserializePoEResult(serializer);

            return result;
        }

        protected ValidatorLimit DeserializeValidatorLimit(IRawResultSerializer serializer, AQTestResult aqTestResult)
        {
            var result = new ValidatorLimit()
            {
                ConnectionSpeed = (NetworkConnectionSpeed)serializer.GetInt(),
                TenG = serializer.GetDouble(),
                FiveG = serializer.GetDouble(),
                TwoFiveG = serializer.GetDouble(),
                OneG = serializer.GetDouble(),
                OneHundred = serializer.GetDouble()
            };

            // The limit block has two more fields only from version 270. Reading them for an older
            // result would shift every later value. Results older than 270 leave IsPoE and
            // PoEStandard at their defaults.
            if (aqTestResult.TestResult.Version >= 270)
            {
                aqTestResult.IsPoE = serializer.GetBool();
                result.PoEStandard = (PoEStandard)serializer.GetInt();
            }

            return result;
        }

        protected WiremapResult DeserializeWiremapResult(IRawResultSerializer serializer)
        {
            var wireResults = new WiremapResult();

            // All eight records are read whatever their content, to keep the stream position
            // correct. With 8 × 5 integers, this loop reads 40 connecting-wire values.
            for (int i = 0; i < MAX_WIRE; i++)
            {
                var wireResult = new WireResult()
                {
                    Label = serializer.GetString(),
                    LocalFaultDistance = serializer.GetDouble(),
                    RemoteFaultDistance = serializer.GetDouble(),
                };

                var connectingWires = new List<int>();
                for (int j = 0; j < MAX_CONNECTING_WIRE; j++)
                {
                    connectingWires.Add(serializer.GetInt());
                }

                wireResult.ConnectingWires = connectingWires;
                wireResults.WireResults.Add(wireResult);
            }

            return wireResults;
        }

        protected List<SNRResult> DeserializeSNRResult(IRawResultSerializer serializer, ValidatorLimit limit)
        {
            var returnList = new List<SNRResult>();

            // All five speed entries are read whether or not they are kept, so the stream stays
            // aligned for the PoE block. Only 10G, 5G and 2.5G carry four pair values. 1G and 100M
            // carry just the connected flag.
            SNRResult tenG = new SNRResult();
            SNRResult fiveG = new SNRResult();
            SNRResult twofiveG = new SNRResult();
            SNRResult oneG = new SNRResult();
            SNRResult oneHunG = new SNRResult();

            tenG.ConnectionSpeed = NetworkConnectionSpeed.Speed_10G;
            tenG.IsConnected = serializer.GetBool();
            tenG.PairA = serializer.GetDouble();
            tenG.PairB = serializer.GetDouble();
            tenG.PairC = serializer.GetDouble();
            tenG.PairD = serializer.GetDouble();
            tenG.Limit = limit.TenG;

            fiveG.ConnectionSpeed = NetworkConnectionSpeed.Speed_5G;
            fiveG.IsConnected = serializer.GetBool();
            fiveG.PairA = serializer.GetDouble();
            fiveG.PairB = serializer.GetDouble();
            fiveG.PairC = serializer.GetDouble();
            fiveG.PairD = serializer.GetDouble();
            fiveG.Limit = limit.FiveG;

            twofiveG.ConnectionSpeed = NetworkConnectionSpeed.Speed_2_5G;
            twofiveG.IsConnected = serializer.GetBool();
            twofiveG.PairA = serializer.GetDouble();
            twofiveG.PairB = serializer.GetDouble();
            twofiveG.PairC = serializer.GetDouble();
            twofiveG.PairD = serializer.GetDouble();
            twofiveG.Limit = limit.TwoFiveG;

            oneG.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            oneG.IsConnected = serializer.GetBool();
            oneG.Limit = limit.OneG;

            oneHunG.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            oneHunG.IsConnected = serializer.GetBool();
            oneHunG.Limit = limit.OneHundred;

            // ConnectionSpeed is tested as a set of flags. For example, a value combining
            // Speed_10G and Speed_1G keeps exactly those two entries, with the faster speed first
            // in the list.
            if (limit.ConnectionSpeed.HasFlag(tenG.ConnectionSpeed))
                returnList.Add(tenG);
            if (limit.ConnectionSpeed.HasFlag(fiveG.ConnectionSpeed))
                returnList.Add(fiveG);
            if (limit.ConnectionSpeed.HasFlag(twofiveG.ConnectionSpeed))
                returnList.Add(twofiveG);
            if (limit.ConnectionSpeed.HasFlag(oneG.ConnectionSpeed))
                returnList.Add(oneG);
            if (limit.ConnectionSpeed.HasFlag(oneHunG.ConnectionSpeed))
                returnList.Add(oneHunG);

            return returnList;
        }

        protected PoEResult DeserializePoEResult(IRawResultSerializer serializer)
        {
            var result = new PoEResult();

            // The PoE fields follow the SNR block, and each must be read in this order to match
            // the stored layout.
            result.IsPseDetected = serializer.GetBool();
            result.Standard = (PoEStandard)serializer.GetInt();
            result.PDClass = (PDClass)serializer.GetInt();
            result.CablePairing = (PoECablePairing)serializer.GetInt();
            result.PSEAllocPwr = serializer.GetDouble();
            result.PSEType = (PSEType)serializer.GetInt();
            result.Voltage = serializer.GetDouble();
            result.Current = serializer.GetDouble();
            result.Voltage = serializer.GetDouble();
            result.Power = serializer.GetDouble();

            return result;
        }
    }
}
