/*
 * Turns one serialized test record into an MVTestResult by reading, in strict order, cable,
 * connector, validator limits, length, wiremap and SNR blocks from the same serializer. The
 * serializer holds the read position, so every field, including ignored ones, must be consumed in
 * sequence. Later steps depend on earlier ones: the limit read checks the file version on the
 * attached TestResult, and SNR parsing uses both the limits and the already-parsed wiremap to null
 * shorted pairs and pick which speeds to keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.TPDFileParsers
{
    public class BaseTConverter : BaseCopperConverter, IResultConverter<MVTestResult>
    {
        /// <summary>
        /// Number of wire records in every wiremap block; SNR parsing indexes wires 0, 2, 4 and 6
        /// on the strength of this count.
        /// </summary>
        const int MAX_WIRE = 8;
        /// <summary>
        /// Each wire record carries exactly this many connecting-wire ints.
        /// </summary>
        const int MAX_CONNECTING_WIRE = 5;

        public MVTestResult Deserialize(IRawResultSerializer serializer, TestResult testResult)
        {
            // TestResult is assigned before DeserializeValidatorLimit runs because that method
            // reads its Version.
            var result = new MVTestResult()
            {
                TestResult = testResult,
                CopperCable = DeserializeCopperCable(serializer),
                CopperConnector = DeserializeCopperConnector(serializer),              
            };
            result.ValidatorLimit = DeserializeValidatorLimit(serializer, result);
            result.Length = serializer.GetDouble();
            result.WiremapResult = DeserializeWiremapResult(serializer);
            // Must come after the wiremap and limit reads, since shorted pairs and the speed
            // filter come from them.
            result.SNRResults = DeserializeSNRResult(serializer, result.ValidatorLimit, result.WiremapResult);

            return result;
        }

        protected ValidatorLimit DeserializeValidatorLimit(IRawResultSerializer serializer, MVTestResult mvTestResult)
        {
            var result = new ValidatorLimit()
            {
                ConnectionSpeed = (NetworkConnectionSpeed)serializer.GetInt(),
                TenG = serializer.GetDouble(),
                FiveG = serializer.GetDouble(),
                TwoFiveG = serializer.GetDouble(),
                OneG = serializer.GetDouble(),
                OneHundred = serializer.GetDouble(),
            };

            // Files at version 270 and later carry two extra fields; the bool is read only to
            // advance past it, and older files leave PoEStandard at its default.
            if (mvTestResult.TestResult.Version >= 270)
            {
                serializer.GetBool();
                result.PoEStandard = (PoEStandard)serializer.GetInt();
            }

            return result;
        }

        protected WiremapResult DeserializeWiremapResult(IRawResultSerializer serializer)
        {
            WiremapResult result = new WiremapResult();

            // Each of the 8 records is a string, two doubles and five ints, read in that order.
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

                result.WireResults.Add(wireResult);
            }

            return result;
        }

        protected List<SNRResult> DeserializeSNRResult(IRawResultSerializer serializer, ValidatorLimit limit, WiremapResult wiremap)
        {
            var results = new List<SNRResult>();

            // All three speed blocks are always read from the stream, even ones later dropped, so
            // the position stays aligned.
            var oneG = new SNRResult();
            var hundredMega = new SNRResult();
            var tenMega = new SNRResult();

            // A pair counts as shorted when its first wire (indices 0, 2, 4, 6) lists 10 among its
            // connecting wires; WireResults always holds 8 entries here.
            var isPairAShorted = wiremap.WireResults[0].ConnectingWires.Contains(10);
            var isPairBShorted = wiremap.WireResults[2].ConnectingWires.Contains(10);
            var isPairCShorted = wiremap.WireResults[4].ConnectingWires.Contains(10);
            var isPairDShorted = wiremap.WireResults[6].ConnectingWires.Contains(10);

            oneG.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            oneG.IsConnected = serializer.GetBool();
            oneG.PairA = serializer.GetDouble();
            oneG.PairB = serializer.GetDouble();
            oneG.PairC = serializer.GetDouble();
            oneG.PairD = serializer.GetDouble();
            oneG.Limit = limit.OneG;

            hundredMega.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            hundredMega.IsConnected = serializer.GetBool();
            hundredMega.PairA = serializer.GetDouble();
            hundredMega.PairB = serializer.GetDouble();
            hundredMega.PairC = serializer.GetDouble();
            hundredMega.PairD = serializer.GetDouble();
            hundredMega.Limit = limit.OneHundred;

            tenMega.ConnectionSpeed = NetworkConnectionSpeed.Speed_10M;
            tenMega.IsConnected = serializer.GetBool();
            tenMega.PairA = serializer.GetDouble();
            tenMega.PairB = serializer.GetDouble();
            tenMega.PairC = serializer.GetDouble();
            tenMega.PairD = serializer.GetDouble();
            // The limit record has no 10M field, so this speed gets 0.
            tenMega.Limit = 0;

            // A shorted pair loses its value at every speed, not just one.
            if (isPairAShorted)
            {
                oneG.PairA = null;
                hundredMega.PairA = null;
                tenMega.PairA = null;
            }

            if (isPairBShorted)
            {
                oneG.PairB = null;
                hundredMega.PairB = null;
                tenMega.PairB = null;
            }

            if (isPairCShorted)
            {
                oneG.PairC = null;
                hundredMega.PairC = null;
                tenMega.PairC = null;
            }

            if (isPairDShorted)
            {
                oneG.PairD = null;
                hundredMega.PairD = null;
                tenMega.PairD = null;
            }

            // ConnectionSpeed is tested as a flag set: for example, if it includes 1G and 100M but
            // not 10M, the list holds two entries, in the order 1G then 100M.
            if (limit.ConnectionSpeed.HasFlag(oneG.ConnectionSpeed))
            {
                results.Add(oneG);
            }

            if (limit.ConnectionSpeed.HasFlag(hundredMega.ConnectionSpeed))
            {
                results.Add(hundredMega);
            }

            if (limit.ConnectionSpeed.HasFlag(tenMega.ConnectionSpeed))
            {
                results.Add(tenMega);
            }

            return results;
        }
    }
}
