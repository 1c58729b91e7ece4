/*
 * Converts one serialized copper certifier test record into a CuTestResult by reading values from
 * an IRawResultSerializer strictly in stream order. Deserialize drives the read: InitResult
 * creates fresh result objects in fields and links them into the CuTestResult, and each helper
 * then consumes its fixed slice of the stream and fills those fields. The order of calls is
 * therefore the order of the record layout, and moving any call shifts every later value. Record
 * version gates at 200, 290, 300 and 370 decide which fields are present. After all data is read,
 * a final pass finds each pair's worst sweep value for the main RF measurements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Twilight.Infrastructure.Extensions;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using TestType = Twilight.Module.Core.Models.Copper.CopperTestType;

namespace Twilight.Module.Core.TPDFileParsers
{
    /// <summary>
    /// The per-record result objects are kept in instance fields so that every helper can write
    /// into them directly; they are valid only after InitResult has run within the current
    /// Deserialize call.
    /// </summary>
    public class CopperCertifierConverter : BaseCopperConverter, IResultConverter<CuTestResult>
    {
        #region Members

        /// <summary>
        /// Receives the nine wire label entries and the nine raw wiremap values read in
        /// DeserializeWiremap; the wires' WireConnections are read back once the call returns.
        /// </summary>
        private readonly IWiremapInterpreter _wiremapInterpreter;
        /// <summary>
        /// Each margin array in the stream has this many slots whatever the pair count of the
        /// measurement, and ACRF also uses all of them.
        /// </summary>
        private const int NUM_MAX_PLOTS = 12;
        /// <summary>
        /// Upper bound for TotalSweepFreqPts; a count above it, or a negative count, makes
        /// DeserializeMisc throw InvalidDataException.
        /// </summary>
        private const int MAX_DATA_POINTS = 3500;
        private const int MAX_WIRES = 9;

        /// <summary>
        /// Set by InitResult and already attached to the returned CuTestResult, so helpers that
        /// assign to these fields fill the returned object in place.
        /// </summary>
        private WiremapResult _wiremapResult;
        private LengthResult _lengthResult;
        private DCResistanceResult _dcResistanceResult;
        private DelayResult _delayResult;
        /// <summary>
        /// One RFResult per measurement type; the ten non-locator types other than impedance go
        /// through limit, margin and worst-value handling, while the locators use the locator point
        /// counts.
        /// </summary>
        private RFResult _il;
        private RFResult _rl;
        private RFResult _next;
        private RFResult _acrf;
        private RFResult _acrn;
        private RFResult _psnext;
        private RFResult _psacrf;
        private RFResult _psacrn;
        private RFResult _tcl;
        private RFResult _eltctl;
        private RFResult _rlLocator;
        private RFResult _nextLocator;
        private RFResult _impedance;
        private RFResult _shieldLocator;

        #endregion

        #region Constructor

        public CopperCertifierConverter(IWiremapInterpreter wiremapInterpreter)
        {
            _wiremapInterpreter = wiremapInterpreter;
        }

        #endregion

        #region IResultConverter implementation

        /// <summary>
        /// Each serializer call advances the stream, so the sequence below must match the record
        /// layout exactly: cable, connector and limit names, wiring flags, misc results, limits,
        /// reserved and dB-rule fields, sweep frequencies, plot limits, the ELTCTL flag, RF data,
        /// locator data.
        /// </summary>
        public CuTestResult Deserialize(IRawResultSerializer serializer, TestResult testResult)
        {
            // TestResult is attached before InitResult because InitResult and several helpers
            // branch on TestResult.Version.
            var cuTestResult = new CuTestResult
            {
                TestResult = testResult
            };

            //initialize rfresults
            InitResult(cuTestResult);

            cuTestResult.CopperCable = DeserializeCopperCable(serializer);
            cuTestResult.CopperConnector = DeserializeCopperConnector(serializer);
            cuTestResult.CopperLimit = DeserializeCopperLimit(serializer);

            // IsT568A is read for every version; records from 370 on also carry an explicit
            // WiringCode, while older ones derive it, e.g. version 360 with IsT568A true gives
            // T568A.
            cuTestResult.IsT568A = serializer.GetBool();
            cuTestResult.TestOptions = (CopperTestOptions)serializer.GetInt();
            if (cuTestResult.TestResult.Version >= 370)
            {
                cuTestResult.WiringCode = (WiringCodeType)serializer.GetInt();
            }
            else
            {
                cuTestResult.WiringCode = cuTestResult.IsT568A ? WiringCodeType.T568A : WiringCodeType.T568B;
            }

            // DeserializeMisc must run before DeserializeSweepFreq, because it reads and checks
            // TotalSweepFreqPts, which sets how many frequencies are generated.
            DeserializeMisc(cuTestResult, serializer);
            DeserializeLimit(cuTestResult, serializer);

            // Read only to keep the stream aligned; the value is discarded.
            serializer.GetUInt();   //Reserved1
            // Any nonzero byte enables the rule.
            cuTestResult.Enable3dBRule = serializer.GetByte() > 0 ? true : false;
            cuTestResult.Enable4dBRule = serializer.GetByte() > 0 ? true : false;
            // These two bytes are consumed to advance the stream and their values are not stored.
            serializer.GetByte();   //bMedianModeInDB in v4.0.37, magician 3.0.6
            serializer.GetByte();   //bClean3dBResult
            cuTestResult.IL3dBFreq = serializer.GetInt();
            cuTestResult.IL4dBFreq = serializer.GetInt();

            DeserializeSweepFreq(cuTestResult, serializer);
            // Sets LimitTotalPts on each RF result, which ProcessWorstValue later uses to decide
            // whether and over how many points to search.
            DeserializePlotLimit(serializer);

            // The ELTCTL flag exists only from version 300; older records leave IsELTCTL at its
            // default.
            if (testResult.Version >= 300)
            {
                cuTestResult.IsELTCTL = serializer.GetBool();
            }

            DeserializeRFData(serializer);
            DeserializeLocatorData(cuTestResult, serializer);

            // Runs last because it needs the sweep counts, limit point counts and sweep data that
            // all earlier steps have filled.
            CalculateRFWorstValues(cuTestResult);

            return cuTestResult;
        }

        /// <summary>
        /// Insertion loss is searched for its largest value and the other nine types for their
        /// smallest; locators and impedance get no worst values.
        /// </summary>
        private void CalculateRFWorstValues(CuTestResult cuTestResult)
        {
            ProcessWorstValue(_il, true);
            ProcessWorstValue(_rl);
            ProcessWorstValue(_psnext);
            ProcessWorstValue(_psacrf);
            ProcessWorstValue(_psacrn);
            ProcessWorstValue(_tcl);
            ProcessWorstValue(_eltctl);
            ProcessWorstValue(_next);
            ProcessWorstValue(_acrn);
            ProcessWorstValue(_acrf);
        }

        /// <summary>
        /// Cuts LocalData and RemoteData with SplitList at TotalSweepPts and treats each resulting
        /// piece as one pair's trace, then for each piece records the worst value and its position
        /// within the first piece that SplitList gives for LimitTotalPts. Remote pieces are indexed
        /// by the local piece count, so the remote data must yield at least as many pieces.
        /// </summary>
        private void ProcessWorstValue(RFResult result, bool isInverted = false)
        {
            var localData = result.LocalData.SplitList(result.TotalSweepPts);
            var remoteData = result.RemoteData.SplitList(result.TotalSweepPts);
            // The lists are pre-filled with zeros so the parallel iterations can write by index
            // without Add; each iteration writes only its own slot. A pair left untouched because
            // LimitTotalPts is 0 keeps value 0 at position 0.
            var localValueDetail = new List<float>(new float[localData.Count]);
            var localValueFreq = new List<int>(new int[localData.Count]);
            var remoteValueDetail = new List<float>(new float[localData.Count]);
            var remoteValueFreq = new List<int>(new int[localData.Count]);
            Parallel.For(
                0,
                localData.Count,
                idx =>
            {
                if (result.LimitTotalPts > 0)
                {
                    var limitPts = result.LimitTotalPts > 0 ? result.LimitTotalPts : result.CuTestResult.RFResults.Single(rf => rf.RFType == RFType.IL).LimitTotalPts;
                    // Max is taken when isInverted is set, which only insertion loss uses;
                    // otherwise Min.
                    var worstLocalFreqData = isInverted ? localData[idx].SplitList(limitPts).First().Max() : localData[idx].SplitList(limitPts).First().Min();
                    var worstRemoteFreqData = isInverted ? remoteData[idx].SplitList(limitPts).First().Max() : remoteData[idx].SplitList(limitPts).First().Min();

                    localValueDetail[idx] = worstLocalFreqData;
                    // IndexOf returns the first matching position, so for a window of [5, 3, 7, 3]
                    // the minimum 3 is reported at position 1, not 3.
                    localValueFreq[idx] = localData[idx].SplitList(limitPts).First().IndexOf(worstLocalFreqData);

                    remoteValueDetail[idx] = worstRemoteFreqData;
                    remoteValueFreq[idx] = remoteData[idx].SplitList(limitPts).First().IndexOf(worstRemoteFreqData);
                }
            });

            result.LocalValueDetail = localValueDetail;
            result.LocalValueFreq = localValueFreq;
            result.RemoteValueDetail = remoteValueDetail;
            result.RemoteValueFreq = remoteValueFreq;
        }


        /// <summary>
        /// Rebuilds the sweep frequency list from a run-length form: a start frequency, a step and
        /// a segment end, then a new step and end each time the generated value equals the current
        /// end and points remain. Example with total 5, start 1, step 1, end 3, next step 2 and end
        /// 7: values 1, 2, 3 (hit end, read 2 and 7), 5, 7; at 7 no further pair is read because it
        /// is the last point.
        /// </summary>
        private void DeserializeSweepFreq(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            var sweepFreq = new List<int>();
            var limitFreq = serializer.GetInt();
            var step = serializer.GetInt();

            // The start value is always added, so even a TotalSweepFreqPts of 0 or 1 yields one
            // entry, and the first segment end is read regardless.
            sweepFreq.Add(limitFreq);
            limitFreq = serializer.GetInt();

            for (var i = 1; i < cuTestResult.TotalSweepFreqPts; i++)
            {
                sweepFreq.Add(sweepFreq.Last() + step);
                // The match is exact, so a segment end that the step never lands on is never
                // reached and no further step pairs are read.
                if (sweepFreq.Last() == limitFreq && i < cuTestResult.TotalSweepFreqPts - 1)
                {
                    step = serializer.GetInt();
                    limitFreq = serializer.GetInt();
                }
            }

            cuTestResult.SweepFreq = sweepFreq; 
        }

        /// <summary>
        /// The three strings are read in the order name, standard, file path.
        /// </summary>
        private CopperLimit DeserializeCopperLimit(IRawResultSerializer serializer)
        {
            return new CopperLimit
            {
                Name = serializer.GetString(),
                Standard = serializer.GetString(),
                Filepath = serializer.GetString()
            };
        }

        /// <summary>
        /// The stream holds all eleven local blocks first and then all eleven remote blocks in the
        /// same order, which differs from the order used for plot limits and margins. Each block is
        /// assigned to the matching field's LocalDataCompressed or RemoteDataCompressed.
        /// </summary>
        private void DeserializeRFData(IRawResultSerializer serializer)
        {
            // Pair counts fix how many length-prefixed chunks each block contains; impedance is
            // read with 4 chunks below.
            const int IL_NUMPAIR = 4;
            const int RL_NUMPAIR = 4;
            const int NEXT_NUMPAIR = 6;
            const int PSNEXT_NUMPAIR = 4;
            const int ACRF_NUMPAIR = 12;
            const int PSACRF_NUMPAIR = 4;
            const int ACRN_NUMPAIR = 6;
            const int PSACRN_NUMPAIR = 4;
            const int TCL_NUMPAIR = 4;
            const int ELTCTL_NUMPAIR = 4;

            var ilData = new List<byte>();
            var rlData = new List<byte>();
            var psnextData = new List<byte>();
            var psacrfData = new List<byte>();
            var psacrnData = new List<byte>();
            var tclData = new List<byte>();
            var eltctlData = new List<byte>();
            var nextData = new List<byte>();
            var acrnData = new List<byte>();
            var acrfData = new List<byte>();
            var impedanceData = new List<byte>();

            var ilData2 = new List<byte>();
            var rlData2 = new List<byte>();
            var psnextData2 = new List<byte>();
            var psacrfData2 = new List<byte>();
            var psacrnData2 = new List<byte>();
            var tclData2 = new List<byte>();
            var eltctlData2 = new List<byte>();
            var nextData2 = new List<byte>();
            var acrnData2 = new List<byte>();
            var acrfData2 = new List<byte>();
            var impedanceData2 = new List<byte>();

            DeserializeRFResult(ilData, IL_NUMPAIR, serializer);
            DeserializeRFResult(rlData, RL_NUMPAIR, serializer);
            DeserializeRFResult(psnextData, PSNEXT_NUMPAIR, serializer);
            DeserializeRFResult(psacrfData, PSACRF_NUMPAIR, serializer);
            DeserializeRFResult(psacrnData, PSACRN_NUMPAIR, serializer);
            DeserializeRFResult(tclData, TCL_NUMPAIR, serializer);
            DeserializeRFResult(eltctlData, ELTCTL_NUMPAIR, serializer);
            DeserializeRFResult(nextData, NEXT_NUMPAIR, serializer);
            DeserializeRFResult(acrnData, ACRN_NUMPAIR, serializer);
            DeserializeRFResult(acrfData, ACRF_NUMPAIR, serializer);
            DeserializeRFResult(impedanceData, 4, serializer);

            DeserializeRFResult(ilData2, IL_NUMPAIR, serializer);
            DeserializeRFResult(rlData2, RL_NUMPAIR, serializer);
            DeserializeRFResult(psnextData2, PSNEXT_NUMPAIR, serializer);
            DeserializeRFResult(psacrfData2, PSACRF_NUMPAIR, serializer);
            DeserializeRFResult(psacrnData2, PSACRN_NUMPAIR, serializer);
            DeserializeRFResult(tclData2, TCL_NUMPAIR, serializer);
            DeserializeRFResult(eltctlData2, ELTCTL_NUMPAIR, serializer);
            DeserializeRFResult(nextData2, NEXT_NUMPAIR, serializer);
            DeserializeRFResult(acrnData2, ACRN_NUMPAIR, serializer);
            DeserializeRFResult(acrfData2, ACRF_NUMPAIR, serializer);
            DeserializeRFResult(impedanceData2, 4, serializer);

            _il.LocalDataCompressed = ilData;
            _rl.LocalDataCompressed = rlData;
            _psnext.LocalDataCompressed = psnextData;
            _psacrf.LocalDataCompressed = psacrfData;
            _psacrn.LocalDataCompressed = psacrnData;
            _tcl.LocalDataCompressed = tclData;
            _eltctl.LocalDataCompressed = eltctlData;
            _next.LocalDataCompressed = nextData;
            _acrn.LocalDataCompressed = acrnData;
            _acrf.LocalDataCompressed = acrfData;
            _impedance.LocalDataCompressed = impedanceData;

            _il.RemoteDataCompressed = ilData2;
            _rl.RemoteDataCompressed = rlData2;
            _psnext.RemoteDataCompressed = psnextData2;
            _psacrf.RemoteDataCompressed = psacrfData2;
            _psacrn.RemoteDataCompressed = psacrnData2;
            _tcl.RemoteDataCompressed = tclData2;
            _eltctl.RemoteDataCompressed = eltctlData2;
            _next.RemoteDataCompressed = nextData2;
            _acrn.RemoteDataCompressed = acrnData2;
            _acrf.RemoteDataCompressed = acrfData2;
            _impedance.RemoteDataCompressed = impedanceData2;
        }

        /// <summary>
        /// For each pair, reads a uint byte count and then that many bytes, appending them all to
        /// one list, so pair boundaries are not kept in the result. Example: numPair 2 with counts
        /// 3 and 0 reads two counts and three bytes, and the second pair adds nothing.
        /// </summary>
        private static void DeserializeRFResult(List<byte> data, int numPair, IRawResultSerializer serializer)
        {
            for (var pair = 0; pair < numPair; pair++)
            {
                var dataSize = serializer.GetUInt();
                for (var i = 0; i < dataSize; i++)
                {
                    data.Add(serializer.GetByte());
                }
            }
        }

        /// <summary>
        /// Reads the locator point count, the shield locator point count from version 290, and the
        /// step size, then the RL, NEXT and shield locator data blocks. Before 290
        /// TotalShieldLocatorPts keeps its default, and the remote shield list stays empty.
        /// </summary>
        private void DeserializeLocatorData(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            const int RL_LOCATOR_NUMPAIR = 4;
            const int NEXT_LOCATOR_NUMPAIR = 6;
            const int SHIELD_LOCATOR_NUMPAIR = 1;

            var rlLocatorData = new List<byte>();
            var nextLocatorData = new List<byte>();
            var shieldLocatorData = new List<byte>();
            var shieldLocatorData2 = new List<byte>();

            cuTestResult.TotalLocatorPts = serializer.GetInt();

            if (cuTestResult.TestResult.Version >= 290)
            {
                cuTestResult.TotalShieldLocatorPts = serializer.GetInt();
            }

            cuTestResult.LocatorStepSize = serializer.GetDouble();

            _rlLocator.TotalSweepPts = cuTestResult.TotalLocatorPts;
            _nextLocator.TotalSweepPts = cuTestResult.TotalLocatorPts;
            _shieldLocator.TotalSweepPts = cuTestResult.TotalShieldLocatorPts;

            // Locator results are marked Info rather than taking a pass or fail result from the
            // stream.
            _rlLocator.Result = ResultType.Info;
            _nextLocator.Result = ResultType.Info;
            _shieldLocator.Result = ResultType.Info;

            DeserializeRFResult(rlLocatorData, RL_LOCATOR_NUMPAIR, serializer);
            DeserializeRFResult(nextLocatorData, NEXT_LOCATOR_NUMPAIR, serializer);
            // From 290 the shield locator has two local chunks plus one remote chunk; from 200 to
            // 289 one local chunk; below 200 none, so its lists stay empty.
            if (cuTestResult.TestResult.Version >= 290)
            {
                DeserializeRFResult(shieldLocatorData, 2, serializer);
                DeserializeRFResult(shieldLocatorData2, 1, serializer);
            }
            else if (cuTestResult.TestResult.Version >= 200)
            {
                DeserializeRFResult(shieldLocatorData, SHIELD_LOCATOR_NUMPAIR, serializer);
            }

            _rlLocator.LocalDataCompressed = rlLocatorData;
            _nextLocator.LocalDataCompressed = nextLocatorData;
            _shieldLocator.LocalDataCompressed = shieldLocatorData;
            _shieldLocator.RemoteDataCompressed = shieldLocatorData2;
        }

        /// <summary>
        /// Reads a leading uint that is not used further, then the limit grade and interface,
        /// followed by per-pair limits for pairs 12, 36, 45 and 78 in the order length, delay, LR,
        /// UB, then the delay skew and UBP2P limits.
        /// </summary>
        private void DeserializeLimit(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            var size = serializer.GetUInt();
            cuTestResult.LimitGrade = (CopperLimitGrade)serializer.GetInt();
            cuTestResult.LimitInterface = (CopperLimitInterface)serializer.GetInt();
            _lengthResult.Limit12 = serializer.GetFloat();
            _lengthResult.Limit36 = serializer.GetFloat();
            _lengthResult.Limit45 = serializer.GetFloat();
            _lengthResult.Limit78 = serializer.GetFloat();

            _delayResult.Limit12 = serializer.GetFloat();
            _delayResult.Limit36 = serializer.GetFloat();
            _delayResult.Limit45 = serializer.GetFloat();
            _delayResult.Limit78 = serializer.GetFloat();

            _dcResistanceResult.LimitLR12 = serializer.GetFloat();
            _dcResistanceResult.LimitLR36 = serializer.GetFloat();
            _dcResistanceResult.LimitLR45 = serializer.GetFloat();
            _dcResistanceResult.LimitLR78 = serializer.GetFloat();
            _dcResistanceResult.LimitUB12 = serializer.GetFloat();
            _dcResistanceResult.LimitUB36 = serializer.GetFloat();
            _dcResistanceResult.LimitUB45 = serializer.GetFloat();
            _dcResistanceResult.LimitUB78 = serializer.GetFloat();

            _delayResult.LimitDelaySkew = serializer.GetFloat();

            _dcResistanceResult.LimitUBP2P = serializer.GetFloat();
        }

        /// <summary>
        /// Reads limit data for the ten non-locator RF types in this order, then skips two trailing
        /// blocks the converter does not keep.
        /// </summary>
        private void DeserializePlotLimit(IRawResultSerializer serializer)
        {
            DeserializeLimitData(_il, serializer);
            DeserializeLimitData(_rl, serializer);
            DeserializeLimitData(_next, serializer);
            DeserializeLimitData(_acrf, serializer);
            DeserializeLimitData(_acrn, serializer);
            DeserializeLimitData(_psnext, serializer);
            DeserializeLimitData(_psacrf, serializer);
            DeserializeLimitData(_psacrn, serializer);
            DeserializeLimitData(_tcl, serializer);
            DeserializeLimitData(_eltctl, serializer);

            // Each trailing block is two ints followed by bytes; the first int is discarded and
            // the second is the byte count, e.g. ints 5 and 20 skip 20 bytes.
            var dynaSizeOCL = serializer.GetInt();
            dynaSizeOCL = serializer.GetInt();
            for (var i = 0; i < dynaSizeOCL; i++)
            {
                serializer.GetByte();
            }

            dynaSizeOCL = serializer.GetInt();
            dynaSizeOCL = serializer.GetInt();
            for (var i = 0; i < dynaSizeOCL; i++)
            {
                serializer.GetByte();
            }
        }

        /// <summary>
        /// Reads the limit point count, a byte count, then that many bytes as the compressed limit
        /// data. Types never passed here, such as the locators and impedance, keep a LimitTotalPts
        /// of 0.
        /// </summary>
        private void DeserializeLimitData(RFResult rfResult, IRawResultSerializer serializer)
        {
            rfResult.LimitTotalPts = serializer.GetInt();
            var dynaSize = serializer.GetInt();

            var limitData = new List<byte>();
            for (var i = 0; i < dynaSize; i++)
            {
                limitData.Add(serializer.GetByte());
            }

            rfResult.LimitDataCompressed = limitData;
        }

        /// <summary>
        /// Reads the overall test status block: a skipped leading uint, overall result and NVP,
        /// test and pair type from version 290, validity flags, then wiremap, length, DC resistance
        /// and delay results, RF worst margins and the sweep point count.
        /// </summary>
        private void DeserializeMisc(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            serializer.GetUInt();
            cuTestResult.OverallResult = (ResultType)serializer.GetInt();
            cuTestResult.LearnNVP = serializer.GetInt();
            if (cuTestResult.TestResult.Version >= 290)
            {
                cuTestResult.TestType = (TestType)serializer.GetInt();
                cuTestResult.PairType = (PairType)serializer.GetInt();
            }
            cuTestResult.PairWiseValid = (PairWiseFlag)serializer.GetUShort(); //uses 16bit per pair
            cuTestResult.PairWiseValid = (PairWiseFlag)serializer.GetUShort();
            cuTestResult.PairComboValid = (PairComboFlag)serializer.GetUShort();
            cuTestResult.PairComboACRFValid = (PairComboACRFFlag)serializer.GetUShort();

            // These four must stay in this order because it is the stream order, and the wiremap
            // step must run before the fault-distance assignments below.
            DeserializeWiremap(cuTestResult, serializer);
            DeserializeLengthResult(serializer);
            DeserializeDCResistanceResult(serializer);
            DeserializeDelayResult(serializer);

            // WireResults follow the label order 1, 2, 3, 6, 5, 4, 7, 8, S set in
            // DeserializeWiremap, so indexes 2 and 3 are wires 3 and 6 and take Data36, indexes 4
            // and 5 are wires 5 and 4 and take Data45.
            cuTestResult.WiremapResult.WireResults[0].LocalFaultDistance = cuTestResult.LengthResult.Data12;
            cuTestResult.WiremapResult.WireResults[1].LocalFaultDistance = cuTestResult.LengthResult.Data12;
            cuTestResult.WiremapResult.WireResults[2].LocalFaultDistance = cuTestResult.LengthResult.Data36;
            cuTestResult.WiremapResult.WireResults[3].LocalFaultDistance = cuTestResult.LengthResult.Data36;
            cuTestResult.WiremapResult.WireResults[4].LocalFaultDistance = cuTestResult.LengthResult.Data45;
            cuTestResult.WiremapResult.WireResults[5].LocalFaultDistance = cuTestResult.LengthResult.Data45;
            cuTestResult.WiremapResult.WireResults[6].LocalFaultDistance = cuTestResult.LengthResult.Data78;
            cuTestResult.WiremapResult.WireResults[7].LocalFaultDistance = cuTestResult.LengthResult.Data78;

            // Per-type margin blocks come in this stream order, with numPairs choosing how many of
            // the fixed slots are kept.
            DeserializeWorstMarginResult(_il, 4, serializer);
            DeserializeWorstMarginResult(_rl, 4, serializer);
            DeserializeWorstMarginResult(_next, 6, serializer);
            DeserializeWorstMarginResult(_psnext, 4, serializer);
            DeserializeWorstMarginResult(_acrf, NUM_MAX_PLOTS, serializer);
            DeserializeWorstMarginResult(_psacrf, 4, serializer);
            DeserializeWorstMarginResult(_acrn, 6, serializer);
            DeserializeWorstMarginResult(_psacrn, 4, serializer);
            DeserializeWorstMarginResult(_tcl, 4, serializer);
            DeserializeWorstMarginResult(_eltctl, 4, serializer);

            // Validated before use so a bad count stops parsing here instead of driving
            // DeserializeSweepFreq; the accepted range is 0 to MAX_DATA_POINTS inclusive.
            cuTestResult.TotalSweepFreqPts = serializer.GetInt();
            if (cuTestResult.TotalSweepFreqPts < 0 || cuTestResult.TotalSweepFreqPts > MAX_DATA_POINTS)
            {
                throw new InvalidDataException("Invalid number of sweep frequency points: " + cuTestResult.TotalSweepFreqPts);
            }
            _il.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _rl.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _next.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _psnext.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _acrf.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _psacrf.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _acrn.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _psacrn.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _tcl.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _eltctl.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            // Impedance shares the sweep point count but is marked Info and is not processed for
            // worst values.
            _impedance.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            _impedance.Result = ResultType.Info;
        }

        /// <summary>
        /// Reads the pass or fail result and worst margin, skips four summary values, then four
        /// arrays of NUM_MAX_PLOTS entries each: local margins, local margin frequencies, remote
        /// margins, remote frequencies. All slots are read to stay aligned, but only the first
        /// numPairs are kept; with numPairs 4, 48 values are read and 16 stored.
        /// </summary>
        private void DeserializeWorstMarginResult(RFResult result, int numPairs, IRawResultSerializer serializer)
        {
            result.Result = (ResultType)serializer.GetInt();
            result.WorstMargin = serializer.GetFloat();

            serializer.GetInt();    //worstIL
            serializer.GetInt();    //worstFreqIL
            serializer.GetFloat();  //worstMN
            serializer.GetInt();    //worstFreqMN

            var localMarginDetails = new List<float>();
            for (var i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var localMarginDetail = serializer.GetFloat();

                if (i < numPairs)
                {
                    localMarginDetails.Add(localMarginDetail);
                }
            }

            result.LocalMarginDetail = localMarginDetails;

            var localMarginFreqs = new List<int>();
            for (var i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var localMarginFreq = serializer.GetInt();
                if (i < numPairs)
                {
                    localMarginFreqs.Add(localMarginFreq);
                }
            }
            result.LocalMarginFreq = localMarginFreqs;

            var remoteMarginDetails = new List<float>();
            for (var i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var remoteMarginDetail = serializer.GetFloat();
                if (i < numPairs)
                {
                    remoteMarginDetails.Add(remoteMarginDetail);
                }
            }
            result.RemoteMarginDetail = remoteMarginDetails;

            var remoteMarginFreqs = new List<int>();
            for (var i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var remoteMarginFreq = serializer.GetInt();
                if (i < numPairs)
                {
                    remoteMarginFreqs.Add(remoteMarginFreq);
                }
            }
            result.RemoteMarginFreq = remoteMarginFreqs;
        }

        /// <summary>
        /// Reads ten result codes, overall delay, overall skew, then per-pair delay and per-pair
        /// skew, followed by the four delay values and the four skew values for pairs 12, 36, 45
        /// and 78.
        /// </summary>
        private void DeserializeDelayResult(IRawResultSerializer serializer)
        {
            _delayResult.ResultDelay = (ResultType)serializer.GetInt();
            _delayResult.ResultDelaySkew = (ResultType)serializer.GetInt();
            _delayResult.ResultData12 = (ResultType)serializer.GetInt();
            _delayResult.ResultData36 = (ResultType)serializer.GetInt();
            _delayResult.ResultData45 = (ResultType)serializer.GetInt();
            _delayResult.ResultData78 = (ResultType)serializer.GetInt();
            _delayResult.ResultDelaySkew12 = (ResultType)serializer.GetInt();
            _delayResult.ResultDelaySkew36 = (ResultType)serializer.GetInt();
            _delayResult.ResultDelaySkew45 = (ResultType)serializer.GetInt();
            _delayResult.ResultDelaySkew78 = (ResultType)serializer.GetInt();
            _delayResult.Data12 = serializer.GetFloat();
            _delayResult.Data36 = serializer.GetFloat();
            _delayResult.Data45 = serializer.GetFloat();
            _delayResult.Data78 = serializer.GetFloat();

            _delayResult.DelaySkew12 = serializer.GetFloat();
            _delayResult.DelaySkew36 = serializer.GetFloat();
            _delayResult.DelaySkew45 = serializer.GetFloat();
            _delayResult.DelaySkew78 = serializer.GetFloat();
        }

        /// <summary>
        /// Reads the overall result and plus/minus values per pair, then LR results and values, UB
        /// results and values per pair, and finally the six pair-to-pair UB results and values,
        /// each group in stream order.
        /// </summary>
        private void DeserializeDCResistanceResult(IRawResultSerializer serializer)
        {
            _dcResistanceResult.Result = (ResultType)serializer.GetInt();
            _dcResistanceResult.DataPlus12 = serializer.GetFloat();
            _dcResistanceResult.DataMinus12 = serializer.GetFloat();
            _dcResistanceResult.DataPlus36 = serializer.GetFloat();
            _dcResistanceResult.DataMinus36 = serializer.GetFloat();
            _dcResistanceResult.DataPlus45 = serializer.GetFloat();
            _dcResistanceResult.DataMinus45 = serializer.GetFloat();
            _dcResistanceResult.DataPlus78 = serializer.GetFloat();
            _dcResistanceResult.DataMinus78 = serializer.GetFloat();

            _dcResistanceResult.ResultLR12 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultLR36 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultLR45 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultLR78 = (ResultType)serializer.GetInt();
            _dcResistanceResult.LR12 = serializer.GetFloat();
            _dcResistanceResult.LR36 = serializer.GetFloat();
            _dcResistanceResult.LR45 = serializer.GetFloat();
            _dcResistanceResult.LR78 = serializer.GetFloat();

            _dcResistanceResult.ResultUB12 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB36 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB45 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB78 = (ResultType)serializer.GetInt();
            _dcResistanceResult.UB12 = serializer.GetFloat();
            _dcResistanceResult.UB36 = serializer.GetFloat();
            _dcResistanceResult.UB45 = serializer.GetFloat();
            _dcResistanceResult.UB78 = serializer.GetFloat();

            _dcResistanceResult.ResultUB1236 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB1245 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB1278 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB3645 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB3678 = (ResultType)serializer.GetInt();
            _dcResistanceResult.ResultUB4578 = (ResultType)serializer.GetInt();
            _dcResistanceResult.UB1236 = serializer.GetFloat();
            _dcResistanceResult.UB1245 = serializer.GetFloat();
            _dcResistanceResult.UB1278 = serializer.GetFloat();
            _dcResistanceResult.UB3645 = serializer.GetFloat();
            _dcResistanceResult.UB3678 = serializer.GetFloat();
            _dcResistanceResult.UB4578 = serializer.GetFloat();
        }

        /// <summary>
        /// Reads five result codes, then four per-pair lengths and the pair shield value; Data12 to
        /// Data78 are later copied into the wiremap fault distances.
        /// </summary>
        private void DeserializeLengthResult(IRawResultSerializer serializer)
        {
            _lengthResult.Result = (ResultType)serializer.GetInt();
            _lengthResult.ResultData12 = (ResultType)serializer.GetInt();
            _lengthResult.ResultData36 = (ResultType)serializer.GetInt();
            _lengthResult.ResultData45 = (ResultType)serializer.GetInt();
            _lengthResult.ResultData78 = (ResultType)serializer.GetInt();

            _lengthResult.Data12 = serializer.GetFloat();
            _lengthResult.Data36 = serializer.GetFloat();
            _lengthResult.Data45 = serializer.GetFloat();
            _lengthResult.Data78 = serializer.GetFloat();
            _lengthResult.PairShield = serializer.GetFloat();
        }

        /// <summary>
        /// Builds nine labelled wire entries, passes them with nine raw uint values to the wiremap
        /// interpreter, then copies each entry's WireConnections into a WireResult in the same
        /// order. The label order 1, 2, 3, 6, 5, 4, 7, 8, S places the wires of each pair next to
        /// each other, which the index mapping in DeserializeMisc relies on.
        /// </summary>
        private void DeserializeWiremap(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            var wiremapData = new WiremapData
            {
                WireDatas = new WireDatas()
            };
            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "1"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "2"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "3"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "6"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "5"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "4"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "7"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "8"
                });

            wiremapData.WireDatas.Add(
                new WireData
                {
                    Label = "S"
                });

            // Array initializer elements are evaluated left to right, so the nine values are taken
            // from the stream in order.
            _wiremapInterpreter.Interpret(wiremapData,
                new decimal[]
                {
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt(),
                    serializer.GetUInt()
               });

            foreach (var wireData in wiremapData.WireDatas)
            {
                var wireResult = new WireResult
                {
                    ConnectingWires = new List<int>(),
                    Label = wireData.Label
                };

                // Each connection is cast to int and copied into a new list held by the
                // WireResult.
                wireResult.ConnectingWires = new List<int>(wireData.WireConnections.ConvertAll(x => (int)x));

                _wiremapResult.WireResults.Add(wireResult);
            }
            // The wiremap pass or fail code follows the nine raw values in the stream.
            _wiremapResult.Result = (ResultType)serializer.GetInt();

            // From version 290 the wiremap block ends with the AC shield status, where any nonzero
            // int counts as good, and its local and remote fault distances.
            if (cuTestResult.TestResult.Version >= 290)
            {
                cuTestResult.WiremapResult.IsACShieldGood = serializer.GetInt() > 0;
                cuTestResult.WiremapResult.ACShieldLocalFaultDistance = serializer.GetFloat();
                cuTestResult.WiremapResult.ACShieldRemoteFaultDistance = serializer.GetFloat();
            }
        }

        /// <summary>
        /// Creates fresh result objects on every call and links them into cuTestResult, so values
        /// from an earlier record on the same converter do not carry over. The RFResults order here
        /// is independent of stream order, and the shield locator is listed only for records from
        /// version 200 on.
        /// </summary>
        private void InitResult(CuTestResult cuTestResult)
        {
            _wiremapResult = new WiremapResult();
            _lengthResult = new LengthResult();
            _dcResistanceResult = new DCResistanceResult();
            _delayResult = new DelayResult();
            _il = new RFResult { RFType = RFType.IL };
            _rl = new RFResult { RFType = RFType.RL };
            _next = new RFResult { RFType = RFType.NEXT };
            _acrf = new RFResult { RFType = RFType.ACRF };
            _acrn = new RFResult { RFType = RFType.ACRN };
            _psnext = new RFResult { RFType = RFType.PSNEXT };
            _psacrf = new RFResult { RFType = RFType.PSACRF };
            _psacrn = new RFResult { RFType = RFType.PSACRN };
            _tcl = new RFResult { RFType = RFType.TCL };
            _eltctl = new RFResult { RFType = RFType.ELTCTL };
            _rlLocator = new RFResult { RFType = RFType.RLLocator };
            _nextLocator = new RFResult { RFType = RFType.NEXTLocator };
            _impedance = new RFResult { RFType = RFType.Impedance };
            _shieldLocator = new RFResult { RFType = RFType.ShieldLocator };

            cuTestResult.WiremapResult = _wiremapResult;
            cuTestResult.LengthResult = _lengthResult;
            cuTestResult.DCResistanceResult = _dcResistanceResult;
            cuTestResult.DelayResult = _delayResult;
            cuTestResult.RFResults = new List<RFResult>
            {
                _il,
                _rl,
                _next,
                _acrf,
                _acrn,
                _psnext,
                _psacrf,
                _psacrn,
                _tcl,
                _eltctl,
                _rlLocator,
                _nextLocator,
                _impedance
            };

            if (cuTestResult.TestResult.Version >= 200)
            {
                cuTestResult.RFResults.Add(_shieldLocator);
            }
        }

        #endregion
    }
}
