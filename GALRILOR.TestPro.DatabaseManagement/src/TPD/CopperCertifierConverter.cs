/*
 * Converts one copper certification record, read in sequence from an IQtDataSerializer, into the
 * CuTestResult of an ITestResult. Deserialize drives everything. It reads the cable, connector and
 * settings blocks, then the summary results: wiremap, DC measurements and the worst-margin record
 * of each RF type. Unless only a summary is wanted, it goes on to the sweep frequencies,
 * compressed limit curves, per-pair RF sweeps and locator traces, and finally derives the worst
 * value of each RF sweep. Every read consumes bytes from the stream, so helpers must run in
 * exactly the file's order. Partial results live in instance fields and are filled in across
 * several helpers. The version read at the start decides which optional fields exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    /// <summary>
    /// A purpose-built class to convert the data from a ".tpd" file to the Results entity to be added into the database.
    /// </summary>
    public class CopperCertifierConverter : BaseCopperConverter, IResultConverter
    {
        /// <summary>
        /// Fixed slot count of each per-pair array in a worst-margin record, used whatever the
        /// type's pair count. It is also the number of ACRF pairs.
        /// </summary>
        private const int NUM_MAX_PLOTS = 12;
        /// <summary>
        /// A margin at or above this value is not written back into the sweep data in
        /// DeserializeRFResult.
        /// </summary>
        private const int MAX_MARGIN_VALUE = 99999;
        /// <summary>
        /// Decoder shared by every compressed block. GetCompressionSize gives the byte length of
        /// one pair's block for a given point count.
        /// </summary>
        private readonly HBCompression _compression = new HBCompression();
        private readonly IWiremapInterpretor _wiremapInterpreter = new WiremapInterpretor();
        /// <summary>
        /// Set at the start of Deserialize and read by the helpers to decide which
        /// version-dependent fields are present.
        /// </summary>
        private ResultVersion _version;

        /// <summary>
        /// Result objects are created once per converter and filled by the helpers.
        /// DeserializeWiremap also appends to this wiremap's list, so repeated Deserialize calls on
        /// one instance add to and share the same objects.
        /// </summary>
        private ICuTestSettings _testSettings = new CopperTestSettings();
        private ICuWiremapResult _wiremap = new WiremapResult { NoWires = 8 };
        private ICuDCResult _length = new DCResult { DCType = DCType.Length };
        private ICuDCResult _dcResistance = new DCResult { DCType = DCType.LoopResistance };
        private ICuDCResult _unbalancedResistance = new DCResult { DCType = DCType.UnbalancedResistance };
        private ICuDCResult _unbalancedResistanceP2P = new DCResult { DCType = DCType.UnbalancedResistanceP2P };
        private ICuDCResult _delay = new DCResult { DCType = DCType.Delay };
        private ICuDCResult _delaySkew = new DCResult { DCType = DCType.DelaySkew };
        private ICuRFResult _il = new RFResult { RFType = RFType.IL };
        private ICuRFResult _rl = new RFResult { RFType = RFType.RL };
        private ICuRFResult _next = new RFResult { RFType = RFType.NEXT };
        private ICuRFResult _acrf = new RFResult { RFType = RFType.ACRF };
        private ICuRFResult _acrn = new RFResult { RFType = RFType.ACRN };
        private ICuRFResult _psnext = new RFResult { RFType = RFType.PSNEXT };
        private ICuRFResult _psacrf = new RFResult { RFType = RFType.PSACRF };
        private ICuRFResult _psacrn = new RFResult { RFType = RFType.PSACRN };
        private ICuRFResult _tcl = new RFResult { RFType = RFType.TCL };
        private ICuRFResult _eltctl = new RFResult { RFType = RFType.ELTCTL };
        private ICuRFResult _impedance = new RFResult { RFType = RFType.Impedance };
        private ICuLocatorResult _rlLocator = new LocatorResult { LocatorType = LocatorType.RLLocator };
        private ICuLocatorResult _nextLocator = new LocatorResult { LocatorType = LocatorType.NEXTLocator };
        private ICuLocatorResult _shieldLocator = new LocatorResult { LocatorType = LocatorType.ShieldLocator };

        /// <summary>
        /// Returns NoError on every path shown. testResult must be non-null, because its
        /// ICuTestResult is replaced at once. With onlySummary true, reading stops before the sweep
        /// section, so the RF and locator objects hold only their worst-margin summaries and DC
        /// limits and margins.
        /// </summary>
        public TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary)
        {
            _version = version;
            testResult.ICuTestResult = new CuTestResult();

            // The cable block and then the connector block are the first data in the stream. These
            // two calls must stay ahead of the settings read.
            DeserializeCopperCable(serializer, out var copperCable);
            {
                testResult.ICuTestResult.ICopperCable = copperCable;
            }

            DeserializeCopperConnector(serializer, out var copperConnector);
            {
                testResult.ICuTestResult.ICopperConnector = copperConnector;
            }

            // The settings object is attached before it is filled. It is the same reference, so
            // values set later, including TestType, pair flags, LimitGrade and sweep data, still
            // show up on the result.
            testResult.ICuTestResult.ICopperTestSettings = _testSettings;
            DeserializeCopperTestSettings(serializer);

            // Discarded reads like this keep the stream aligned. Removing one shifts every later
            // field.
            serializer.GetUInt(); //resultId

            // The int is cast straight to ResultType without a range check, so unknown codes pass
            // through as unnamed enum values.
            testResult.ICuTestResult.OverallResult = (ResultType)serializer.GetInt();
            serializer.GetInt(); //Peak Quiet Noise PSNEXT added in v3.5.X this values was pass fail

            // Version checks compare the enums' underlying ints, which relies on ResultVersion
            // members being numbered in release order. Older files lack these two ints, so the
            // settings keep their defaults.
            if ((int)_version >= (int)ResultVersion.V_0_2_9_0)
            {
                _testSettings.TestType = (CopperTestType)serializer.GetInt();
                _testSettings.PairType = (PairType)serializer.GetInt();
            }

            serializer.GetUShort(); //reserved for future pairing options;
            _testSettings.PairWiseFlag = (PairWiseFlag)serializer.GetUShort(); //pairwise flg
            _testSettings.PairComboFlag = (PairComboFlag)serializer.GetUShort(); //pair combo flg
            _testSettings.PairComboACRFFlag =
                (PairComboACRFFlag)serializer.GetUShort(); //pair combo ACRF flg, cannot depend on test setting here

            // The DC helpers must run in this order: wiremap, length, loop resistance, unbalanced,
            // pair-to-pair unbalanced, then delay and skew.
            DeserializeWiremap(serializer, ref _wiremap);
            DeserializeLengthResult(serializer, ref _length);
            DeserializeLoopResistanceResult(serializer, ref _dcResistance);
            DeserializeUnbalancedResistanceResult(serializer, ref _unbalancedResistance);
            DeserializeUnbalancedResistanceP2PResult(serializer, ref _unbalancedResistanceP2P);
            DeserializeDelayResult(serializer, ref _delay, ref _delaySkew);

            // Each length reading covers two consecutive wire entries: Data[0] goes to entries 0
            // and 1, Data[1] to 2 and 3, and so on. Data[4], the average, is not copied, and the
            // ninth entry keeps its default distance.
            _wiremap.IWireResults[0].LocalFaultDistance = _length.Data[0]; //wire 1-1.
            _wiremap.IWireResults[1].LocalFaultDistance = _length.Data[0]; //wire 2-2.
            _wiremap.IWireResults[2].LocalFaultDistance = _length.Data[1]; //wire 3-3.
            _wiremap.IWireResults[3].LocalFaultDistance = _length.Data[1]; //wire 4-4.
            _wiremap.IWireResults[4].LocalFaultDistance = _length.Data[2]; //wire 5-5.
            _wiremap.IWireResults[5].LocalFaultDistance = _length.Data[2]; //wire 6-6.
            _wiremap.IWireResults[6].LocalFaultDistance = _length.Data[3]; //wire 7-7.
            _wiremap.IWireResults[7].LocalFaultDistance = _length.Data[3]; //wire 8-8.

            testResult.ICuTestResult.IWiremapResult = _wiremap;
            // The pair counts passed here match the NoPairs values that DeserializeRFData sets
            // later. The margin overlay in DeserializeRFResult indexes pair data by the position
            // in these arrays. Impedance has no worst-margin record in the stream.
            DeserializeWorstMarginResult(ref _il, 4, serializer);
            DeserializeWorstMarginResult(ref _rl, 4, serializer);
            DeserializeWorstMarginResult(ref _next, 6, serializer);
            DeserializeWorstMarginResult(ref _psnext, 4, serializer);
            DeserializeWorstMarginResult(ref _acrf, NUM_MAX_PLOTS, serializer);
            DeserializeWorstMarginResult(ref _psacrf, 4, serializer);
            DeserializeWorstMarginResult(ref _acrn, 6, serializer);
            DeserializeWorstMarginResult(ref _psacrn, 4, serializer);
            DeserializeWorstMarginResult(ref _tcl, 4, serializer);
            DeserializeWorstMarginResult(ref _eltctl, 4, serializer);

            // Read here because this is its place in the stream, although it is only used after
            // the summary cut-off.
            var totalSweepPoints = serializer.GetInt();

            serializer.GetUInt(); //resultId
            _testSettings.LimitGrade = (CopperLimitGrade)serializer.GetInt();
            _testSettings.LimitInterface = (CopperLimitInterface)serializer.GetInt();
            // Length, delay, loop resistance and unbalanced resistance each get four per-pair
            // limits, in this order.
            _length.Limit = new[] { serializer.GetFloat(), serializer.GetFloat(), serializer.GetFloat(), serializer.GetFloat() };
            _delay.Limit = new[]
            {
                serializer.GetFloat(), serializer.GetFloat(), serializer.GetFloat(),
                serializer.GetFloat()
            };
            _dcResistance.Limit = new[]
            {
                serializer.GetFloat(), serializer.GetFloat(), serializer.GetFloat(),
                serializer.GetFloat()
            };
            _unbalancedResistance.Limit = new[]
            {
                serializer.GetFloat(), serializer.GetFloat(), serializer.GetFloat(),
                serializer.GetFloat()
            };

            // Skew has a single limit in the file, copied to all four pairs so that
            // CalculateMargin can index it per pair.
            var delayLimit = serializer.GetFloat();
            _delaySkew.Limit = new[]
            {
                delayLimit, delayLimit, delayLimit, delayLimit
            };

            // Likewise, one pair-to-pair limit is replicated across the six pair combinations.
            var unbalancedLimit = serializer.GetFloat();
            _unbalancedResistanceP2P.Limit = new[]
            {
                unbalancedLimit, unbalancedLimit, unbalancedLimit, unbalancedLimit, unbalancedLimit, unbalancedLimit
            };

            // Margins need both data and limits, so they must follow the limit reads. For example,
            // a length limit of 90 with measured 75 gives a margin of 15.
            CalculateMargin(ref _length);
            CalculateMargin(ref _dcResistance);
            CalculateMargin(ref _unbalancedResistance);
            CalculateMargin(ref _unbalancedResistanceP2P);
            CalculateMargin(ref _delay);
            CalculateMargin(ref _delaySkew);
            // List order here is the order consumers see. It differs from the read order.
            testResult.ICuTestResult.IDCResults = new List<ICuDCResult>
            {
                _length,
                _dcResistance,
                _unbalancedResistance,
                _unbalancedResistanceP2P,
                _delay,
                _delaySkew
            };
            testResult.ICuTestResult.IRFResults = new List<ICuRFResult>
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
                _impedance
            };
            testResult.ICuTestResult.ILocatorResults = new List<ICuLocatorResult>
            {
                _rlLocator,
                _nextLocator,
                _shieldLocator
            };

            // The summary cut-off comes after the lists are built, so a summary-only result still
            // carries every result object.
            if (onlySummary)
            {
                return TPDError.NoError;
            }

            #region Deserializing Sweep and Limit Data

            // The four flag bytes follow this reserved word. Each byte counts as true when
            // nonzero.
            serializer.GetUInt(); //reserved

            var calculateIL3db = serializer.GetByte() > 0;
            var calculateIL4db = serializer.GetByte() > 0;
            var extEudFlag = serializer.GetByte() > 0;
            var plotsInDataFile = serializer.GetByte() > 0;

            _testSettings.IL3dBFreq = (short)serializer.GetInt();
            _testSettings.IL4dBFreq = (short)serializer.GetInt();

            // -1 stands for "not calculated" when the matching flag byte is zero. The frequency
            // ints are still read either way to keep the stream aligned.
            if (!calculateIL3db)
            {
                _testSettings.IL3dBFreq = -1;
            }
            
            if (!calculateIL4db)
            {
                _testSettings.IL4dBFreq = -1;
            }

            // The sweep is stored as piecewise-linear segments. The header holds start, increment
            // and end, and each time a segment's end is reached with points still to come, a new
            // increment and end pair is read.
            var sweepFrequency = new List<int>();

            var sweepFreqStart = serializer.GetInt();
            var increment = serializer.GetInt();
            sweepFrequency.Add(sweepFreqStart);
            var sweepFreqEnd = serializer.GetInt();
            // Example with 5 points, start 1000, increment 500, end 2000: 1000, 1500, 2000. At i=2
            // the next pair is read, say increment 1000 and end 4000, giving 3000 and 4000. At i=4
            // the condition i < 4 fails, so nothing more is read.
            for (var i = 1; i < totalSweepPoints; i++)
            {
                sweepFrequency.Add(sweepFrequency.Last() + increment);

                // The equality test needs exact landing on the end value. A segment whose end is
                // skipped over reads no further pairs.
                if (sweepFrequency.Last() == sweepFreqEnd && i < totalSweepPoints - 1)
                {
                    increment = serializer.GetInt();
                    sweepFreqEnd = serializer.GetInt();
                }
            }

            _testSettings.SweepFreq = sweepFrequency.ToArray();
            _testSettings.TotalSweepPoints = totalSweepPoints;

            // Plot limits must be read before the RF data. DeserializeRFResult uses LimitData to
            // overlay margins, and ProcessWorstValue uses TotalLimitPoints.
            DeserializePlotLimit(serializer);

            //skipping extENDFlag as it is not being used.
            if ((int)_version >= (int)ResultVersion.V_0_3_0_0)
            {
                // Newer files repeat this flag after the limits. It is consumed only to keep
                // alignment.
                serializer.GetBool(); //extEUDFlag;
            }    

            DeserializeRFData(totalSweepPoints, serializer);
            DeserializeLocatorData(serializer);

            #endregion
            
            // This step needs LocalData and RemoteData, so it can only run after
            // DeserializeRFData. _impedance is left out because no worst-margin record is read for
            // it.
            CalculateRFWorstValues(); //min for signal degredation and max for noise with correct frequencies
            return TPDError.NoError;
        }

        /// <summary>
        /// Margin is sized to Data but filled only up to Limit's length. For length, Data has five
        /// entries and Limit four, so Margin[4] stays 0.
        /// </summary>
        private void CalculateMargin(ref ICuDCResult length)
        {
            length.Margin = new float[length.Data.Length];
            for (int i = 0; i < length.Limit.Length; i++)
            {
                length.Margin[i] = length.Limit[i] - length.Data[i];
            }
        }

        /// <summary>
        /// Insertion loss takes each pair's maximum. Every other type takes the minimum.
        /// </summary>
        private void CalculateRFWorstValues()
        {
            //type of plots that we want to show detailed values (min or max), isInverted=true => Max, default=Min
            ProcessWorstValue(ref _il, isInverted: true);
            ProcessWorstValue(ref _rl);
            ProcessWorstValue(ref _psnext);
            ProcessWorstValue(ref _psacrf);
            ProcessWorstValue(ref _psacrn);
            ProcessWorstValue(ref _tcl);
            ProcessWorstValue(ref _eltctl);
            ProcessWorstValue(ref _next);
            ProcessWorstValue(ref _acrn);
            ProcessWorstValue(ref _acrf);
        }

        /// <summary>
        /// Output arrays are sized by LocalMarginFreq, the pair count given to
        /// DeserializeWorstMarginResult. When TotalLimitPoints is 0, every pair keeps 0 for both
        /// value and index.
        /// </summary>
        private void ProcessWorstValue(ref ICuRFResult result, bool isInverted = false)
        {
            var rfPairSize = result.LocalMarginFreq.Length;
            var localData = new float[rfPairSize];
            var localDataCalculatedFreq = new int[rfPairSize];
            var remoteData = new float[rfPairSize];
            var remoteDataCalculatedFreq = new int[rfPairSize];
            for (int i = 0; i < rfPairSize; i++)
            {
                if (result.TotalLimitPoints > 0)
                {
                    var localSingleData = result.LocalData[i];
                    var remoteSingleData = result.RemoteData[i];

                    // Max and Min throw on an empty array, so each pair's sweep must have at least
                    // one point here.
                    var localDetail = isInverted ? localSingleData.Max() : localSingleData.Min();
                    var remoteDetail = isInverted ? remoteSingleData.Max() : remoteSingleData.Min();

                    localData[i] = localDetail;
                    // Array.IndexOf returns the position of the first matching value. The stored
                    // "Freq" is a sweep-point index, not a frequency in Hz.
                    localDataCalculatedFreq[i] = Array.IndexOf(localSingleData, localDetail);

                    remoteData[i] = remoteDetail;
                    remoteDataCalculatedFreq[i] = Array.IndexOf(remoteSingleData, remoteDetail);
                }
            }

            result.LocalValueDetail = localData;
            result.LocalValueFreq = localDataCalculatedFreq;
            result.RemoteValueDetail = remoteData;
            result.RemoteValueFreq = remoteDataCalculatedFreq;
        }

        private TPDError DeserializeCopperTestSettings(IQtDataSerializer serializer)
        {
            _testSettings.LimitName = serializer.GetString();
            _testSettings.LimitStandard = serializer.GetString();
            serializer.GetString(); //limitSetFile
            bool copperWiringFlg = serializer.GetBool();
            serializer.GetInt(); // reserve
            // A true flag selects T568A and false selects T568B.
            _testSettings.WiringColor =
                copperWiringFlg ? WiringColor.T568A : WiringColor.T568B;
            if ((int)_version >= (int)ResultVersion.V_0_3_7_0)
            {
                _testSettings.WiringConstruction = (WiringConstruction)serializer.GetInt();
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// NoPairs and TotalSweepPoints must be set before DeserializeRFResult, which sizes its
        /// reads from them. All eleven types get the same point count.
        /// </summary>
        private void DeserializeRFData(int totalSweepPoints, IQtDataSerializer serializer)
        {
            _il.NoPairs = 4;
            _rl.NoPairs = 4;
            _psnext.NoPairs = 4;
            _psacrf.NoPairs = 4;
            _psacrn.NoPairs = 4;
            _tcl.NoPairs = 4;
            _eltctl.NoPairs = 4;
            _next.NoPairs = 6;
            _acrn.NoPairs = 6;
            _acrf.NoPairs = NUM_MAX_PLOTS;
            _impedance.NoPairs = 4;

            _il.TotalSweepPoints = totalSweepPoints;
            _rl.TotalSweepPoints = totalSweepPoints;
            _psnext.TotalSweepPoints = totalSweepPoints;
            _psacrf.TotalSweepPoints = totalSweepPoints;
            _psacrn.TotalSweepPoints = totalSweepPoints;
            _tcl.TotalSweepPoints = totalSweepPoints;
            _eltctl.TotalSweepPoints = totalSweepPoints;
            _next.TotalSweepPoints = totalSweepPoints;
            _acrn.TotalSweepPoints = totalSweepPoints;
            _acrf.TotalSweepPoints = totalSweepPoints;
            _impedance.TotalSweepPoints = totalSweepPoints;
            
            // All local blocks come first, then all remote blocks, each in this fixed type order.
            // That order differs from the order used by DeserializePlotLimit.
            DeserializeRFResult(ref _il, false, serializer);
            DeserializeRFResult(ref _rl, false, serializer);
            DeserializeRFResult(ref _psnext, false, serializer);
            DeserializeRFResult(ref _psacrf, false, serializer);
            DeserializeRFResult(ref _psacrn, false, serializer);
            DeserializeRFResult(ref _tcl, false, serializer);
            DeserializeRFResult(ref _eltctl, false, serializer);
            DeserializeRFResult(ref _next, false, serializer);
            DeserializeRFResult(ref _acrn, false, serializer);
            DeserializeRFResult(ref _acrf, false, serializer);
            DeserializeRFResult(ref _impedance, false, serializer);

            // The remote pass overlays remote margins and fills RemoteData. The local pass fills
            // LocalData.
            DeserializeRFResult(ref _il, true, serializer);
            DeserializeRFResult(ref _rl, true, serializer);
            DeserializeRFResult(ref _psnext, true, serializer);
            DeserializeRFResult(ref _psacrf, true, serializer);
            DeserializeRFResult(ref _psacrn, true, serializer);
            DeserializeRFResult(ref _tcl, true, serializer);
            DeserializeRFResult(ref _eltctl, true, serializer);
            DeserializeRFResult(ref _next, true, serializer);
            DeserializeRFResult(ref _acrn, true, serializer);
            DeserializeRFResult(ref _acrf, true, serializer);
            DeserializeRFResult(ref _impedance, true, serializer);
        }

        /// <summary>
        /// Each pair's compressed block is read with its own length prefix, then all blocks are
        /// joined. Decoding splits the joined bytes into equal chunks of
        /// GetCompressionSize(sweepPoints), so each block must be exactly that long for the pairs
        /// to line up.
        /// </summary>
        private void DeserializeRFResult(ref ICuRFResult result, bool isRemote, IQtDataSerializer serializer)
        {
            var noData = new List<float>();
            var compressedData = new List<byte>();

            var sweepPoints = result.TotalSweepPoints;
            var noPairs = result.NoPairs;

            //Deserialzie Data
            for (int i = 0; i < noPairs; i++)
            {
                var compressedDataSize = serializer.GetUInt();
                compressedData.AddRange(serializer.GetBytes((int)compressedDataSize));
            }

            var dataSizePerPair = _compression.GetCompressionSize(sweepPoints);
            //Decompressed data
            for (int i = 0; i < noPairs; i++)
            {
                // Chunk i starts at byte i * dataSizePerPair. If there are fewer bytes than
                // noPairs full chunks, GetRange throws ArgumentException.
                var compressedDataPerPair = compressedData.GetRange(i * dataSizePerPair, dataSizePerPair);
                noData.AddRange(_compression.Decode(compressedDataPerPair.ToArray(), sweepPoints));
            }

            var limits = result.LimitData;
            int[] frequency;
            float[] marginDetail;
            if (isRemote)
            {
                frequency = result.RemoteMarginFreq;
                marginDetail = result.RemoteMarginDetail;
            }
            else
            {
                frequency = result.LocalMarginFreq;
                marginDetail = result.LocalMarginDetail;
            }

            // Types without limit curves skip the overlay and keep the raw decoded data. Impedance
            // gets no limit data, so its LimitData is never assigned here.
            if (limits != null && limits.Length > 0)
            {
                //Update data (ADN) to be used for Results detail page
                for (int i = 0; i < frequency.Length; i++)
                {
                    var currentFreq = frequency[i];
                    // A worst-margin index past the end of the limit curve is skipped, leaving
                    // that pair's data unchanged.
                    if (currentFreq >= limits.Length)
                    {
                        continue;
                    }

                    if (result.RFType != RFType.IL)
                    {
                        var _ = noData[currentFreq + (i * sweepPoints)];
                        var limit = limits[currentFreq];
                    }
                    else
                    {
                        var limit = limits[currentFreq];
                        var _ = noData[currentFreq + (i * sweepPoints)];
                    }

                    // The worst point is rebuilt from limit and margin. For IL, a limit of 20 with
                    // margin 3 gives 17. For any other type, a limit of 30 with margin 5 gives 35.
                    if (marginDetail[i] < MAX_MARGIN_VALUE && result.LimitData.Length > currentFreq)
                    {
                        noData[currentFreq + (i * sweepPoints)] = result.RFType == RFType.IL
                            ? result.LimitData[currentFreq] - marginDetail[i]
                            : marginDetail[i] + result.LimitData[currentFreq];
                    }
                }
            }

            if (!isRemote)
            {
                // Decoded values are cut into one array of sweepPoints values per pair, in pair
                // order.
                result.LocalData = new float[noPairs][];
                for (int i = 0; i < noPairs; i++)
                {
                    result.LocalData[i] = noData.GetRange(i * sweepPoints, sweepPoints).ToArray();
                }
            }
            else
            {
                result.RemoteData = new float[noPairs][];
                for (int i = 0; i < noPairs; i++)
                {
                    result.RemoteData[i] = noData.GetRange(i * sweepPoints, sweepPoints).ToArray();
                }
            }
        }

        //Snippet of locator shield data can be used later
        private void DeserializeRFResult(ref ICuLocatorResult result, IQtDataSerializer serializer)
        {
            var noData = new List<float>();
            var compressedData = new List<byte>();

            var noPairs = result.NoPairs;
            var sweepPoints = result.TotalLocatorPoints;

            //Deserialzie Data
            for (int i = 0; i < noPairs; i++)
            {
                var compressedDataSize = serializer.GetUInt();
                for (int j = 0; j < compressedDataSize; j++)
                {
                    compressedData.Add(serializer.GetByte());
                }
            }

            if (compressedData.Count == 0)
            {
                return;
            }

            var dataSizePerPair = _compression.GetCompressionSize(sweepPoints);
            //Decompressed data
            for (int i = 0; i < noPairs; i++)
            {
                // Uses the same equal-chunk split as the RF variant, so each pair's block must
                // match GetCompressionSize(sweepPoints).
                var compressedDataPerPair = compressedData.GetRange(i * dataSizePerPair, dataSizePerPair);
                noData.AddRange(_compression.Decode(compressedDataPerPair.ToArray(), sweepPoints));
            }

            result.Data = new float[noPairs][];
            for (int i = 0; i < noPairs; i++)
            {
                result.Data[i] = noData.GetRange(i * sweepPoints, sweepPoints).ToArray();
            }
        }

        private void DeserializeLocatorData(IQtDataSerializer serializer)
        {
            var rlSweepPoints = serializer.GetInt();
            var nextSweepPoints = 0;
            if ((int)_version >= (int)ResultVersion.V_0_2_9_0)
            {
                nextSweepPoints = serializer.GetInt();
            }

            var stepSize = serializer.GetDouble();

            _rlLocator.NoPairs = 4;
            _nextLocator.NoPairs = 6;
            _rlLocator.TotalLocatorPoints = rlSweepPoints;
            _nextLocator.TotalLocatorPoints = rlSweepPoints;
            // Shield trace length comes from the second header count, which stays 0 in files older
            // than 0.2.9.0.
            _shieldLocator.TotalLocatorPoints = nextSweepPoints;

            _rlLocator.StepSize = (float)stepSize;
            _nextLocator.StepSize = (float)stepSize;
            _shieldLocator.StepSize = (float)stepSize;

            DeserializeRFResult(ref _rlLocator, serializer);
            DeserializeRFResult(ref _nextLocator, serializer);

            if ((int)_version >= (int)ResultVersion.V_0_2_9_0)
            {
                _shieldLocator.NoPairs = 3;
                DeserializeRFResult(ref _shieldLocator, serializer);
            }
            else if ((int)_version >= (int)ResultVersion.V_0_2_0_0)
            {
                _shieldLocator.NoPairs = 1;
                DeserializeRFResult(ref _shieldLocator, serializer);
            }
        }

        /// <summary>
        /// Always returns NoError. Ten limit curves are read in this order, then two locator limit
        /// sections, which are consumed but not stored.
        /// </summary>
        private TPDError DeserializePlotLimit(IQtDataSerializer serializer)
        {
            DeserializeLimitData(ref _il, serializer);
            DeserializeLimitData(ref _rl, serializer);
            DeserializeLimitData(ref _next, serializer);
            DeserializeLimitData(ref _acrf, serializer);
            DeserializeLimitData(ref _acrn, serializer);
            DeserializeLimitData(ref _psnext, serializer);
            DeserializeLimitData(ref _psacrf, serializer);
            DeserializeLimitData(ref _psacrn, serializer);
            DeserializeLimitData(ref _tcl, serializer);
            DeserializeLimitData(ref _eltctl, serializer);

            // Each locator section is a point count, a pair count, then that many single bytes.
            // Only the bytes are skipped; the counts are not kept.
            var rlLimitPoints = serializer.GetInt();
            var numberOfRlLimitPair = serializer.GetInt();
            for (int i = 0; i < numberOfRlLimitPair; i++)
            {
                serializer.GetByte();
            }

            var nextLimitPoints = serializer.GetInt();
            var numberOfNextLimitPair = serializer.GetInt();
            for (int i = 0; i < numberOfNextLimitPair; i++)
            {
                serializer.GetByte();
            }

            return TPDError.NoError;
        }

        /// <summary>
        /// When TotalLimitPoints is 0, the compressed bytes are not read and LimitData becomes an
        /// empty array. Later steps test this to skip the margin overlay and worst-value search.
        /// </summary>
        private TPDError DeserializeLimitData(ref ICuRFResult rfResult, IQtDataSerializer serializer)
        {
            var noData = new List<float>();
            var compressionData = new List<byte>();

            //Deserialzie Data
            rfResult.TotalLimitPoints = serializer.GetInt();
            var compressedDataSize = serializer.GetInt();

            //Serialized Chat data
            if (rfResult.TotalLimitPoints > 0)
            {
                noData.AddRange(_compression.Decode(serializer.GetBytes(compressedDataSize),
                    rfResult.TotalLimitPoints));
            }

            rfResult.LimitData = noData.ToArray();

            return TPDError.NoError;
        }

        /// <summary>
        /// Reads result, worst margin, two equipment ids and two threshold fields. Then four fixed
        /// arrays of twelve slots follow, in the order local margin, local index, remote margin,
        /// remote index. All twelve slots are always read.
        /// </summary>
        private TPDError DeserializeWorstMarginResult(ref ICuRFResult result, int numPairs, IQtDataSerializer serializer)
        {
            result.Result = (ResultType)serializer.GetInt();
            result.WorstMargin = serializer.GetFloat();
            serializer.GetInt(); //local equipment id
            serializer.GetInt(); //remote equipment id
            serializer.GetFloat(); //cable margin threshold value to be removed
            serializer.GetInt(); //cable margin threshold flag to be removed

            var localMarginDetailPerPair = new List<float>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var currentLocalMarginDetail = serializer.GetFloat();
                // Only the first numPairs slots are kept. With numPairs 4, slots 4 to 11 are read
                // and dropped.
                if (i < numPairs)
                {
                    localMarginDetailPerPair.Add(currentLocalMarginDetail);
                }
            }

            result.LocalMarginDetail = localMarginDetailPerPair.ToArray();

            var localMarginFreqPerPair = new List<int>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var localMarginFreq = serializer.GetInt();

                if (i < numPairs)
                {
                    localMarginFreqPerPair.Add(localMarginFreq);
                }
            }

            result.LocalMarginFreq = localMarginFreqPerPair.ToArray();

            var remoteMarginDetailPerPair = new List<float>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var currentRemoteMarginDetail = serializer.GetFloat();

                if (i < numPairs)
                {
                    remoteMarginDetailPerPair.Add(currentRemoteMarginDetail);
                }
            }

            result.RemoteMarginDetail = remoteMarginDetailPerPair.ToArray();

            var remoteMarginFreqPerPair = new List<int>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var remoteMarginFreq = serializer.GetInt();

                if (i < numPairs)
                {
                    remoteMarginFreqPerPair.Add(remoteMarginFreq);
                }
            }

            result.RemoteMarginFreq = remoteMarginFreqPerPair.ToArray();
            return TPDError.NoError;
        }

        /// <summary>
        /// The file interleaves the two types: two equipment ids, four delay results, four skew
        /// results, four delay values, then four skew values.
        /// </summary>
        private TPDError DeserializeDelayResult(IQtDataSerializer serializer, ref ICuDCResult delay,
            ref ICuDCResult delaySkew)
        {
            delay.NoPairs = 4;
            delay.DCType = DCType.Delay;
            delay.Results = new ResultType[delay.NoPairs];
            delay.Data = new float[delay.NoPairs];

            delaySkew.NoPairs = 4;
            delaySkew.DCType = DCType.DelaySkew;
            delaySkew.Results = new ResultType[delaySkew.NoPairs];
            delaySkew.Data = new float[delaySkew.NoPairs];

            serializer.GetInt(); //local equipment id
            serializer.GetInt(); //remote equipment id

            delay.Results[0] = (ResultType)serializer.GetInt();
            delay.Results[1] = (ResultType)serializer.GetInt();
            delay.Results[2] = (ResultType)serializer.GetInt();
            delay.Results[3] = (ResultType)serializer.GetInt();

            delaySkew.Results[0] = (ResultType)serializer.GetInt();
            delaySkew.Results[1] = (ResultType)serializer.GetInt();
            delaySkew.Results[2] = (ResultType)serializer.GetInt();
            delaySkew.Results[3] = (ResultType)serializer.GetInt();

            delay.Data[0] = serializer.GetFloat();
            delay.Data[1] = serializer.GetFloat();
            delay.Data[2] = serializer.GetFloat();
            delay.Data[3] = serializer.GetFloat();

            delaySkew.Data[0] = serializer.GetFloat();
            delaySkew.Data[1] = serializer.GetFloat();
            delaySkew.Data[2] = serializer.GetFloat();
            delaySkew.Data[3] = serializer.GetFloat();

            return TPDError.NoError;
        }

        /// <summary>
        /// Skips an equipment id plus four resistance and four variance floats. Only the results
        /// and the final four floats are kept.
        /// </summary>
        private TPDError DeserializeLoopResistanceResult(IQtDataSerializer serializer, ref ICuDCResult loopResistance)
        {
            loopResistance.NoPairs = 4;
            loopResistance.DCType = DCType.LoopResistance;
            loopResistance.Results = new ResultType[loopResistance.NoPairs];
            loopResistance.Data = new float[loopResistance.NoPairs];

            serializer.GetInt(); //local equipment id

            serializer.GetFloat(); //resistance1
            serializer.GetFloat(); //resistance2
            serializer.GetFloat(); //resistance3
            serializer.GetFloat(); //resistance4

            serializer.GetFloat(); //variance1
            serializer.GetFloat(); //variance2
            serializer.GetFloat(); //variance3
            serializer.GetFloat(); //variance4

            loopResistance.Results[0] = (ResultType)serializer.GetInt();
            loopResistance.Results[1] = (ResultType)serializer.GetInt();
            loopResistance.Results[2] = (ResultType)serializer.GetInt();
            loopResistance.Results[3] = (ResultType)serializer.GetInt();

            loopResistance.Data[0] = serializer.GetFloat();
            loopResistance.Data[1] = serializer.GetFloat();
            loopResistance.Data[2] = serializer.GetFloat();
            loopResistance.Data[3] = serializer.GetFloat();

            return TPDError.NoError;
        }

        /// <summary>
        /// Unlike the other DC blocks, this one has no equipment id before the results.
        /// </summary>
        private TPDError DeserializeUnbalancedResistanceResult(IQtDataSerializer serializer,
            ref ICuDCResult unbalancedResistance)
        {
            unbalancedResistance.NoPairs = 4;
            unbalancedResistance.DCType = DCType.UnbalancedResistance;
            unbalancedResistance.Results = new ResultType[unbalancedResistance.NoPairs];
            unbalancedResistance.Data = new float[unbalancedResistance.NoPairs];

            unbalancedResistance.Results[0] = (ResultType)serializer.GetInt();
            unbalancedResistance.Results[1] = (ResultType)serializer.GetInt();
            unbalancedResistance.Results[2] = (ResultType)serializer.GetInt();
            unbalancedResistance.Results[3] = (ResultType)serializer.GetInt();

            unbalancedResistance.Data[0] = serializer.GetFloat(); //Wire1
            unbalancedResistance.Data[1] = serializer.GetFloat(); //Wire2 
            unbalancedResistance.Data[2] = serializer.GetFloat(); //Wire3
            unbalancedResistance.Data[3] = serializer.GetFloat(); //Wire4

            return TPDError.NoError;
        }

        /// <summary>
        /// Six pair combinations, so limits and margins for this type are six long as well.
        /// </summary>
        private TPDError DeserializeUnbalancedResistanceP2PResult(IQtDataSerializer serializer,
            ref ICuDCResult unbalancedResistanceP2P)
        {
            unbalancedResistanceP2P.NoPairs = 6;
            unbalancedResistanceP2P.DCType = DCType.UnbalancedResistanceP2P;
            unbalancedResistanceP2P.Results = new ResultType[unbalancedResistanceP2P.NoPairs];
            unbalancedResistanceP2P.Data = new float[unbalancedResistanceP2P.NoPairs];

            unbalancedResistanceP2P.Results[0] = (ResultType)serializer.GetInt();
            unbalancedResistanceP2P.Results[1] = (ResultType)serializer.GetInt();
            unbalancedResistanceP2P.Results[2] = (ResultType)serializer.GetInt();
            unbalancedResistanceP2P.Results[3] = (ResultType)serializer.GetInt();
            unbalancedResistanceP2P.Results[4] = (ResultType)serializer.GetInt();
            unbalancedResistanceP2P.Results[5] = (ResultType)serializer.GetInt();

            unbalancedResistanceP2P.Data[0] = serializer.GetFloat();
            unbalancedResistanceP2P.Data[1] = serializer.GetFloat();
            unbalancedResistanceP2P.Data[2] = serializer.GetFloat();
            unbalancedResistanceP2P.Data[3] = serializer.GetFloat();
            unbalancedResistanceP2P.Data[4] = serializer.GetFloat();
            unbalancedResistanceP2P.Data[5] = serializer.GetFloat();

            return TPDError.NoError;
        }

        /// <summary>
        /// Data gets one slot more than NoPairs for the average. Results and Limit stay at four.
        /// </summary>
        private TPDError DeserializeLengthResult(IQtDataSerializer serializer, ref ICuDCResult length)
        {
            length.NoPairs = 4;
            length.DCType = DCType.Length;
            length.Results = new ResultType[length.NoPairs];
            length.Data = new float[length.NoPairs + 1];

            serializer.GetInt(); //local equipment id

            length.Results[0] = (ResultType)serializer.GetInt();
            length.Results[1] = (ResultType)serializer.GetInt();
            length.Results[2] = (ResultType)serializer.GetInt();
            length.Results[3] = (ResultType)serializer.GetInt();

            length.Data[0] = serializer.GetFloat(); //Wire1+2
            length.Data[1] = serializer.GetFloat(); //Wire3+4
            length.Data[2] = serializer.GetFloat(); //Wire5+6
            length.Data[3] = serializer.GetFloat(); //Wire7+8
            length.Data[4] = serializer.GetFloat(); //Wire Average

            return TPDError.NoError;
        }

        private TPDError DeserializeWiremap(IQtDataSerializer serializer, ref ICuWiremapResult wiremap)
        {
            // One entry per status int, in this list order, with the shield "S" last. The
            // interpreter relies on this order to match each status to a wire.
            var wiremapALL = new WiremapData
            {
                WireDatas =
                    new WireDatas
                    {
                        new WireData { Label = "1" },
                        new WireData { Label = "2" },
                        new WireData { Label = "3" },
                        new WireData { Label = "6" },
                        new WireData { Label = "5" },
                        new WireData { Label = "4" },
                        new WireData { Label = "7" },
                        new WireData { Label = "8" },
                        new WireData { Label = "S" }
                    }
            };

            // The nine status ints are read in list order. The array initializer evaluates left to
            // right, which keeps them aligned with the wires.
            var wiremapStatus = new int[]
            {
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt(),
                serializer.GetInt()
            };

            //Update all wiremapData
            _wiremapInterpreter.Interpret(wiremapALL, wiremapStatus);

            // One WireResult is appended per interpreted wire. Its connections come from what
            // Interpret placed on the matching WireData.
            foreach (var wireData in wiremapALL.WireDatas)
            {
                var result = new WireResult
                {
                    ConnectingWires = new List<Connection>(),
                    Label = wireData.Label
                };

                result.ConnectingWires = wireData.WireConnections;
                wiremap.IWireResults.Add(result);
            }

            wiremap.Result = (ResultType)serializer.GetInt();

            // AC shield status and fault distances exist only from version 0.2.9.0. Older files
            // leave these properties untouched.
            if ((int)_version >= (int)ResultVersion.V_0_2_9_0)
            {
                wiremap.IsACShieldGood = serializer.GetInt() > 0;
                wiremap.ACShieldLocalFaultDistance = serializer.GetFloat();
                wiremap.ACShieldRemoteFaultDistance = serializer.GetFloat();
            }

            return TPDError.NoError;
        }
    }
}
