/*
 * Re-grades a stored copper test result against the limit held in Limit, rewriting verdicts, limit
 * traces and worst-value and worst-margin markers in place. RecertifyTestResult drives the work.
 * It stamps the limit's name and grade and resets the overall verdict to Pass. It then walks every
 * RF type, sending each to ProcessRFLimit or ProcessInfoLimit, and finally runs the three DC
 * resistance checks. Each step folds its verdict into CuTestResult.OverallResult with a bitwise
 * OR, so the Pass reset must come first. RecertifyNVP is independent of Limit and recomputes pair
 * lengths from stored delays for a new NVP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twilight.Infrastructure.Extensions;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Recertification
{
    /// <summary>
    /// Holds no state besides Limit, so one instance can recertify many results in turn, provided
    /// Limit is set before each call.
    /// </summary>
    public class RecertificationService : IRecertificationService
    {
        /// <summary>
        /// RecertifyTestResult reads this at every step, so it must be assigned before that call;
        /// RecertifyNVP does not use it.
        /// </summary>
        public ILimitProvider Limit { get; set; }

        /// <summary>
        /// Multiplied with each pair's delay and the NVP fraction in RecertifyNVP to turn the delay
        /// into a length.
        /// </summary>
        private const double LIGHTSPEED = 0.29979;
        /// <summary>
        /// Returns false and leaves the result untouched when the test swept fewer points than the
        /// limit needs, e.g. 801 points against a NoPoints of 1001. The comparison is &gt;=, so an
        /// equal count is accepted, and the result is then rewritten and true returned.
        /// </summary>
        public bool RecertifyTestResult(TestResult testResult)
        {
            if (testResult.CuTestResult.TotalSweepFreqPts >= Limit.NoPoints)
            {
                // Single-ended terminated tests get a prefixed limit name; every other test type
                // gets "Standard - Name".
                if (testResult.CuTestResult.TestType == CopperTestType.SingleEndedTerminated)
                {
                    testResult.CuTestResult.CopperLimit.Name = "Certi-Lite " + Limit.Standard + " - " + Limit.Name;
                }
                else
                {
                    testResult.CuTestResult.CopperLimit.Name = Limit.Standard + " - " + Limit.Name;
                }
                testResult.CuTestResult.CopperLimit.Standard = Limit.Standard;
                testResult.CuTestResult.LimitGrade = Limit.LimitGrade;
                testResult.CuTestResult.LimitInterface = Limit.LimitInterface;
                // Reset so the later bitwise ORs start from Pass; without it, bits from a verdict
                // under the previous limit would carry over into the new one.
                testResult.CuTestResult.OverallResult = ResultType.Pass;

                // Walks every RFType value, not only those present in the result. A type with an
                // RF limit must have exactly one matching RFResult, because Single throws on none
                // or several. A type without an RF limit uses SingleOrDefault, so a missing result
                // reaches ProcessInfoLimit as null and is skipped.
                foreach (RFType key in Enum.GetValues(typeof(RFType)))
                {
                    // ELTCTL is skipped entirely for single-ended terminated tests, so its stored
                    // result is neither re-graded nor cleared.
                    if (testResult.CuTestResult.TestType == CopperTestType.SingleEndedTerminated && (key == RFType.ELTCTL)) { continue; }
                    if (Limit.GetRFLimits.ContainsKey(key))
                    {
                        ProcessRFLimit(testResult.CuTestResult.RFResults.Single(result => (result.RFType == key)), Limit.GetRFLimits[key]);
                    }
                    else
                    {
                        ProcessInfoLimit(testResult.CuTestResult.RFResults.SingleOrDefault(result => (result.RFType == key)));
                    }
                }
                // Runs after the RF loop so info-only types end as Info even when ProcessRFLimit
                // graded them; ProcessRFLimit already keeps them out of the overall verdict.
                // Unlike the loop, Single here throws if such a type has no result.
                foreach (RFType key in Limit.GetInfoLimits)
                {
                    testResult.CuTestResult.RFResults.Single(result => (result.RFType == key)).Result = ResultType.Info;
                }

                // The DC aggregate starts at Pass here and is then ORed with every pair verdict by
                // the three checks that follow, in this order.
                testResult.CuTestResult.DCResistanceResult.Result = ResultType.Pass;
                ProcessLoopResistanceLimit(testResult.CuTestResult.DCResistanceResult);
                ProcessUBResistanceLimit(testResult.CuTestResult.DCResistanceResult);
                ProcessUBResistanceP2PLimit(testResult.CuTestResult.DCResistanceResult);

                // A wiremap that did not pass forces Fail whatever the RF and DC outcome; the
                // top-level ResultType then mirrors the copper verdict.
                if (testResult.CuTestResult.WiremapResult.Result != ResultType.Pass && testResult.CuTestResult.OverallResult != ResultType.Fail)
                {
                    testResult.CuTestResult.OverallResult = ResultType.Fail;
                }
                testResult.ResultType = testResult.CuTestResult.OverallResult;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies one limit to all four pairs. A pair passes when its value does not exceed the
        /// limit: with a limit of 25, an LR12 of 24.3 gives 25 - 24.3 = 0.7 &gt;= 0, so Pass, while
        /// 25.1 gives -0.1, so Fail.
        /// </summary>
        void ProcessLoopResistanceLimit(DCResistanceResult dcResistanceResult)
        {
            var limit = Limit.GetLoopResistanceLimit;
            dcResistanceResult.LimitLR12 = limit;
            dcResistanceResult.LimitLR36 = limit;
            dcResistanceResult.LimitLR45 = limit;
            dcResistanceResult.LimitLR78 = limit;
            dcResistanceResult.ResultLR12 = (limit - dcResistanceResult.LR12 >= 0) ? ResultType.Pass : ResultType.Fail;
            dcResistanceResult.ResultLR36 = (limit - dcResistanceResult.LR36 >= 0) ? ResultType.Pass : ResultType.Fail;
            dcResistanceResult.ResultLR45 = (limit - dcResistanceResult.LR45 >= 0) ? ResultType.Pass : ResultType.Fail;
            dcResistanceResult.ResultLR78 = (limit - dcResistanceResult.LR78 >= 0) ? ResultType.Pass : ResultType.Fail;

            dcResistanceResult.Result |= dcResistanceResult.ResultLR12;
            dcResistanceResult.Result |= dcResistanceResult.ResultLR36;
            dcResistanceResult.Result |= dcResistanceResult.ResultLR45;
            dcResistanceResult.Result |= dcResistanceResult.ResultLR78;

            //We will just apply LR limit regardless User has configed or not
            dcResistanceResult.CuTestResult.OverallResult |= dcResistanceResult.Result;
        }

        /// <summary>
        /// Checks the four per-pair UB values against GetUBResistanceLimit, passing when a value is
        /// at or below it. The limit fields are written whether or not UB limits apply, so they are
        /// filled in either way.
        /// </summary>
        void ProcessUBResistanceP2PLimit(DCResistanceResult dcResistanceResult)
        {
            var limit = Limit.GetUBResistanceLimit;
            dcResistanceResult.LimitUB12 = limit;
            dcResistanceResult.LimitUB36 = limit;
            dcResistanceResult.LimitUB45 = limit;
            dcResistanceResult.LimitUB78 = limit;

            if (Limit.IsUBResistanceApply)
            {
                dcResistanceResult.ResultUB12 = (limit - dcResistanceResult.UB12 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB36 = (limit - dcResistanceResult.UB36 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB45 = (limit - dcResistanceResult.UB45 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB78 = (limit - dcResistanceResult.UB78 >= 0) ? ResultType.Pass : ResultType.Fail;
            }
            else //reset to Info, each test can be Configurable, when its user disabled, we need to reset it to INFO.
            {
                dcResistanceResult.ResultUB12 = ResultType.Info;
                dcResistanceResult.ResultUB36 = ResultType.Info;
                dcResistanceResult.ResultUB45 = ResultType.Info;
                dcResistanceResult.ResultUB78 = ResultType.Info;
            }

            dcResistanceResult.Result |= dcResistanceResult.ResultUB12;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB36;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB45;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB78;

            //Only apply to override Pass/Fail, if Limit is enabled
            if (Limit.IsUBResistanceApply)
            {
                dcResistanceResult.CuTestResult.OverallResult |= dcResistanceResult.Result;
            }
        }

        /// <summary>
        /// Checks the six pair-to-pair UB values against GetUBResistanceP2PLimit. It uses the same
        /// at-or-below rule and the same Info handling as ProcessUBResistanceP2PLimit, runs before
        /// it, and ORs into the same DC aggregate.
        /// </summary>
        void ProcessUBResistanceLimit(DCResistanceResult dcResistanceResult)
        {
            var limit = Limit.GetUBResistanceP2PLimit;
            dcResistanceResult.LimitUBP2P = limit;

            if (Limit.IsUBResistanceApply)
            {
                dcResistanceResult.ResultUB1236 = (limit - dcResistanceResult.UB1236 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB1245 = (limit - dcResistanceResult.UB1245 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB1278 = (limit - dcResistanceResult.UB1278 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB3645 = (limit - dcResistanceResult.UB3645 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB3678 = (limit - dcResistanceResult.UB3678 >= 0) ? ResultType.Pass : ResultType.Fail;
                dcResistanceResult.ResultUB4578 = (limit - dcResistanceResult.UB4578 >= 0) ? ResultType.Pass : ResultType.Fail;
            }
            else //reset to Info, each test can be Configurable, when its user disabled, we need to reset it to INFO.
            {
                dcResistanceResult.ResultUB1236 = ResultType.Info;
                dcResistanceResult.ResultUB1245 = ResultType.Info;
                dcResistanceResult.ResultUB1278 = ResultType.Info;
                dcResistanceResult.ResultUB3645 = ResultType.Info;
                dcResistanceResult.ResultUB3678 = ResultType.Info;
                dcResistanceResult.ResultUB4578 = ResultType.Info;
            }

            dcResistanceResult.Result |= dcResistanceResult.ResultUB1236;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB1245;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB1278;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB3645;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB3678;
            dcResistanceResult.Result |= dcResistanceResult.ResultUB4578;

            //Only apply to override Pass/Fail, if Limit is enabled
            if (Limit.IsUBResistanceApply)
            {
                dcResistanceResult.CuTestResult.OverallResult |= dcResistanceResult.Result;
            }
        }

        /// <summary>
        /// Turns a result with no RF limit into an Info entry. The limit trace, its point count and
        /// all worst-margin and worst-value markers are replaced with empty values, so nothing from
        /// an earlier limit remains. A null result, from a type the test has no entry for, is
        /// ignored.
        /// </summary>
        void ProcessInfoLimit(RFResult rFResult)
        {
            if (rFResult != null)
            {
                rFResult.Result = ResultType.Info;
                rFResult.LimitDataCompressed = new List<byte>();
                rFResult.LimitTotalPts = 0;
                rFResult.LocalMarginDetail = new List<float>();
                rFResult.LocalMarginFreq = new List<int>();
                rFResult.RemoteMarginDetail = new List<float>();
                rFResult.RemoteMarginFreq = new List<int>();
                rFResult.LocalValueDetail = new List<float>();
                rFResult.LocalValueFreq = new List<int>();
                rFResult.RemoteValueDetail = new List<float>();
                rFResult.RemoteValueFreq = new List<int>();
            }
        }

        void ProcessRFLimit(RFResult rFResult, List<double> list)
        {
            // The measured data is read before the new limit is set: LocalData and RemoteData
            // rebuild each trace's worst point from its stored margin and the current limit.
            var localData = rFResult.LocalData.SplitList(rFResult.CuTestResult.TotalSweepFreqPts);
            var remoteData = rFResult.RemoteData.SplitList(rFResult.CuTestResult.TotalSweepFreqPts);
            var compress = new HBCompression();
            // The new limit is stored as floats in compressed form, and its point count is what
            // bounds the margin scan in ProcessWorstMargin.
            rFResult.LimitDataCompressed = compress.Encode(list.ConvertAll(data => (float)data).ToArray());
            rFResult.LimitTotalPts = list.Count;
            // Insertion loss is graded inverted: the worst value is the maximum, and the margin is
            // limit minus measured.
            ProcessWorstValue(rFResult, localData, remoteData, (rFResult.RFType == RFType.IL));
            rFResult.Result = ProcessWorstMargin(rFResult, localData, remoteData, (rFResult.RFType == RFType.IL));
            // Info-only types keep their own verdict on the RF result but never change the overall
            // verdict.
            if (!Limit.GetInfoLimits.Contains(rFResult.RFType)) { rFResult.CuTestResult.OverallResult |= rFResult.Result; }
        }

        /// <summary>
        /// Finds, for each trace, the worst measured value and its frequency index. The lists are
        /// pre-sized because a List indexer cannot append, and each parallel iteration writes only
        /// its own slot. The remote lists are sized by the local trace count and indexed the same
        /// way, so both sides must hold the same number of traces.
        /// </summary>
        void ProcessWorstValue(RFResult result, List<List<float>> localData, List<List<float>> remoteData, bool isInverted = false)
        {
            List<float> localValueDetail = new List<float>(new float[localData.Count]);
            List<int> localValueFreq = new List<int>(new int[localData.Count]);
            List<float> remoteValueDetail = new List<float>(new float[localData.Count]);
            List<int> remoteValueFreq = new List<int>(new int[localData.Count]);

            int startFreq = 0;
            // RL and NEXT always start at IL3dBFreq and IL4dBFreq here, without the Enable rules
            // that ProcessWorstMargin checks; every other type starts at index 0.
            switch (result.RFType)
            {
                case RFType.RL:
                    startFreq = result.CuTestResult.IL3dBFreq;
                    break;
                case RFType.NEXT:
                    startFreq = result.CuTestResult.IL4dBFreq;
                    break;
            }
            // The start index skips the frequencies below it in each trace; a trace with no point
            // from there on keeps 0 at frequency 0.
            System.Threading.Tasks.Parallel.For(0, localData.Count, idx =>
            {
                if (startFreq >= localData[idx].Count) return;
                float localValue = isInverted ? localData[idx].Skip(startFreq).Max() : localData[idx].Skip(startFreq).Min();
                float remoteValue = isInverted ? remoteData[idx].Skip(startFreq).Max() : remoteData[idx].Skip(startFreq).Min();

                localValueDetail[idx] = localValue;
                // IndexOf with a start index returns the first position at or after startFreq that
                // holds the worst value. The stored frequency is therefore an index into the full
                // trace, and on ties the lowest index wins.
                localValueFreq[idx] = localData[idx].IndexOf(localValue, startFreq);
                remoteValueDetail[idx] = remoteValue;
                remoteValueFreq[idx] = remoteData[idx].IndexOf(remoteValue, startFreq);
            });

            result.LocalValueDetail = localValueDetail;
            result.LocalValueFreq = localValueFreq;
            result.RemoteValueDetail = remoteValueDetail;
            result.RemoteValueFreq = remoteValueFreq;
        }

        /// <summary>
        /// Computes, for each trace, the lowest margin against the limit and the index where it
        /// occurs, stores them, then grades from the lowest margins across all traces. The margin
        /// is measured minus limit, or limit minus measured when inverted, so a lower margin is
        /// worse in both cases.
        /// </summary>
        ResultType ProcessWorstMargin(RFResult result, List<List<float>> localData, List<List<float>> remoteData, bool isInverted = false)
        {
            // Read here, after ProcessRFLimit has stored the new compressed limit and
            // LimitTotalPts.
            var limitData = result.LimitData;

            //Safe Guard
            List<float> localMarginDetail = new List<float>(new float[localData.Count]);
            List<int> localMarginFreq = new List<int>(new int[localData.Count]);
            List<float> remoteMarginDetail = new List<float>(new float[localData.Count]);
            List<int> remoteMarginFreq = new List<int>(new int[localData.Count]);

            int startFreq = 0;
            // Unlike ProcessWorstValue, the low frequencies are skipped only when the test enabled
            // the matching rule, and the 4 dB rule also covers ACRN, PSNEXT and PSACRN.
            switch (result.RFType)
            {
                case RFType.RL:
                    if (result.CuTestResult.Enable3dBRule) startFreq = result.CuTestResult.IL3dBFreq;
                    break;
                case RFType.NEXT:
                case RFType.ACRN:
                case RFType.PSNEXT:
                case RFType.PSACRN:
                    if (result.CuTestResult.Enable4dBRule) startFreq = result.CuTestResult.IL4dBFreq;
                    break;
            }

            System.Threading.Tasks.Parallel.For(0, localData.Count, idx =>
            {
                float worstLocalMargin = float.MaxValue;
                float worstRemoteMargin = float.MaxValue;

                // Scans from startFreq up to LimitTotalPts, so each trace needs at least that many
                // points. If startFreq is at or past LimitTotalPts, nothing is scanned: the margin
                // stays float.MaxValue and the index stays 0, which later grades as Pass.
                for (int freq = startFreq; freq < result.LimitTotalPts; freq++)
                {
                    float localMargin;
                    float remoteMargin;
                    if (isInverted)
                    {
                        localMargin = limitData[freq] - localData[idx][freq];
                        remoteMargin = limitData[freq] - remoteData[idx][freq];
                    }
                    else
                    {
                        localMargin = localData[idx][freq] - limitData[freq];
                        remoteMargin = remoteData[idx][freq] - limitData[freq];
                    }

                    if (localMargin < worstLocalMargin)
                    {
                        worstLocalMargin = localMargin;
                        localMarginFreq[idx] = freq;
                    }
                    if (remoteMargin < worstRemoteMargin)
                    {
                        worstRemoteMargin = remoteMargin;
                        remoteMarginFreq[idx] = freq;
                    }
                }
                localMarginDetail[idx] = worstLocalMargin;
                remoteMarginDetail[idx] = worstRemoteMargin;
            });

            result.LocalMarginDetail = localMarginDetail;
            result.LocalMarginFreq = localMarginFreq;
            result.RemoteMarginDetail = remoteMarginDetail;
            result.RemoteMarginFreq = remoteMarginFreq;

            // IL uses a 0.1 band around zero for the marginal grades, and every other type uses
            // 0.5.
            double marginalLimit;
            if (result.RFType == RFType.IL)
            {
                marginalLimit = 0.1;
            }
            else
            {
                marginalLimit = 0.5;
            }

            // Dual-ended non-IL results are graded on both ends. With the 0.5 band, lowest margins
            // of 0.3 local and 0.7 remote miss Pass because 0.3 < 0.5, but both are >= 0, so the
            // grade is MarginalPass. Empty trace lists make Min() throw InvalidOperationException.
            if ((result.CuTestResult.TestType == CopperTestType.DualEnded) && (result.RFType != RFType.IL))
            {
                if (localMarginDetail.Min() >= marginalLimit && remoteMarginDetail.Min() >= marginalLimit)
                {
                    return ResultType.Pass;
                }
                else if (localMarginDetail.Min() >= 0 && remoteMarginDetail.Min() >= 0)
                {
                    return ResultType.MarginalPass;
                }
                else if (localMarginDetail.Min() >= -marginalLimit && remoteMarginDetail.Min() >= -marginalLimit)
                {
                    return ResultType.MarginalFail;
                }
                else
                {
                    return ResultType.Fail;
                }
            }
            else
            {
                // Here Pass and MarginalFail depend on the local end alone, while MarginalPass
                // still needs both ends >= 0. For IL with a local minimum of 0.05 and a remote
                // minimum of -0.2: 0.05 < 0.1 rules out Pass, the remote -0.2 rules out
                // MarginalPass, and 0.05 >= -0.1 gives MarginalFail.
                if (localMarginDetail.Min() >= marginalLimit)
                {
                    return ResultType.Pass;
                }
                else if (localMarginDetail.Min() >= 0 && remoteMarginDetail.Min() >= 0)
                {
                    return ResultType.MarginalPass;
                }
                else if (localMarginDetail.Min() >= -marginalLimit)
                {
                    return ResultType.MarginalFail;
                }
                else
                {
                    return ResultType.Fail;
                }
            }
        }

        /// <summary>
        /// Stores the new NVP and recomputes each pair's length as delay times NVP percent times
        /// LIGHTSPEED. For example, a delay of 100 at NVP 69 gives 100 * 69 * 0.01 * 0.29979 ≈
        /// 20.69. Limits and verdicts are left as they are.
        /// </summary>
        public void RecertifyNVP(int nvp, TestResult testResult)
        {
            testResult.CuTestResult.CopperCable.NVP = nvp;
            testResult.CuTestResult.LengthResult.Data12 = testResult.CuTestResult.DelayResult.Data12 * nvp * 0.01 * LIGHTSPEED;
            testResult.CuTestResult.LengthResult.Data36 = testResult.CuTestResult.DelayResult.Data36 * nvp * 0.01 * LIGHTSPEED;
            testResult.CuTestResult.LengthResult.Data45 = testResult.CuTestResult.DelayResult.Data45 * nvp * 0.01 * LIGHTSPEED;
            testResult.CuTestResult.LengthResult.Data78 = testResult.CuTestResult.DelayResult.Data78 * nvp * 0.01 * LIGHTSPEED;

            // The locator step is the overall length spread over TotalLocatorPts. Because this is
            // double division, a count of zero yields an infinite or NaN step rather than an
            // exception.
            double marginalLimit = testResult.CuTestResult.LengthResult.OverallLength;
            testResult.CuTestResult.LocatorStepSize = marginalLimit / testResult.CuTestResult.TotalLocatorPts;
        }
    }
}
