/*
 * Reads one stored test result: the whole file is loaded, its first six bytes are dropped, the
 * rest is inflated with DeflateStream, and the inflated bytes are read field by field through an
 * IRawResultSerializer whose Reader is pointed at them. Both ParseTestResult overloads first read
 * the same header: version, test type, label, time, project, profile, operator, local and remote
 * device info, then local and remote probe info. They then read a payload chosen by the test type.
 * The first overload passes that payload to converters resolved from the container, and the second
 * parses it inline with the private helpers. For copper results, InitResult creates the per-parse
 * objects held in instance fields, and later helpers fill them in a fixed order. Each helper
 * consumes the next bytes of the stream, so the call order is the file layout. GetResultVersion
 * reads only the leading version integer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Extensions;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Fiber;
using Twilight.Module.Core.Models.Network;
using Twilight.Module.Core.Models.NetworkTest;
using Unity;

namespace Twilight.Module.Core.TPDFileParsers
{
    /// <summary>
    /// The parser implements IRawResultParser on top of BaseCopperConverter. It keeps no position
    /// of its own, because the serializer's Reader is the cursor. Every helper assumes the previous
    /// helper stopped exactly at the start of its own block, so adding, removing or reordering a
    /// single read shifts every field that follows.
    /// </summary>
    public class QtResultParser : BaseCopperConverter, IRawResultParser
    {
        /// <summary>
        /// The injected serializer is used by the first ParseTestResult overload and by
        /// GetResultVersion. Both assign a new BinaryReader to its Reader property on each call, so
        /// the serializer always points at the stream of the most recent call.
        /// </summary>
        private readonly IRawResultSerializer _serializer;

        /// <summary>
        /// The container is used only by the first ParseTestResult overload, which resolves
        /// ResultConverterFactory from it once for each parse.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// The second ParseTestResult overload assigns a new WiremapInterpreter here before its
        /// switch. Both DeserializeWiremap overloads call it, so they rely on that assignment
        /// having happened first.
        /// </summary>
        private IWiremapInterpreter _wiremapInterpreter;

        #region Copper variable

        // Max MAX NETWORK LIMITS in FLXNetworkTestResolution.h
        private const int MAX_NETWORK_LIMITS = 100;

        // Max NUM XTP PLOTS in FLXNetworkTestResolution.h
        private const int NUM_MAX_PLOTS = 12;

        // Max DATA POINTS in FLXCopperTestResolution.h
        private const int MAX_DATA_POINTS = 3500;

        // Max PAIRS in FLXCopperTestResolution.h
        private const int MAX_WIRES = 9;

        /// <summary>
        /// These objects hold the per-parse copper state. They stay null until InitResult creates
        /// them, and the same instances are placed into the CuTestResult, so later helpers that
        /// write through these fields fill the returned result directly. The second overload also
        /// replaces _wiremapResult before its switch, and the fiber branch uses that instance.
        /// </summary>
        WiremapResult _wiremapResult = null;
        LengthResult _lengthResult = null;
        DCResistanceResult _dcResistanceResult = null;
        DelayResult _delayResult = null;
        RFResult _il = null;
        RFResult _rl = null;
        RFResult _next = null;
        RFResult _acrf = null;
        RFResult _acrn = null;
        RFResult _psnext = null;
        RFResult _psacrf = null;
        RFResult _psacrn = null;
        RFResult _tcl = null;
        RFResult _eltctl = null;
        RFResult _rlLocator = null;
        RFResult _nextLocator = null;
        RFResult _impedance = null;
        RFResult _shieldLocator = null;
        #endregion

        /// <summary>
        /// The constructor only stores its dependencies. The wiremap interpreter and the per-parse
        /// fields are created later, during parsing.
        /// </summary>
        public QtResultParser(IRawResultSerializer serializer, IUnityContainer container)
        {
            _container = container;
            _serializer = serializer;
        }

		/// <summary>
		/// This overload reads the common header itself and then hands the serializer, positioned
		/// right after the remote probe info, to a converter for the test type. A zero-length file
		/// returns a blank TestResult. An incompatible version returns a result that holds only
		/// UUID and Version. A TestType value with no matching case leaves every payload property
		/// and ResultType at their defaults.
		/// </summary>
		public TestResult ParseTestResult(string filename)
		{

			using (FileStream fstream = File.Open(filename, FileMode.Open, FileAccess.Read))
			{
				// The whole file is read into one buffer sized from the stream length, because
				// decompression needs all of the bytes at once.
				byte[] arrayBin = new byte[fstream.Length];
				fstream.Read(arrayBin, 0, (int) fstream.Length);

				// An empty file has nothing to inflate, so a bare TestResult with no UUID or
				// version is returned.
				if (fstream.Length <= 0)
					return new TestResult();

				// DecompressData drops the six-byte prefix and inflates the rest. All later reads
				// work on the inflated bytes in memory, not on the file.
				using (BinaryReader reader = new BinaryReader(new MemoryStream(DecompressData(arrayBin))))
				{

					// The UUID is the file name without folder or extension. For example,
					// "results/abc123.dat" gives "abc123".
					TestResult testResult = new TestResult {UUID = Path.GetFileNameWithoutExtension(filename)};
					_serializer.Reader = reader;
					// The version is the first integer. If IsVersionCompatible rejects it, the
					// method returns at once and leaves the rest of the stream unread.
					testResult.Version = _serializer.GetInt();
					if (!testResult.IsVersionCompatible)
						return testResult;

					// The test type integer is cast without a check. A value outside TestType
					// still gets stored and simply matches no case below.
					testResult.TestType = (TestType)_serializer.GetInt();
					testResult.Label = _serializer.GetString();
					testResult.TestTime = _serializer.GetDateTime();
					testResult.Project = _serializer.GetString();
					testResult.Profile = _serializer.GetString();
					testResult.Operator = _serializer.GetString();
					// Device info is read before probe info, local before remote.
					// DeserializeProbeInfo reads a calibration date only when testResult.Version
					// is 360 or higher, so Version must already be set here.
					testResult.LocalDeviceInfo = DeserializeDeviceInfo(_serializer);
					testResult.RemoteDeviceInfo = DeserializeDeviceInfo(_serializer);
					testResult.LocalProbeInfo = DeserializeProbeInfo(_serializer, testResult);
					testResult.RemoteProbeInfo = DeserializeProbeInfo(_serializer, testResult);

					// Each converter continues reading from the shared serializer. ResultType
					// comes from OverallPass for the two validator types and from OverallResult
					// for copper and fiber, and network results are always Info.
					switch (testResult.TestType)
					{
						case TestType.NBaseT:
							testResult.AQTestResult = _container.Resolve<ResultConverterFactory>().CreateRawResultConverter<AQTestResult>().Deserialize(_serializer, testResult);
							testResult.ResultType = testResult.AQTestResult.OverallPass ? ResultType.Pass : ResultType.Fail;
							break;
						case TestType.BaseT:
							testResult.MVTestResult = _container.Resolve<ResultConverterFactory>().CreateRawResultConverter<MVTestResult>().Deserialize(_serializer, testResult);
							testResult.ResultType = testResult.MVTestResult.OverallPass ? ResultType.Pass : ResultType.Fail;
							break;
						case TestType.CopperCertifier:
							testResult.CuTestResult = _container.Resolve<ResultConverterFactory>().CreateRawResultConverter<CuTestResult>().Deserialize(_serializer, testResult);
							testResult.ResultType = testResult.CuTestResult.OverallResult;
							break;
						case TestType.FiberCertifier:
							testResult.FxTestResult = _container.Resolve<ResultConverterFactory>().CreateRawResultConverter<FxTestResult>().Deserialize(_serializer, testResult);
							testResult.ResultType = testResult.FxTestResult.OverallResult;
							break;
						case TestType.NetworkTestCertifier:
							testResult.NwTestResult = _container.Resolve<ResultConverterFactory>().CreateRawResultConverter<NwTestResult>().Deserialize(_serializer, testResult);
							testResult.ResultType = ResultType.Info;
							break;
					}

					return testResult;
				}
			}

		}

        /// <summary>
        /// This overload parses every payload inline. Its parameter has the same name as the
        /// _serializer field and hides it inside this method, so each read here goes through the
        /// caller's serializer while the injected one is left untouched. The early returns for an
        /// empty file and an incompatible version work as in the other overload.
        /// </summary>
        public TestResult ParseTestResult(string filename, IRawResultSerializer _serializer)
        {

            using (FileStream fstream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                byte[] arrayBin = new byte[fstream.Length];
                fstream.Read(arrayBin, 0, (int) fstream.Length);

                if (fstream.Length <= 0)
                    return new TestResult();

                using (BinaryReader reader = new BinaryReader(new MemoryStream(DecompressData(arrayBin))))
                {
					
					TestResult testResult = new TestResult { UUID = Path.GetFileNameWithoutExtension(filename) };
					_serializer.Reader = reader;
					testResult.Version = _serializer.GetInt();
					if (!testResult.IsVersionCompatible)
						return testResult;

					testResult.TestType = (TestType) _serializer.GetInt();
					testResult.Label = _serializer.GetString();
					testResult.TestTime = _serializer.GetDateTime();
					testResult.Project = _serializer.GetString();
					testResult.Profile = _serializer.GetString();
					testResult.Operator = _serializer.GetString();
					testResult.LocalDeviceInfo = DeserializeDeviceInfo(_serializer);
					testResult.RemoteDeviceInfo = DeserializeDeviceInfo(_serializer);
					testResult.LocalProbeInfo = DeserializeProbeInfo(_serializer, testResult);
					testResult.RemoteProbeInfo = DeserializeProbeInfo(_serializer, testResult);

                    #region wiremap

                    // A new interpreter and wiremap result are created for every call. The copper
                    // branch replaces _wiremapResult again inside InitResult, while the fiber
                    // branch keeps this instance and fills it in DeserializeWiremap.
                    _wiremapInterpreter = new WiremapInterpreter();
                    _wiremapResult = new WiremapResult();

                    #endregion

                    switch (testResult.TestType)
					{
                        case TestType.NBaseT:
                            // Object initializers run in written order, so cable and then
                            // connector are read before the limit. After them come the length
                            // double, eight wiremap wires, the SNR blocks for five speeds, and
                            // finally the PoE block.
                            testResult.AQTestResult = new AQTestResult
                            {
                                TestResult  = testResult,
                                CopperCable = DeserializeCopperCable(_serializer),
                                CopperConnector = DeserializeCopperConnector(_serializer),
                            };
                            // DeserializeValidatorLimit needs AQTestResult.TestResult to be set
                            // already, because it reads Version to decide whether the PoE fields
                            // are present.
                            testResult.AQTestResult.ValidatorLimit = DeserializeValidatorLimit(_serializer, testResult.AQTestResult);
                            testResult.AQTestResult.Length = _serializer.GetDouble();
                            testResult.AQTestResult.WiremapResult = DeserializeWiremapResult(_serializer);
                            testResult.AQTestResult.SNRResults = DeserializeSNRResult(_serializer, testResult.AQTestResult.ValidatorLimit);
                            testResult.AQTestResult.PoEResult = DeserializePoEResult(_serializer);
                            testResult.ResultType = testResult.AQTestResult.OverallPass ? ResultType.Pass : ResultType.Fail;
                            break;
                        case TestType.BaseT:
                            // The layout matches the branch above except for two points. The SNR
                            // overload used here takes the wiremap so it can blank out pairs that
                            // are not connected, and no PoE block follows.
                            testResult.MVTestResult = new MVTestResult
                            {
                                TestResult  = testResult,
                                CopperCable = DeserializeCopperCable(_serializer),
                                CopperConnector = DeserializeCopperConnector(_serializer),
                            };
                            testResult.MVTestResult.ValidatorLimit = DeserializeValidatorLimit(_serializer, testResult.MVTestResult);
                            testResult.MVTestResult.Length = _serializer.GetDouble();
                            testResult.MVTestResult.WiremapResult = DeserializeWiremapResult(_serializer);
                            testResult.MVTestResult.SNRResults = DeserializeSNRResult(_serializer, testResult.MVTestResult.ValidatorLimit, testResult.MVTestResult.WiremapResult);
                            testResult.ResultType = testResult.MVTestResult.OverallPass ? ResultType.Pass : ResultType.Fail;
                            break;
                        case TestType.CopperCertifier:
                            // TestResult is set before InitResult because InitResult reads the
                            // version to decide whether the shield locator is included. InitResult
                            // must also run before any helper below, since those helpers write
                            // into the objects it creates.
                            CuTestResult cuTestResult = new CuTestResult {TestResult = testResult};
                            InitResult(cuTestResult);
                            cuTestResult.CopperCable = DeserializeCopperCable(_serializer);
                            cuTestResult.CopperConnector = DeserializeCopperConnector(_serializer);
                            cuTestResult.CopperLimit = DeserializeCopperLimit(_serializer);
                            cuTestResult.IsT568A = _serializer.GetBool();
                            cuTestResult.TestOptions = (CopperTestOptions)_serializer.GetInt();
                            // Files with version 370 or later store the wiring code explicitly.
                            // For older files it is derived from the T568A flag: true gives T568A
                            // and false gives T568B.
                            if (cuTestResult.TestResult.Version >= 370)
                                cuTestResult.WiringCode = (WiringCodeType)_serializer.GetInt();
                            else
                                cuTestResult.WiringCode = cuTestResult.IsT568A ? WiringCodeType.T568A : WiringCodeType.T568B;
                            // DeserializeMisc reads TotalSweepFreqPts, which DeserializeSweepFreq
                            // needs below. DeserializeLimit writes into the length, delay and
                            // resistance objects that InitResult created.
                            DeserializeMisc(cuTestResult, _serializer);
                            DeserializeLimit(cuTestResult, _serializer);
                            _serializer.GetUInt(); //FreqSetupLimit
                            // Any nonzero byte counts as true. The two bytes read after these
                            // flags are consumed only to keep the stream aligned.
                            cuTestResult.Enable3dBRule = _serializer.GetByte() > 0 ? true : false;
                            cuTestResult.Enable4dBRule = _serializer.GetByte() > 0 ? true : false;
                            _serializer.GetByte();
                            _serializer.GetByte();
                            cuTestResult.IL3dBFreq = _serializer.GetInt();
                            cuTestResult.IL4dBFreq = _serializer.GetInt();
                            // Sweep frequencies are read before the plot limits, and both come
                            // before the RF data. The ELTCTL flag is present only from version 300
                            // onward.
                            DeserializeSweepFreq(cuTestResult, _serializer);
                            DeserializePlotLimit(_serializer);
                            if (testResult.Version >= 300)
                                cuTestResult.IsELTCTL = _serializer.GetBool();
                            DeserializeRFData(_serializer);
                            DeserializeLocatorData(cuTestResult, _serializer);
                            // The worst-value pass runs last because it reads the RF data and the
                            // limit point counts that the calls above filled in.
                            CalculateRFWorstValues(cuTestResult);
                            testResult.CuTestResult = cuTestResult;
                            testResult.ResultType = testResult.CuTestResult.OverallResult;
                            break;
                        case TestType.FiberCertifier:
                            // Initializer order sets the read order: cable, connector, fiber
                            // limit, then network limits. DeserializeFiberLoss later uses the
                            // configuration that is read with the fiber limit.
                            FxTestResult fxTestResult = new FxTestResult
                            {
                                TestResult = testResult,
                                FiberCable = DeserializeFiberCable(_serializer, testResult),
                                FiberConnector = DeserializeFiberConnector(_serializer),
                                FiberLimit = DeserializeFiberLimit(_serializer, testResult),
                                NetworkLimits = DeserializeNetworkLimits(_serializer, testResult),
                            };
                            // The reference block exists only from version 250. The timestamp
                            // needs version 360, which is higher, so whenever a timestamp is read
                            // FiberReference has already been created.
                            if (testResult.Version >= 250)
                                fxTestResult.FiberReference = DeserializeFiberReference(_serializer, testResult);

                            if (testResult.Version >= 360)
                                fxTestResult.FiberReference.Timestamp = _serializer.GetDateTime();

                            _serializer.GetUInt(); //Limit
                            // Length and delay are stored as integers in tenths. For example, a
                            // stored 1234 becomes 123.4.
                            fxTestResult.OverallResult = (ResultType)_serializer.GetInt();
                            fxTestResult.Length = _serializer.GetInt()*0.1;
                            fxTestResult.Delay = _serializer.GetInt()*0.1;
                            fxTestResult.LossResults = DeserializeFiberLoss(fxTestResult.FiberLimit.Configuration, _serializer);
                            _serializer.GetInt(); //MaxNetworkLimits
                            // Exactly MAX_NETWORK_LIMITS integers follow. The first
                            // NetworkLimits.Count() of them become the results of the limits in
                            // order, and the rest are read and dropped. With 3 limits, 3 results
                            // are assigned and 97 integers are skipped.
                            for (int idx = 0; idx < MAX_NETWORK_LIMITS; idx++)
                            {
                                if (idx < fxTestResult.NetworkLimits.Count())
                                    fxTestResult.NetworkLimits[idx].Result = (ResultType)_serializer.GetInt();
                                else
                                    _serializer.GetInt();
                            }

                            //Fiber Trace
                            _serializer.Reader.ReadBytes(4000);

                            // From version 240 an integer is read and dropped, followed by the PoF
                            // double.
                            if (testResult.Version >= 240) //IOR, PoF
                            { 
                                _serializer.GetInt(); //WavelengthN2
                                fxTestResult.PoF = _serializer.GetDouble();
                            }
                            // From version 350 the file also carries a resistance value and a
                            // two-wire wiremap, which is stored into the fiber result through
                            // _wiremapResult.
                            if (testResult.Version >= 350)
                            {
                                fxTestResult.Resistance = _serializer.GetDouble();
                                DeserializeWiremap(fxTestResult, _serializer); //Wiremap
                            }

                            testResult.FxTestResult = fxTestResult;
                            testResult.ResultType = testResult.FxTestResult.OverallResult;
                            break;
                        case TestType.NetworkTestCertifier:
                            // InitResult creates every sub-object that the helpers below write
                            // into. The helper calls follow the file layout, so none of them can
                            // be reordered on its own.
                            NwTestResult nwTestResult = new NwTestResult{TestResult = testResult};
                            InitResult(nwTestResult);
                            DeserializeDeviceInfo(nwTestResult, _serializer);
                            DeserializePingInfo(nwTestResult, _serializer);
                            DeserializeNetDiscInfo(nwTestResult, _serializer);
                            nwTestResult.NetworkSpeedResultType = (ResultType)_serializer.GetInt();
                            nwTestResult.NetworkSpeed = _serializer.GetString();
                            DeserializeVLanInfo(nwTestResult, _serializer);
                            DeserializeSwitchData(nwTestResult, _serializer);
                            DeserializeIspeedData(nwTestResult, _serializer);
                            DeserializeWifiData(nwTestResult, _serializer);
                            DeserializeLimitData(nwTestResult, _serializer);
                            testResult.NwTestResult = nwTestResult;
                            testResult.ResultType = ResultType.Info;
                            break;
                    }    
					return testResult;
				}
			}


        }

        /// <summary>
        /// The worst value is computed for the ten swept RF results. Locators and impedance are not
        /// included. IL is inverted, so its largest value is taken, while every other result takes
        /// its smallest.
        /// </summary>
        void CalculateRFWorstValues(CuTestResult cuTestResult)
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
        /// LocalData and RemoteData are cut with SplitList(TotalSweepPts), which gives one list per
        /// pair as the inline note says. For each pair only the first chunk of
        /// SplitList(LimitTotalPts) is examined. Its minimum, or its maximum when isInverted is
        /// set, is stored together with that value's index inside the chunk, so the *ValueFreq
        /// lists hold positions and not frequencies. For example, a window of [-3.2, -5.1, -4.0]
        /// gives -5.1 at index 1, or -3.2 at index 0 when inverted.
        /// </summary>
        void ProcessWorstValue(RFResult result, bool isInverted = false)
        {
            var splitLocalList = result.LocalData.SplitList(result.TotalSweepPts); //for individual pairs
            var splitRemoteList = result.RemoteData.SplitList(result.TotalSweepPts);
            // All four lists are pre-sized to the number of local pairs because the parallel loop
            // assigns by index. When LimitTotalPts is zero or negative, every entry keeps its
            // default of 0.
            List<float> LocalValueDetail = new List<float>(new float[splitLocalList.Count]);
            List<int> LocalValueFreq = new List<int>(new int[splitLocalList.Count]);
            List<float> RemoteValueDetail = new List<float>(new float[splitLocalList.Count]);
            List<int> RemoteValueFreq = new List<int>(new int[splitLocalList.Count]);

            // Each iteration writes only to its own idx slot, so the parallel iterations never
            // touch the same list element.
            Parallel.For(0, splitLocalList.Count, idx => /* for each cable pair */
            {
                if (result.LimitTotalPts > 0)
                {
                    int total = result.LimitTotalPts > 0 ? result.LimitTotalPts : result.CuTestResult.RFResults.Single(rf => rf.RFType == RFType.IL).LimitTotalPts;

                    // IndexOf returns the first match, so when a value repeats, the earliest
                    // position in the window is recorded.
                    var splitLocalResult = isInverted ? splitLocalList[idx].SplitList(total).First().Max() : splitLocalList[idx].SplitList(total).First().Min(); //for every start and end limit points
                    var splitRemoteResult = isInverted ? splitRemoteList[idx].SplitList(total).First().Max() : splitRemoteList[idx].SplitList(total).First().Min(); //for every start and end limit points

                    LocalValueDetail[idx] = splitLocalResult;
                    LocalValueFreq[idx] = splitLocalList[idx].SplitList(total).First().IndexOf(splitLocalResult);
                    RemoteValueDetail[idx] = splitRemoteResult;
                    RemoteValueFreq[idx] = splitRemoteList[idx].SplitList(total).First().IndexOf(splitRemoteResult);
                }
            });

            // The lists replace any previous worst-value data on the RF result.
            result.LocalValueDetail = LocalValueDetail;
            result.LocalValueFreq = LocalValueFreq;
            result.RemoteValueDetail = RemoteValueDetail;
            result.RemoteValueFreq = RemoteValueFreq;
        }

        /// <summary>
        /// The file stores the sweep as linear segments. It gives a start value and a step, then
        /// the end of the first segment, and each later segment adds a new step and end. A new step
        /// and end are read only when the generated value lands exactly on the current end and more
        /// points remain. For example, with start 150000, step 50000, end 250000 and 5 points, the
        /// list is 150000, 200000, 250000. At that point a step of 100000 and an end of 450000 are
        /// read, giving 350000 and 450000, and no further pair is read on the last point.
        /// </summary>
        void DeserializeSweepFreq(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            List<int> SweepFreq = new List<int>();
            int delta;
            // The first value read is the start frequency. It is stored in endFreq for the moment,
            // then overwritten when the segment end is read just below.
            int endFreq = serializer.GetInt(); //first number has to be 150000
            delta = serializer.GetInt();
            SweepFreq.Add(endFreq);

            endFreq = serializer.GetInt();
            // The loop runs TotalSweepFreqPts - 1 times because the start value is already in the
            // list. With one point or none, the list holds only the start value.
            for (int i = 1; i < cuTestResult.TotalSweepFreqPts; i++) //exclude the first data
            {
                SweepFreq.Add(SweepFreq.Last() + delta);
                if ((SweepFreq.Last() == endFreq) && i < cuTestResult.TotalSweepFreqPts  - 1) /* there is still data pending */
                {
                    delta = serializer.GetInt();
                    endFreq = serializer.GetInt();
                }
            }
            cuTestResult.SweepFreq = SweepFreq;
        }

        /// <summary>
        /// A copper limit is three strings read in the order name, standard, file path.
        /// </summary>
        CopperLimit DeserializeCopperLimit(IRawResultSerializer serializer)
        {
            return new CopperLimit
            {
                Name = serializer.GetString(),
                Standard = serializer.GetString(),
                Filepath = serializer.GetString()
            };
        }

        /// <summary>
        /// RF payloads are stored with all local blocks first and then all remote blocks, each in
        /// the same order of eleven result types. IL, RL, the power-sum results, TCL, ELTCTL and
        /// impedance have 4 pair blocks each, NEXT and ACRN have 6, and ACRF has NUM_MAX_PLOTS. The
        /// bytes are kept exactly as read and attached to the shared RFResult fields.
        /// </summary>
        void DeserializeRFData(IRawResultSerializer serializer)
        {
            var ilLocalData = new List<byte>();
            var rlLocalData = new List<byte>();
            var psnextLocalData = new List<byte>();
            var psacrfLocalData = new List<byte>();
            var psacrnLocalData = new List<byte>();
            var tclLocalData = new List<byte>();
            var eltctlLocalData = new List<byte>();
            var nextLocalData = new List<byte>();
            var acrnLocalData = new List<byte>();
            var acrfLocalData = new List<byte>();
            var impedanceLocalData = new List<byte>();
            var ilRemoteData = new List<byte>();
            var rlRemoteData = new List<byte>();
            var psnextRemoteData = new List<byte>();
            var psacrfRemoteData = new List<byte>();
            var psacrnRemoteData = new List<byte>();
            var tclRemoteData = new List<byte>();
            var eltctlRemoteData = new List<byte>();
            var nextRemoteData = new List<byte>();
            var acrnRemoteData = new List<byte>();
            var acrfRemoteData = new List<byte>();
            var impedanceRemoteData = new List<byte>();

            DeserializeRFResult(ilLocalData, 4, serializer);
            DeserializeRFResult(rlLocalData, 4, serializer);
            DeserializeRFResult(psnextLocalData, 4, serializer);
            DeserializeRFResult(psacrfLocalData, 4, serializer);
            DeserializeRFResult(psacrnLocalData, 4, serializer);
            DeserializeRFResult(tclLocalData, 4, serializer);
            DeserializeRFResult(eltctlLocalData, 4, serializer);
            DeserializeRFResult(nextLocalData, 6, serializer);
            DeserializeRFResult(acrnLocalData, 6, serializer);
            DeserializeRFResult(acrfLocalData, NUM_MAX_PLOTS, serializer);
            DeserializeRFResult(impedanceLocalData, 4, serializer);

            DeserializeRFResult(ilRemoteData, 4, serializer);
            DeserializeRFResult(rlRemoteData, 4, serializer);
            DeserializeRFResult(psnextRemoteData, 4, serializer);
            DeserializeRFResult(psacrfRemoteData, 4, serializer);
            DeserializeRFResult(psacrnRemoteData, 4, serializer);
            DeserializeRFResult(tclRemoteData, 4, serializer);
            DeserializeRFResult(eltctlRemoteData, 4, serializer);
            DeserializeRFResult(nextRemoteData, 6, serializer);
            DeserializeRFResult(acrnRemoteData, 6, serializer);
            DeserializeRFResult(acrfRemoteData, NUM_MAX_PLOTS, serializer);
            DeserializeRFResult(impedanceRemoteData, 4, serializer);

            // The raw bytes go into the *Compressed properties, and nothing in this method expands
            // them.
            _il.LocalDataCompressed = ilLocalData;
            _rl.LocalDataCompressed = rlLocalData;
            _psnext.LocalDataCompressed = psnextLocalData;
            _psacrf.LocalDataCompressed = psacrfLocalData;
            _psacrn.LocalDataCompressed = psacrnLocalData;
            _tcl.LocalDataCompressed = tclLocalData;
            _eltctl.LocalDataCompressed = eltctlLocalData;
            _next.LocalDataCompressed = nextLocalData;
            _acrn.LocalDataCompressed = acrnLocalData;
            _acrf.LocalDataCompressed = acrfLocalData;
            _impedance.LocalDataCompressed = impedanceLocalData;

            _il.RemoteDataCompressed = ilRemoteData;
            _rl.RemoteDataCompressed = rlRemoteData;
            _psnext.RemoteDataCompressed = psnextRemoteData;
            _psacrf.RemoteDataCompressed = psacrfRemoteData;
            _psacrn.RemoteDataCompressed = psacrnRemoteData;
            _tcl.RemoteDataCompressed = tclRemoteData;
            _eltctl.RemoteDataCompressed = eltctlRemoteData;
            _next.RemoteDataCompressed = nextRemoteData;
            _acrn.RemoteDataCompressed = acrnRemoteData;
            _acrf.RemoteDataCompressed = acrfRemoteData;
            _impedance.RemoteDataCompressed = impedanceRemoteData;
        }

        /// <summary>
        /// For each pair the method reads a uint size and then that many bytes, appending them to
        /// one list, so pair boundaries are not kept. For example, 4 pairs with sizes 10, 0, 12 and
        /// 8 add 30 bytes, and a size of 0 adds nothing. EnsureAvailable rejects a size larger than
        /// the bytes left before the byte loop starts.
        /// </summary>
        static void DeserializeRFResult(List<byte> data, int numPair, IRawResultSerializer serializer)
        {
            for (int i = 0; i < numPair; i++)
            {
                uint rfsize = serializer.GetUInt();
                EnsureAvailable(serializer, rfsize);
                for (int idx = 0; idx < rfsize; idx++)
                    data.Add(serializer.GetByte());
            }
        }

        /// <summary>
        /// The locator header holds the locator point count, then the shield point count (version
        /// 290 and later only), then the step size. The RL locator has 4 pair blocks and the NEXT
        /// locator has 6. Shield data has 2 local blocks and 1 remote block from version 290, a
        /// single local block for versions 200 to 289, and no data below 200, which leaves its
        /// lists empty.
        /// </summary>
        void DeserializeLocatorData(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            List<byte> rllData = new List<byte>();
            List<byte> nextData = new List<byte>();
            List<byte> shieldLocalData = new List<byte>();
            List<byte> shieldRemoteData = new List<byte>();

            cuTestResult.TotalLocatorPts = serializer.GetInt();
            if (cuTestResult.TestResult.Version >= 290) //first got TotalShieldLocatorPts
                cuTestResult.TotalShieldLocatorPts = serializer.GetInt();
            cuTestResult.LocatorStepSize = serializer.GetDouble();

            _rlLocator.TotalSweepPts = cuTestResult.TotalLocatorPts;
            _nextLocator.TotalSweepPts = cuTestResult.TotalLocatorPts;
            _shieldLocator.TotalSweepPts = cuTestResult.TotalShieldLocatorPts;

            // Locators carry no pass or fail result, so all three are marked Info.
            _rlLocator.Result = ResultType.Info;
            _nextLocator.Result = ResultType.Info;
            _shieldLocator.Result = ResultType.Info;

            DeserializeRFResult(rllData, 4, serializer);
            DeserializeRFResult(nextData, 6, serializer);

            if (cuTestResult.TestResult.Version >= 290) 
            {
                DeserializeRFResult(shieldLocalData, 2, serializer);
                DeserializeRFResult(shieldRemoteData, 1, serializer);
            }
            else if (cuTestResult.TestResult.Version >= 200)
            {
                DeserializeRFResult(shieldLocalData, 1, serializer);
            }
            // The shield locator gets its data even for versions below 200. In that case
            // InitResult has not added it to RFResults.
            _rlLocator.LocalDataCompressed = rllData;
            _nextLocator.LocalDataCompressed = nextData;
            _shieldLocator.LocalDataCompressed = shieldLocalData;
            _shieldLocator.RemoteDataCompressed = shieldRemoteData;
        }

        /// <summary>
        /// After a dropped flag word come the grade and interface, then per-pair limits in the
        /// order 12, 36, 45, 78. These are the length limits, then the delay limits, then the two
        /// sets of resistance limits, and the skew and pair-to-pair limits come last. The fields
        /// are written into the objects that InitResult created, so that call must come first.
        /// </summary>
        void DeserializeLimit(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            serializer.GetUInt(); // dotestflag
            cuTestResult.LimitGrade = (CopperLimitGrade)serializer.GetInt(); // limitgrade
            cuTestResult.LimitInterface = (CopperLimitInterface)serializer.GetInt();
            _lengthResult.Limit12 = serializer.GetFloat(); // lengthLimit12
            _lengthResult.Limit36 = serializer.GetFloat(); // lengthLimit36
            _lengthResult.Limit45 = serializer.GetFloat(); // lengthLimit45
            _lengthResult.Limit78 = serializer.GetFloat(); // lengthLimit78
            _delayResult.Limit12 = serializer.GetFloat(); // delaylimit12
            _delayResult.Limit36 = serializer.GetFloat(); // delaylimit36
            _delayResult.Limit45 = serializer.GetFloat(); // delaylimit45
            _delayResult.Limit78 = serializer.GetFloat(); // delaylimit78
            _dcResistanceResult.LimitLR12 = serializer.GetFloat(); // resLimit12
            _dcResistanceResult.LimitLR36 = serializer.GetFloat(); // resLimit36
            _dcResistanceResult.LimitLR45 = serializer.GetFloat(); // resLimit45
            _dcResistanceResult.LimitLR78 = serializer.GetFloat(); // resLimit78
            _dcResistanceResult.LimitUB12 = serializer.GetFloat(); // resUBLimit12
            _dcResistanceResult.LimitUB36 = serializer.GetFloat(); // resUBLimit36
            _dcResistanceResult.LimitUB45 = serializer.GetFloat(); // resUBLimit45
            _dcResistanceResult.LimitUB78 = serializer.GetFloat(); // resUBLimit78
            _delayResult.LimitDelaySkew = serializer.GetFloat(); // delayDiffLimit
            _dcResistanceResult.LimitUBP2P = serializer.GetFloat(); // reslimitgrade
        }

        /// <summary>
        /// Limit masks for the ten swept RF results are read in this order, which differs from the
        /// order of the RF data blocks, so the two lists cannot be merged into one loop.
        /// </summary>
        void DeserializePlotLimit(IRawResultSerializer serializer)
        {
            #region RF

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
            #endregion

            #region Locator
            // Each locator section has two integers. The first is read and replaced, and only the
            // second sets how many bytes are skipped.
            int skipBytes = serializer.GetInt(); // RL Locator
            skipBytes = serializer.GetInt(); // NEXT Locator
            EnsureAvailable(serializer, skipBytes);
            for (int i = 0; i < skipBytes; i++)
                serializer.GetByte();

            // The shield locator and cable pair section is skipped the same way: only the second
            // integer counts, and that many bytes are consumed.
            skipBytes = serializer.GetInt(); // Shield Locator
            skipBytes = serializer.GetInt(); // Cable Pair
            EnsureAvailable(serializer, skipBytes);
            for (int i = 0; i < skipBytes; i++)
                serializer.GetByte();
            #endregion
        }

        /// <summary>
        /// The limit point count goes into LimitTotalPts, which ProcessWorstValue later uses as its
        /// window size. A byte count and that many mask bytes follow and are kept as read.
        /// </summary>
        void DeserializeLimitData(RFResult rfResult, IRawResultSerializer serializer)
        {
            List<byte> LimitDataCompressed = new List<byte>();
            rfResult.LimitTotalPts = serializer.GetInt();
            var numMask = serializer.GetInt();
            EnsureAvailable(serializer, numMask);
            for (int i = 0; i < numMask; i++)
                LimitDataCompressed.Add(serializer.GetByte());

            rfResult.LimitDataCompressed = LimitDataCompressed;
        }

        /// <summary>
        /// The check compares a declared size with the bytes left in the underlying stream and
        /// throws InvalidDataException when the size does not fit. For example, a stream of 100
        /// bytes at position 90 rejects a count of 20, because only 10 remain. A negative count
        /// passes, and the caller's loop then runs zero times.
        /// </summary>
        private static void EnsureAvailable(IRawResultSerializer serializer, long count)
        {
            Stream stream = serializer.Reader.BaseStream;
            if (count > stream.Length - stream.Position)
                throw new InvalidDataException("Result data is shorter than the declared size.");
        }

        /// <summary>
        /// This block reads, in order: a dropped word, the overall result and the LearnNVP value,
        /// the test type and pair type (version 290 and later), the pair flags, then wiremap,
        /// length, resistance and delay, then worst margins for ten RF results, and finally the
        /// sweep point count.
        /// </summary>
        void DeserializeMisc(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            serializer.GetUInt();
            cuTestResult.OverallResult = (ResultType) serializer.GetInt();
            cuTestResult.LearnNVP = serializer.GetInt();
            if (cuTestResult.TestResult.Version >= 290)
            {
                cuTestResult.TestType =  (CopperTestType) serializer.GetInt();
                cuTestResult.PairType =  (PairType) serializer.GetInt();
            }
            cuTestResult.PairWiseValid = (PairWiseFlag) serializer.GetUShort();
            cuTestResult.PairWiseValid = (PairWiseFlag) serializer.GetUShort();
            cuTestResult.PairComboValid = (PairComboFlag) serializer.GetUShort();
            cuTestResult.PairComboACRFValid = (PairComboACRFFlag) serializer.GetUShort();
            DeserializeWiremap(cuTestResult, serializer);
            DeserializeLengthResult(serializer);
            DeserializeDCResistanceResult(serializer);
            DeserializeDelayResult(serializer);

            // Each wire in a pair gets that pair's length as its fault distance. Indices 0 and 1
            // use pair 12, 2 and 3 use 36, 4 and 5 use 45, and 6 and 7 use 78, matching the label
            // order built in DeserializeWiremap. The shield wire at index 8 is left unchanged.
            cuTestResult.WiremapResult.WireResults[0].LocalFaultDistance = cuTestResult.LengthResult.Data12;
            cuTestResult.WiremapResult.WireResults[1].LocalFaultDistance = cuTestResult.LengthResult.Data12;
            cuTestResult.WiremapResult.WireResults[2].LocalFaultDistance = cuTestResult.LengthResult.Data36;
            cuTestResult.WiremapResult.WireResults[3].LocalFaultDistance = cuTestResult.LengthResult.Data36;
            cuTestResult.WiremapResult.WireResults[4].LocalFaultDistance = cuTestResult.LengthResult.Data45;
            cuTestResult.WiremapResult.WireResults[5].LocalFaultDistance = cuTestResult.LengthResult.Data45;
            cuTestResult.WiremapResult.WireResults[6].LocalFaultDistance = cuTestResult.LengthResult.Data78;
            cuTestResult.WiremapResult.WireResults[7].LocalFaultDistance = cuTestResult.LengthResult.Data78;

            // Worst margins follow their own order with their own pair counts, and each call
            // consumes the same fixed amount whatever numPairs is.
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
            // All swept results and impedance share one point count. DeserializeSweepFreq later
            // generates exactly this many frequencies, and ProcessWorstValue uses it to cut the
            // data into pairs.
            cuTestResult.TotalSweepFreqPts = serializer.GetInt();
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
            _impedance.TotalSweepPts = cuTestResult.TotalSweepFreqPts;
            // Impedance is informational only and gets no worst-margin block, so its result is set
            // here.
            _impedance.Result = ResultType.Info;
        }

        /// <summary>
        /// Four values after the worst margin are read only to keep the stream aligned. Each of the
        /// four arrays that follow always holds NUM_MAX_PLOTS entries, and only the first numPairs
        /// are kept. With numPairs 4, for example, 12 floats are read, 4 are stored and 8 are
        /// dropped, so 48 values are consumed every time.
        /// </summary>
        void DeserializeWorstMarginResult(RFResult result, int numPairs, IRawResultSerializer serializer)
        {
            result.Result = (ResultType) serializer.GetInt();
            result.WorstMargin = serializer.GetFloat();
            serializer.GetInt(); //WireCombo
            serializer.GetInt(); //WireCombo
            serializer.GetFloat(); //worst margin for the pair
            serializer.GetInt(); //worst freq for the pair

            var localMarginDetail = new List<float>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var d = serializer.GetFloat();
                if (i < numPairs) 
                    localMarginDetail.Add(d);
            }
            result.LocalMarginDetail = localMarginDetail;

            var localMarginFreq = new List<int>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var d = serializer.GetInt();
                if (i < numPairs) 
                    localMarginFreq.Add(d);
            }
            result.LocalMarginFreq = localMarginFreq;

            var remoteMarginDetail = new List<float>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var d = serializer.GetFloat();
                if (i < numPairs) 
                    remoteMarginDetail.Add(d);
            }
            result.RemoteMarginDetail = remoteMarginDetail;

            var remoteMarginFreq = new List<int>();
            for (int i = 0; i < NUM_MAX_PLOTS; i++)
            {
                var d = serializer.GetInt();
                if (i < numPairs) 
                    remoteMarginFreq.Add(d);
            }
            result.RemoteMarginFreq = remoteMarginFreq;
        }

        /// <summary>
        /// The ten result codes (overall delay, overall skew, four per-pair delays, four per-pair
        /// skews) come before the eight float values that follow in the same pair order.
        /// </summary>
        void DeserializeDelayResult(IRawResultSerializer serializer)
        {
            _delayResult.ResultDelay = (ResultType) serializer.GetInt();
            _delayResult.ResultDelaySkew = (ResultType) serializer.GetInt();
            _delayResult.ResultData12 = (ResultType) serializer.GetInt();
            _delayResult.ResultData36 = (ResultType) serializer.GetInt();
            _delayResult.ResultData45 = (ResultType) serializer.GetInt();
            _delayResult.ResultData78 = (ResultType) serializer.GetInt();
            _delayResult.ResultDelaySkew12 = (ResultType) serializer.GetInt();
            _delayResult.ResultDelaySkew36 = (ResultType) serializer.GetInt();
            _delayResult.ResultDelaySkew45 = (ResultType) serializer.GetInt();
            _delayResult.ResultDelaySkew78 = (ResultType) serializer.GetInt();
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
        /// The overall result comes first, then positive and negative readings per pair. Next come
        /// the loop-resistance codes and values, the unbalance codes and values, and finally the
        /// six pair-to-pair unbalance codes and values.
        /// </summary>
        void DeserializeDCResistanceResult(IRawResultSerializer serializer)
        {
            _dcResistanceResult.Result = (ResultType) serializer.GetInt();
            _dcResistanceResult.DataPlus12 = serializer.GetFloat();
            _dcResistanceResult.DataMinus12 = serializer.GetFloat();
            _dcResistanceResult.DataPlus36 = serializer.GetFloat();
            _dcResistanceResult.DataMinus36 = serializer.GetFloat();
            _dcResistanceResult.DataPlus45 = serializer.GetFloat();
            _dcResistanceResult.DataMinus45 = serializer.GetFloat();
            _dcResistanceResult.DataPlus78 = serializer.GetFloat();
            _dcResistanceResult.DataMinus78 = serializer.GetFloat();
            _dcResistanceResult.ResultLR12 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultLR36 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultLR45 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultLR78 = (ResultType) serializer.GetInt();
            _dcResistanceResult.LR12 = serializer.GetFloat();
            _dcResistanceResult.LR36 = serializer.GetFloat();
            _dcResistanceResult.LR45 = serializer.GetFloat();
            _dcResistanceResult.LR78 = serializer.GetFloat();
            _dcResistanceResult.ResultUB12 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB36 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB45 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB78 = (ResultType) serializer.GetInt();
            _dcResistanceResult.UB12 = serializer.GetFloat();
            _dcResistanceResult.UB36 = serializer.GetFloat();
            _dcResistanceResult.UB45 = serializer.GetFloat();
            _dcResistanceResult.UB78 = serializer.GetFloat();
            _dcResistanceResult.ResultUB1236 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB1245 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB1278 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB3645 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB3678 = (ResultType) serializer.GetInt();
            _dcResistanceResult.ResultUB4578 = (ResultType) serializer.GetInt();
            _dcResistanceResult.UB1236 = serializer.GetFloat();
            _dcResistanceResult.UB1245 = serializer.GetFloat();
            _dcResistanceResult.UB1278 = serializer.GetFloat();
            _dcResistanceResult.UB3645 = serializer.GetFloat();
            _dcResistanceResult.UB3678 = serializer.GetFloat();
            _dcResistanceResult.UB4578 = serializer.GetFloat();
        }

        /// <summary>
        /// The overall and per-pair result codes come before the four pair lengths and the shield
        /// value.
        /// </summary>
        void DeserializeLengthResult(IRawResultSerializer serializer)
        {
            _lengthResult.Result = (ResultType) serializer.GetInt();
            _lengthResult.ResultData12 = (ResultType) serializer.GetInt();
            _lengthResult.ResultData36 = (ResultType) serializer.GetInt();
            _lengthResult.ResultData45 = (ResultType) serializer.GetInt();
            _lengthResult.ResultData78 = (ResultType) serializer.GetInt();
            _lengthResult.Data12 = serializer.GetFloat();
            _lengthResult.Data36 = serializer.GetFloat();
            _lengthResult.Data45 = serializer.GetFloat();
            _lengthResult.Data78 = serializer.GetFloat();
            _lengthResult.PairShield = serializer.GetFloat();
        }

        /// <summary>
        /// Nine wires are labelled 1, 2, 3, 6, 5, 4, 7, 8 and S. This order puts each pair on
        /// adjacent indices, which the fault-distance assignments in DeserializeMisc depend on. The
        /// nine uint words are read left to right, as C# evaluates array initializers, and the
        /// interpreter fills each wire's connections from them.
        /// </summary>
        void DeserializeWiremap(CuTestResult cuTestResult, IRawResultSerializer serializer)
        {
            WiremapData wiremapData = new WiremapData
            {
                WireDatas = new WireDatas
                {
                    new WireData {Label = "1"},
                    new WireData {Label = "2"},
                    new WireData {Label = "3"},
                    new WireData {Label = "6"},
                    new WireData {Label = "5"},
                    new WireData {Label = "4"},
                    new WireData {Label = "7"},
                    new WireData {Label = "8"},
                    new WireData {Label = "S"}
                }
            };

            _wiremapInterpreter.Interpret(wiremapData, new decimal[]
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

            // The wires are appended to _wiremapResult, which InitResult made the same object as
            // cuTestResult.WiremapResult, so the copper result receives them directly.
            foreach (var wmWire in wiremapData.WireDatas)
            {
                var wireResult = new WireResult { ConnectingWires = new List<int>(), Label = wmWire.Label };
                // The connections are cast to int so that callers can test them against plain wire
                // numbers, as the SNR code does when it checks for wire 10.
                wireResult.ConnectingWires = new List<int>(wmWire.WireConnections.ConvertAll(x => (int) x)); //convert to int
                _wiremapResult.WireResults.Add(wireResult);
            }

            // The wiremap result code follows the nine connection words. The AC shield status and
            // its two fault distances are present only from version 290, and any nonzero status
            // counts as good.
            _wiremapResult.Result = (ResultType) serializer.GetInt();

            if (cuTestResult.TestResult.Version >= 290)
            {
                cuTestResult.WiremapResult.IsACShieldGood = serializer.GetInt() > 0 ? true : false;
                cuTestResult.WiremapResult.ACShieldLocalFaultDistance = serializer.GetFloat();
                cuTestResult.WiremapResult.ACShieldRemoteFaultDistance = serializer.GetFloat();
            }
        }

        /// <summary>
        /// Fresh objects are created on every call, so a parser instance that is reused does not
        /// carry values over from an earlier file. RFResults follows this order, not the file
        /// order. The shield locator is added only from version 200, which matches the versions in
        /// which DeserializeLocatorData reads shield data.
        /// </summary>
        void InitResult(CuTestResult cuTestResult)
        {
            _wiremapResult = new WiremapResult();
            _lengthResult = new LengthResult();
            _dcResistanceResult = new DCResistanceResult();
            _delayResult = new DelayResult();
            _il = new RFResult {RFType = RFType.IL};
            _rl = new RFResult {RFType = RFType.RL};
            _next = new RFResult {RFType = RFType.NEXT};
            _acrf = new RFResult {RFType = RFType.ACRF};
            _acrn = new RFResult {RFType = RFType.ACRN};
            _psnext = new RFResult {RFType = RFType.PSNEXT};
            _psacrf = new RFResult {RFType = RFType.PSACRF};
            _psacrn = new RFResult {RFType = RFType.PSACRN};
            _tcl = new RFResult {RFType = RFType.TCL};
            _eltctl = new RFResult {RFType = RFType.ELTCTL};
            _rlLocator = new RFResult {RFType = RFType.RLLocator};
            _nextLocator = new RFResult {RFType = RFType.NEXTLocator};
            _impedance = new RFResult {RFType = RFType.Impedance};
            _shieldLocator = new RFResult {RFType = RFType.ShieldLocator};

            cuTestResult.WiremapResult = _wiremapResult;
            cuTestResult.LengthResult = _lengthResult;
            cuTestResult.DCResistanceResult = _dcResistanceResult;
            cuTestResult.DelayResult = _delayResult;
            cuTestResult.RFResults = new List<RFResult>()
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

        /// <summary>
        /// Every network sub-object is created up front because the helpers that follow set
        /// properties on them instead of creating them.
        /// </summary>
        void InitResult(NwTestResult nwTestResult)
        {
            nwTestResult.DevInfo = new DevInfo();
            nwTestResult.PingInfos = new List<PingInfo>();
            nwTestResult.NetDiscInfo = new NetDiscInfo();
            nwTestResult.VLanInfo = new VLanInfo();
            nwTestResult.SwitchData = new SwitchData();
            nwTestResult.IspeedData = new IspeedData();
            nwTestResult.Wifi = new Wifi();
            nwTestResult.Limit = new Limit();
        }

        /// <summary>
        /// One result code is followed by twelve strings in a fixed order, from host name through
        /// auto-negotiation.
        /// </summary>
        void DeserializeDeviceInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
                nwTestResult.DevInfo.ResultType = (ResultType)serializer.GetInt();
                nwTestResult.DevInfo.HostName = serializer.GetString();
                nwTestResult.DevInfo.MacAddress = serializer.GetString();
                nwTestResult.DevInfo.IP = serializer.GetString();
                nwTestResult.DevInfo.Subnet = serializer.GetString();
                nwTestResult.DevInfo.Gateway = serializer.GetString();
                nwTestResult.DevInfo.DNSDomain = serializer.GetString();
                nwTestResult.DevInfo.DNSServer = serializer.GetString();
                nwTestResult.DevInfo.DHCPServer = serializer.GetString();
                nwTestResult.DevInfo.LeaseTime = serializer.GetString();
                nwTestResult.DevInfo.NetworkSpeed = serializer.GetString();
                nwTestResult.DevInfo.Duplex = serializer.GetString();
                nwTestResult.DevInfo.AutoNeg = serializer.GetString();
        }

        /// <summary>
        /// Two ping blocks with the same layout follow each other and are added to PingInfos in
        /// file order. Each block's Host is classified from its own host name by CheckHost.
        /// </summary>
        void DeserializePingInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
     
                PingInfo tmpGooglePingInfo = new PingInfo();
                tmpGooglePingInfo.ResultType = (ResultType)serializer.GetInt();
                tmpGooglePingInfo.Enable = serializer.GetBool();
                tmpGooglePingInfo.HostName = serializer.GetString();
                tmpGooglePingInfo.PackateSize = serializer.GetString();
                tmpGooglePingInfo.PackateSend = serializer.GetString();
                tmpGooglePingInfo.PackateReceived = serializer.GetString();
                tmpGooglePingInfo.PackateLoss = serializer.GetString();
                tmpGooglePingInfo.CurResponseTime = serializer.GetString();
                tmpGooglePingInfo.AverageTime = serializer.GetString();
                tmpGooglePingInfo.MinTime = serializer.GetString();
                tmpGooglePingInfo.MaxTime = serializer.GetString();
                tmpGooglePingInfo.Host = CheckHost(tmpGooglePingInfo.HostName);

                PingInfo tmpMsnPingInfo = new PingInfo();
                tmpMsnPingInfo.ResultType = (ResultType)serializer.GetInt();
                tmpMsnPingInfo.Enable = serializer.GetBool();
                tmpMsnPingInfo.HostName = serializer.GetString();
                tmpMsnPingInfo.PackateSize = serializer.GetString();
                tmpMsnPingInfo.PackateSend = serializer.GetString();
                tmpMsnPingInfo.PackateReceived = serializer.GetString();
                tmpMsnPingInfo.PackateLoss = serializer.GetString();
                tmpMsnPingInfo.CurResponseTime = serializer.GetString();
                tmpMsnPingInfo.AverageTime = serializer.GetString();
                tmpMsnPingInfo.MinTime = serializer.GetString();
                tmpMsnPingInfo.MaxTime = serializer.GetString();
                tmpMsnPingInfo.Host = CheckHost(tmpMsnPingInfo.HostName);

                nwTestResult.PingInfos.Add(tmpGooglePingInfo);
                nwTestResult.PingInfos.Add(tmpMsnPingInfo);
        }


        /// <summary>
        /// Four counts come first. Next come up to four name strings, each present only when its
        /// count is above zero, then up to four address strings following the same rule. Only the
        /// test against zero matters; the count itself does not limit the entries. The string read
        /// under a given count is paired entry by entry, split on ';', with the address string read
        /// under the same count, up to the shorter list. For example, "a;b" with "m1;m2;m3" gives
        /// two entries.
        /// </summary>
        void DeserializeNetDiscInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

                nwTestResult.NetDiscInfo.ResultType = (ResultType)serializer.GetInt();
                nwTestResult.NetDiscInfo.ServerCount = serializer.GetInt();
                nwTestResult.NetDiscInfo.DeviceCount = serializer.GetInt();
                nwTestResult.NetDiscInfo.SwitchRouterCount = serializer.GetInt();
                nwTestResult.NetDiscInfo.TestProCount = serializer.GetInt();

                List<Servers> tmpServers = new List<Servers>();
                List<Devices> tmpDevices = new List<Devices>();
                List<SwitchRouters> tmpSwitchs = new List<SwitchRouters>();
                List<Testpros> tmpTestpros = new List<Testpros>();

                string tmpServer = "";
                string tmpTestpro = "";
                string tmpDevice = "";
                string tmpSwtich = "";
                string tmpServerMac = "";
                string tmpTestproMac = "";
                string tmpDeviceMac = "";
                string tmpSwtichMac = "";

                if (nwTestResult.NetDiscInfo.ServerCount > 0)
                    tmpServer = serializer.GetString();

                if (nwTestResult.NetDiscInfo.DeviceCount > 0)
                    tmpTestpro = serializer.GetString();

                if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
                    tmpDevice = serializer.GetString();

                if (nwTestResult.NetDiscInfo.TestProCount > 0)
                    tmpSwtich = serializer.GetString();

                if (nwTestResult.NetDiscInfo.ServerCount > 0)
                    tmpServerMac = serializer.GetString();

                if (nwTestResult.NetDiscInfo.DeviceCount > 0)
                    tmpTestproMac = serializer.GetString();

                if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
                    tmpDeviceMac = serializer.GetString();

                if (nwTestResult.NetDiscInfo.TestProCount > 0)
                    tmpSwtichMac = serializer.GetString();

                if (nwTestResult.NetDiscInfo.ServerCount > 0)
                {
                    List<string> tmpSNames = tmpServer.Split(';').ToList();
                    List<string> tmpSMacNames = tmpServerMac.Split(';').ToList();

                    for (int i = 0; i < Math.Min(tmpSNames.Count, tmpSMacNames.Count); i++)
                    {
                        Servers tmpServers1 = new Servers();
                        tmpServers1.ServerName = tmpSNames[i];
                        tmpServers1.ServerMacName = tmpSMacNames[i];
                      
                        tmpServers.Add(tmpServers1);
                    }
                }

                if (nwTestResult.NetDiscInfo.DeviceCount > 0)
                {
                    
                    List<string> tmpDNames = tmpTestpro.Split(';').ToList();
                    List<string> tmpDMacNames = tmpTestproMac.Split(';').ToList();

                    for (int i = 0; i < Math.Min(tmpDNames.Count, tmpDMacNames.Count); i++)
                    {
                        Devices tmpDevices1 = new Devices();
                        tmpDevices1.DeviceName = tmpDNames[i];
                        tmpDevices1.DeviceMacName = tmpDMacNames[i];
                        tmpDevices.Add(tmpDevices1);
                    }
                }

                if (nwTestResult.NetDiscInfo.SwitchRouterCount > 0)
                {
                    List<string> tmpSWNames = tmpDevice.Split(';').ToList();
                    List<string> tmpSWMacNames = tmpDeviceMac.Split(';').ToList();

                    for (int i = 0; i < Math.Min(tmpSWNames.Count, tmpSWMacNames.Count); i++)
                    {
                        SwitchRouters tmpSwitchRouters1 = new SwitchRouters();
                        tmpSwitchRouters1.SwitchRouterName = tmpSWNames[i];
                        tmpSwitchRouters1.SwitchRouterMacName = tmpSWMacNames[i];
                        tmpSwitchs.Add(tmpSwitchRouters1);
                    }
                }

                if (nwTestResult.NetDiscInfo.TestProCount > 0)
                {
                    List<string> tmpTNames = tmpSwtich.Split(';').ToList();
                    List<string> tmpTMacNames = tmpSwtichMac.Split(';').ToList();

                    for (int i = 0; i < Math.Min(tmpTNames.Count, tmpTMacNames.Count); i++)
                    {
                        Testpros tmpTestpros1 = new Testpros();
                        tmpTestpros1.TestproName = tmpTNames[i];
                        tmpTestpros1.TestproMacName = tmpTMacNames[i];
                        tmpTestpros.Add(tmpTestpros1);
                    }
                }

                nwTestResult.NetDiscInfo.Servers = tmpServers;
                nwTestResult.NetDiscInfo.Devices = tmpDevices;
                nwTestResult.NetDiscInfo.SwitchRouters = tmpSwitchs;
                nwTestResult.NetDiscInfo.Testpros = tmpTestpros;

                // These four strings are always present, whatever the counts above were.
                nwTestResult.NetDiscInfo.NetorkConnection = serializer.GetString();
                nwTestResult.NetDiscInfo.LinkStatus = serializer.GetString();
                nwTestResult.NetDiscInfo.Port = serializer.GetString();
                nwTestResult.NetDiscInfo.CurrentInterface = serializer.GetString();

        }

        /// <summary>
        /// When VlanCount is above zero, an ID string and a frame string follow and are paired on
        /// ';' up to the shorter list. When it is zero, nothing more is read and VLanIds is not
        /// assigned.
        /// </summary>
        void DeserializeVLanInfo(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {

                nwTestResult.VLanInfo.ResultType = (ResultType)serializer.GetInt();
                nwTestResult.VLanInfo.Enable = serializer.GetBool();
                nwTestResult.VLanInfo.VlanCount = serializer.GetInt();
                string tmpFrames = "";
                List<VLanIds> tmpVLanIds = new List<VLanIds>();
                if (nwTestResult.VLanInfo.VlanCount > 0)
                {
                    string tmpData = serializer.GetString();
                    tmpFrames = serializer.GetString();

                    List<string> tmpIds = tmpData.Split(';').ToList();
                    List<string> tmpFs = tmpFrames.Split(';').ToList();

                    for (int i = 0; i < Math.Min(tmpIds.Count, tmpFs.Count); i++)
                    {
                        VLanIds tmpVLanIds1 = new VLanIds();
                        tmpVLanIds1.VLanIdName = tmpIds[i];
                        tmpVLanIds1.FrameName = tmpFs[i];
                        tmpVLanIds.Add(tmpVLanIds1);
                    }
                    nwTestResult.VLanInfo.VLanIds = tmpVLanIds;
                }
 
        }

        /// <summary>
        /// Parameter names and values are read only when ParamCount is above zero and are paired on
        /// ';' up to the shorter list. When the count is zero, SwitchDataParams is not assigned.
        /// </summary>
        void DeserializeSwitchData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.SwitchData.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.SwitchData.Enable = serializer.GetBool();
            nwTestResult.SwitchData.ParamCount = serializer.GetInt();
            List<SwitchDataParam> tmpParams = new List<SwitchDataParam>();
            string tmpValues = "";
            if (nwTestResult.SwitchData.ParamCount > 0)
            {
                string tmpData = serializer.GetString();
                tmpValues = serializer.GetString();
                
                List<string> tmpPs = tmpData.Split(';').ToList();
                List<string> tmpVs = tmpValues.Split(';').ToList();
                for (int i = 0; i < Math.Min(tmpPs.Count, tmpVs.Count); i++)
                {
                    SwitchDataParam tmpSwitchDataParam = new SwitchDataParam();
                    tmpSwitchDataParam.SwitchDataParamName = tmpPs[i];
                    tmpSwitchDataParam.SwitchDataValueName = tmpVs[i];
                    tmpParams.Add(tmpSwitchDataParam);
                }
                nwTestResult.SwitchData.SwitchDataParams = tmpParams;
            }
        }

        /// <summary>
        /// Unlike the switch data, the entries are also capped by the stored count. For example, a
        /// count of 2 with "a;b;c" and "1;2;3" gives two entries.
        /// </summary>
        void DeserializeIspeedData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.IspeedData.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.IspeedData.Enable = serializer.GetBool();
            nwTestResult.IspeedData.IspeedDataCount = serializer.GetInt();
            List<InternetSpeedDataParam> tmpParams = new List<InternetSpeedDataParam>();
            string tmpValues = "";
            if (nwTestResult.IspeedData.IspeedDataCount > 0)
            {
                string tmpData = serializer.GetString();
                tmpValues = serializer.GetString();

                List<string> tmpPs = tmpData.Split(';').ToList();
                List<string> tmpVs = tmpValues.Split(';').ToList();
                for (int i = 0; i < Math.Min(nwTestResult.IspeedData.IspeedDataCount, Math.Min(tmpPs.Count, tmpVs.Count)); i++)
                {
                    InternetSpeedDataParam tmpInternetSpeedDataParam = new InternetSpeedDataParam();
                    tmpInternetSpeedDataParam.InternetSpeedDataParamName = tmpPs[i];
                    tmpInternetSpeedDataParam.InternetSpeedDataValueName = tmpVs[i];
                    tmpParams.Add(tmpInternetSpeedDataParam);
                }
                nwTestResult.IspeedData.InternetSpeedDataParams = tmpParams;
            }
        }

        /// <summary>
        /// Wi-Fi details follow only when Enable is true. Otherwise the block ends after the flag.
        /// </summary>
        void DeserializeWifiData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.Wifi.ResultType = (ResultType)serializer.GetInt();
            nwTestResult.Wifi.Enable = serializer.GetBool();

            if (nwTestResult.Wifi.Enable)
            {
                nwTestResult.Wifi.SsId = serializer.GetString();
                nwTestResult.Wifi.DBM = serializer.GetString();
                nwTestResult.Wifi.Channel = serializer.GetString();
                nwTestResult.Wifi.ApCount = serializer.GetInt();

                List<Aps> tmpAps = new List<Aps>();
                List<ApChannels> tmpApChannels = new List<ApChannels>();
                List<ApDBMs> tmpApDbms = new List<ApDBMs>();
                string apChannelNames = "";
                string apDBMNames = "";

                // AP names, channels and levels are split on ';'. Each of the three lists gets one
                // element per index, capped by ApCount and by the shortest list, so all three
                // always have the same length.
                if (nwTestResult.Wifi.ApCount > 0)
                {
                    string apNames = serializer.GetString();
                    apChannelNames = serializer.GetString();
                    apDBMNames = serializer.GetString();

                    List<string> apNamesSplit = apNames.Split(';').ToList();
                    List<string> apChannelNamesSplit = apChannelNames.Split(';').ToList();
                    List<string> apDBMNamesSplit = apDBMNames.Split(';').ToList();
                    for (int i = 0; i < Math.Min(nwTestResult.Wifi.ApCount, Math.Min(apNamesSplit.Count, Math.Min(apChannelNamesSplit.Count, apDBMNamesSplit.Count))); i++)
                    {
                        Aps ap = new Aps();
                        ApChannels apChannel = new ApChannels();
                        ApDBMs apDBM = new ApDBMs();

                        ap.ApName = apNamesSplit[i];
                        apChannel.ApChannelName = apChannelNamesSplit[i];
                        apDBM.ApDBMName = apDBMNamesSplit[i];

                        tmpAps.Add(ap);
                        tmpApChannels.Add(apChannel);
                        tmpApDbms.Add(apDBM);
                    }
                    nwTestResult.Wifi.Aps = tmpAps;
                    nwTestResult.Wifi.ApChannels = tmpApChannels;
                    nwTestResult.Wifi.ApDBMs = tmpApDbms;
                }

            }
        }

        /// <summary>
        /// The limit block has a fixed layout of mode, five unsigned times and counts, a protocol
        /// and four enable flags.
        /// </summary>
        void DeserializeLimitData(NwTestResult nwTestResult, IRawResultSerializer serializer)
        {
            nwTestResult.Limit.NetworkDiscMode = (NetworkDiscMode)serializer.GetInt();
            nwTestResult.Limit.NetworkDiscTime = serializer.GetUInt();
            nwTestResult.Limit.GooglePingCount = serializer.GetUInt();
            nwTestResult.Limit.MSNPingCount = serializer.GetUInt();
            nwTestResult.Limit.VLanTestTime = serializer.GetUInt();
            nwTestResult.Limit.SwitchTestTime = serializer.GetUInt();
            nwTestResult.Limit.SwitchTestProtocol = (SwitchTestProtocol)serializer.GetInt();
            nwTestResult.Limit.EnableGooglePingTest = serializer.GetBool();
            nwTestResult.Limit.EnableMSNPingTest = serializer.GetBool();
            nwTestResult.Limit.EnableVLanTest = serializer.GetBool();
            nwTestResult.Limit.EnableSwitchTest = serializer.GetBool();

        }


        /// <summary>
        /// The host name is split on '.' and each label is compared, ignoring case, with the names
        /// of the Host members. A later matching label overrides an earlier one. When no label
        /// matches, the result stays Host.Other, as it does for "a.b.c".
        /// </summary>
        Host CheckHost(string hostName)
        {
            var tmpHostNames = hostName.Split('.').ToArray();
            Host host = Host.Other;
            for (int j = 0; j < tmpHostNames.Length; j++)
            {

                if (tmpHostNames[j].ToLower() == Host.Google.ToString().ToLower())
                {
                    host = Host.Google;
                }
                else if (tmpHostNames[j].ToLower() == Host.Bing.ToString().ToLower())
                {
                    host = Host.Bing;
                }

                else if (tmpHostNames[j].ToLower() == Host.MSN.ToString().ToLower())
                {
                    host = Host.MSN;
                }

                else if (tmpHostNames[j].ToLower() == Host.Yahoo.ToString().ToLower())
                {
                    host = Host.Yahoo;
                }

                else if (tmpHostNames[j].ToLower() == Host.Apple.ToString().ToLower())
                {
                    host = Host.Apple;
                }
            }

            return host;
        }

        #region Fiber
        /// <summary>
        /// The fiber wiremap has two wires labelled DC+ and DC-, filled from two uint words. They
        /// are appended to the _wiremapResult that the second ParseTestResult overload created
        /// before its switch, and that object becomes the fiber result's wiremap.
        /// </summary>
        void DeserializeWiremap(FxTestResult fxTestResult, IRawResultSerializer serializer)
        {
            WiremapData wiremapData = new WiremapData
            {
                WireDatas = new WireDatas
                {
                    new WireData {Label = "DC+"},
                    new WireData {Label = "DC-"}
                }
            };

            _wiremapInterpreter.Interpret(wiremapData, new decimal[]
            {
            serializer.GetUInt(),
            serializer.GetUInt()
            });

            foreach (var wmWire in wiremapData.WireDatas)
            {
                var wireResult = new WireResult { ConnectingWires = new List<int>(), Label = wmWire.Label };
                wireResult.ConnectingWires = new List<int>(wmWire.WireConnections.ConvertAll(x => (int) x)); //convert to int
                _wiremapResult.WireResults.Add(wireResult);
            }
            fxTestResult.WiremapResult = _wiremapResult;

        }

        /// <summary>
        /// The delay comes first. Four power blocks follow in the order fiber 1 lower, fiber 2
        /// lower, fiber 1 higher, fiber 2 higher, and then two V0 doubles, with fiber 2's stored
        /// before fiber 1's. Each fiber's V0 is shared by both of its wavelength entries.
        /// </summary>
        FiberReference DeserializeFiberReference(IRawResultSerializer serializer, TestResult testResult)
        {
            FiberReference fiberReference = new FiberReference {Delay = serializer.GetInt()};

            var withJumperPowerF1_1310 = DeserializerReferencePower(serializer); //WithJumperPower
            var withJumperPowerF2_1310 = DeserializerReferencePower(serializer); //WithJumperPower

            var withJumperPowerF1_1550 = DeserializerReferencePower(serializer); //WithJumperPower
            var withJumperPowerF2_1550 = DeserializerReferencePower(serializer); //WithJumperPower

            var fiber2V0 = serializer.GetDouble();
            var fiberV0 = serializer.GetDouble(); //FiberV0
            fiberReference.JumperMethod = (FiberJumperMethod) serializer.GetInt();

            fiberReference.ReferenceResults = new List<FiberReferenceResult>()
            {
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.LowerLambda, FiberWire = FiberWire.Fiber1, Power = withJumperPowerF1_1310,
                    V0 = fiberV0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.LowerLambda, FiberWire = FiberWire.Fiber2, Power = withJumperPowerF2_1310,
                    V0 = fiber2V0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.HigherLambda, FiberWire = FiberWire.Fiber1, Power = withJumperPowerF1_1550,
                    V0 = fiberV0
                },
                new FiberReferenceResult
                {
                    Wavelength = Wavelength.HigherLambda, FiberWire = FiberWire.Fiber2, Power = withJumperPowerF2_1550,
                    V0 = fiber2V0
                }
            };
            return fiberReference;
        }

        /// <summary>
        /// Each power block is an integer, the power, and a correction value. Only the power is
        /// kept.
        /// </summary>
        double DeserializerReferencePower(IRawResultSerializer serializer)
        {
            serializer.GetInt(); //Size
            double withJumperPower = serializer.GetDouble(); //WithJumperPower
            serializer.GetDouble(); //CorrectionFactor
            return withJumperPower;
        }

        /// <summary>
        /// Four direction-1 results, a dropped integer and four direction-2 results are always
        /// read, which keeps the stream aligned. When the configuration is not DEBD, the
        /// direction-2 entries at indices 4 to 7 are removed, so those results hold only direction
        /// 1.
        /// </summary>
        List<FiberLossResult> DeserializeFiberLoss(FiberConfiguration configuration, IRawResultSerializer serializer)
        {
            var lossResult = new List<FiberLossResult>()
            {
                DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber1),
                DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber2),
                DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber1),
                DeserializeFiberLoss(serializer, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber2)
            };
            serializer.GetInt(); //InitWavelengthDirection

            lossResult.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.LowerLambda,
                FiberWire.Fiber1));
            lossResult.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.LowerLambda,
                FiberWire.Fiber2));
            lossResult.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.HigherLambda,
                FiberWire.Fiber1));
            lossResult.Add(DeserializeFiberLoss(serializer, FiberDirection.Direction2, Wavelength.HigherLambda,
                FiberWire.Fiber2));

            if (configuration != FiberConfiguration.DEBD)
                lossResult.RemoveRange(4, 4);

            return lossResult;
        }

        /// <summary>
        /// The initializer order matches the file: result code, total loss, then margin.
        /// </summary>
        FiberLossResult DeserializeFiberLoss(IRawResultSerializer serializer, FiberDirection direction, Wavelength lambda, FiberWire fiber)
        {
            return new FiberLossResult
            {
                FiberDirection = direction,
                Wavelength = lambda,
                FiberWire = fiber,
                Result = (ResultType) serializer.GetInt(), //FiberResult
                Loss = serializer.GetFloat(), //TotalLoss
                Margin = serializer.GetFloat() //FiberMargin
            };
        }

        /// <summary>
        /// A count comes first, followed by that many limit records. A count of zero or less gives
        /// an empty list. Loss values are stored in hundredths, so 350 becomes 3.5. The length
        /// limit is an int from version 230 and a short before it, and both are scaled by 0.01.
        /// </summary>
        List<FiberNetworkLimit> DeserializeNetworkLimits(IRawResultSerializer serializer, TestResult testResult)
        {
            var networkLimits = new List<FiberNetworkLimit>();
            var numberOfNetworkLimits = serializer.GetInt();
            for (int i = 0; i < numberOfNetworkLimits; i++)
            {
                var networkLimit = new FiberNetworkLimit
                {
                    Name = serializer.GetString(),
                    Standard = serializer.GetString(),
                    Speed = serializer.GetString(),
                    PerformanceGrade = (FiberPerformanceGrade) serializer.GetInt(),
                    LossLimit1 = serializer.GetShort() *0.01,
                    LossLimit2 = serializer.GetShort()*0.01
                };
                if (testResult.Version >= 230)
                    networkLimit.LengthLimit = serializer.GetInt()*0.01;
                else
                    networkLimit.LengthLimit = serializer.GetShort() * 0.01;

                networkLimits.Add(networkLimit);
            }

            return networkLimits;
        }

        /// <summary>
        /// Name, standard and grade are present only from version 240. Loss figures are hundredths
        /// stored as shorts, while the connector and splice counts are kept unscaled. The
        /// end-connector count and loss are read only from version 240.
        /// </summary>
        FiberLimit DeserializeFiberLimit(IRawResultSerializer serializer, TestResult testResult)
        {
            var fiberLimit = new FiberLimit();
            if (testResult.Version >= 240)
            {
                fiberLimit.Name = serializer.GetString();
                fiberLimit.Standard = serializer.GetString();
                fiberLimit.PerformanceGrade = (FiberPerformanceGrade) serializer.GetInt();
            }

            fiberLimit.LimitType = (FiberLimitType) serializer.GetInt();
            fiberLimit.Configuration = (FiberConfiguration) serializer.GetInt();
            fiberLimit.TotalLoss1 = serializer.GetShort()*0.01;
            fiberLimit.TotalLoss2 = serializer.GetShort() * 0.01;
            fiberLimit.LossPerKM1 = serializer.GetShort()*0.01;
            fiberLimit.LossPerKM2 = serializer.GetShort() * 0.01;
            fiberLimit.NoConnectors = serializer.GetShort();
            fiberLimit.NoSplices = serializer.GetShort();
            fiberLimit.ConnectorLoss = serializer.GetShort()*0.01;
            fiberLimit.SpliceLoss = serializer.GetShort()*0.01;
            if (testResult.Version >= 240)
            {
                fiberLimit.NoEndConnectors = serializer.GetShort();
                fiberLimit.EndConnectorLoss = serializer.GetShort()*0.01;
            }
            return fiberLimit;
        }

        /// <summary>
        /// A fiber connector is two strings, name first and then manufacturer.
        /// </summary>
        FiberConnector DeserializeFiberConnector(IRawResultSerializer serializer)
        {
            return new FiberConnector
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString()
            };
        }

        /// <summary>
        /// From version 290 two shorts follow the refractive indices. They are read only to keep
        /// the stream aligned.
        /// </summary>
        FiberCable DeserializeFiberCable(IRawResultSerializer serializer, TestResult testResult)
        {
            var fiberCable = new FiberCable
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                PerformanceGrade = (FiberPerformanceGrade) serializer.GetInt(),
                RefractiveIdx1 = serializer.GetDouble(),
                RefractiveIdx2 = serializer.GetDouble()
            };
            if (testResult.Version >= 290)
            {
                serializer.GetShort();
                serializer.GetShort();
            }
            return fiberCable;
        }
        #endregion

        #region Network

        /// <summary>
        /// Three blocks are read, each a connected flag and four pair doubles, tagged Speed_1G,
        /// Speed_100M and Speed_10M with limits OneG, OneHundred and 0. A pair is blanked to null
        /// in all three blocks when the first wire of that pair, at index 0, 2, 4 or 6, lists wire
        /// 10 among its connections. A block is returned only when every bit of its speed is set in
        /// the limit's ConnectionSpeed.
        /// </summary>
        protected List<SNRResult> DeserializeSNRResult(IRawResultSerializer serializer, ValidatorLimit limit, WiremapResult wiremap)
        {
            List<SNRResult> snrResults = new List<SNRResult>();
            SNRResult result10G = new SNRResult();
            SNRResult result5G = new SNRResult();
            SNRResult result2_5G = new SNRResult();

            bool isSkipPairA = wiremap.WireResults[0].ConnectingWires.Contains(10); //WireNum 10 = NC
            bool isSkipPairB = wiremap.WireResults[2].ConnectingWires.Contains(10); //WireNum 10 = NC
            bool isSkipPairC = wiremap.WireResults[4].ConnectingWires.Contains(10); //WireNum 10 = NC
            bool isSkipPairD = wiremap.WireResults[6].ConnectingWires.Contains(10); //WireNum 10 = NC

            result10G.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            result10G.IsConnected = serializer.GetBool();
            result10G.PairA = serializer.GetDouble();
            result10G.PairB = serializer.GetDouble();
            result10G.PairC = serializer.GetDouble();
            result10G.PairD = serializer.GetDouble();
            result10G.Limit = limit.OneG;

            result5G.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            result5G.IsConnected = serializer.GetBool();
            result5G.PairA = serializer.GetDouble();
            result5G.PairB = serializer.GetDouble();
            result5G.PairC = serializer.GetDouble();
            result5G.PairD = serializer.GetDouble();
            result5G.Limit = limit.OneHundred;

            result2_5G.ConnectionSpeed = NetworkConnectionSpeed.Speed_10M;
            result2_5G.IsConnected = serializer.GetBool();
            result2_5G.PairA = serializer.GetDouble();
            result2_5G.PairB = serializer.GetDouble();
            result2_5G.PairC = serializer.GetDouble();
            result2_5G.PairD = serializer.GetDouble();
            result2_5G.Limit = 0;

            if(isSkipPairA)
            {
                result10G.PairA = null;
                result5G.PairA = null;
                result2_5G.PairA = null;
            }
            if (isSkipPairB)
            {
                result10G.PairB = null;
                result5G.PairB = null;
                result2_5G.PairB = null;
            }
            if (isSkipPairC)
            {
                result10G.PairC = null;
                result5G.PairC = null;
                result2_5G.PairC = null;
            }
            if (isSkipPairD)
            {
                result10G.PairD = null;
                result5G.PairD = null;
                result2_5G.PairD = null;
            }

            // All three blocks are always read from the stream. The ConnectionSpeed check only
            // filters which of them appear in the returned list, so the stream position does not
            // depend on the limit.
            if ((limit.ConnectionSpeed & result10G.ConnectionSpeed) == result10G.ConnectionSpeed)
                snrResults.Add(result10G);

            if ((limit.ConnectionSpeed & result5G.ConnectionSpeed) == result5G.ConnectionSpeed)
                snrResults.Add(result5G);

            if ((limit.ConnectionSpeed & result2_5G.ConnectionSpeed) == result2_5G.ConnectionSpeed)
                snrResults.Add(result2_5G);

            return snrResults;
        }

        /// <summary>
        /// Five limit doubles follow the speed mask. From version 270 the PoE flag is read but
        /// dropped for this result type, and the PoE standard is kept.
        /// </summary>
        protected ValidatorLimit DeserializeValidatorLimit(IRawResultSerializer serializer, MVTestResult mvTestResult)
        {

            ValidatorLimit limit = new ValidatorLimit();
            limit.ConnectionSpeed = (NetworkConnectionSpeed)serializer.GetInt();
            limit.TenG = serializer.GetDouble();
            limit.FiveG = serializer.GetDouble();
            limit.TwoFiveG = serializer.GetDouble();
            limit.OneG = serializer.GetDouble();
            limit.OneHundred = serializer.GetDouble();

            if (mvTestResult.TestResult.Version >= 270)
            {
                serializer.GetBool(); //IsPoE
                limit.PoEStandard = (PoEStandard)serializer.GetInt();
            }

            return limit;
        }

        /// <summary>
        /// The layout matches the overload above. Here the PoE flag read from version 270 is stored
        /// on the result.
        /// </summary>
        protected ValidatorLimit DeserializeValidatorLimit(IRawResultSerializer serializer, AQTestResult aqTestResult)
        {
            ValidatorLimit limit = new ValidatorLimit();
            limit.ConnectionSpeed = (NetworkConnectionSpeed)serializer.GetInt();
            limit.TenG = serializer.GetDouble();
            limit.FiveG = serializer.GetDouble();
            limit.TwoFiveG = serializer.GetDouble();
            limit.OneG = serializer.GetDouble();
            limit.OneHundred = serializer.GetDouble();

            if (aqTestResult.TestResult.Version >= 270)
            {
                aqTestResult.IsPoE = serializer.GetBool(); //IsPoE
                limit.PoEStandard = (PoEStandard)serializer.GetInt();
            }

            return limit;
        }

        /// <summary>
        /// There are always exactly eight wires. Each one is a label, a local and a remote fault
        /// distance, and five connection integers, so the connections list always has five entries.
        /// </summary>
        protected WiremapResult DeserializeWiremapResult(IRawResultSerializer serializer)
        {

            WiremapResult wiremapResult =new WiremapResult();
            for (int Idx = 0; Idx < 8; Idx++)
            {
                WireResult wireResult = new WireResult();

                wireResult.Label = serializer.GetString();
                wireResult.LocalFaultDistance = serializer.GetDouble();
                wireResult.RemoteFaultDistance = serializer.GetDouble();
                List<int> connectingWires = new List<int>();
                for (int i = 0; i < 5; i++) // remote all wire, include NC
                {
                    connectingWires.Add(serializer.GetInt());
                }
                wireResult.ConnectingWires = connectingWires;
                wiremapResult.WireResults.Add(wireResult);
            }


            return wiremapResult;
        }

        /// <summary>
        /// The 10G, 5G and 2.5G blocks each carry a flag and four pair doubles, while 1G and 100M
        /// carry only a connected flag. As in the other SNR overload, every block is read and then
        /// filtered by the limit's speed bits.
        /// </summary>
        protected List<SNRResult> DeserializeSNRResult(IRawResultSerializer serializer, ValidatorLimit limit)
        {
            List<SNRResult> snrResults = new List<SNRResult>();
            SNRResult result10G = new SNRResult();
            SNRResult result5G = new SNRResult();
            SNRResult result2_5G = new SNRResult();
            SNRResult result1G = new SNRResult();
            SNRResult result100M = new SNRResult();
            result10G.ConnectionSpeed = NetworkConnectionSpeed.Speed_10G;
            result10G.IsConnected = serializer.GetBool();
            result10G.PairA = serializer.GetDouble();
            result10G.PairB = serializer.GetDouble();
            result10G.PairC = serializer.GetDouble();
            result10G.PairD = serializer.GetDouble();
            result10G.Limit = limit.TenG;

            result5G.ConnectionSpeed = NetworkConnectionSpeed.Speed_5G;
            result5G.IsConnected = serializer.GetBool();
            result5G.PairA = serializer.GetDouble();
            result5G.PairB = serializer.GetDouble();
            result5G.PairC = serializer.GetDouble();
            result5G.PairD = serializer.GetDouble();
            result5G.Limit = limit.FiveG;

            result2_5G.ConnectionSpeed = NetworkConnectionSpeed.Speed_2_5G;
            result2_5G.IsConnected = serializer.GetBool();
            result2_5G.PairA = serializer.GetDouble();
            result2_5G.PairB = serializer.GetDouble();
            result2_5G.PairC = serializer.GetDouble();
            result2_5G.PairD = serializer.GetDouble();
            result2_5G.Limit = limit.TwoFiveG;

            result1G.ConnectionSpeed = NetworkConnectionSpeed.Speed_1G;
            result1G.IsConnected = serializer.GetBool();
            result1G.Limit = limit.OneG;

            result100M.ConnectionSpeed = NetworkConnectionSpeed.Speed_100M;
            result100M.IsConnected = serializer.GetBool();
            result100M.Limit = limit.OneHundred;


            if ((limit.ConnectionSpeed & result10G.ConnectionSpeed) == result10G.ConnectionSpeed)
                snrResults.Add(result10G);

            if ((limit.ConnectionSpeed & result5G.ConnectionSpeed) == result5G.ConnectionSpeed)
                snrResults.Add(result5G);

            if ((limit.ConnectionSpeed & result2_5G.ConnectionSpeed) == result2_5G.ConnectionSpeed)
                snrResults.Add(result2_5G);

            if ((limit.ConnectionSpeed & result1G.ConnectionSpeed) == result1G.ConnectionSpeed)
                snrResults.Add(result1G);

            if ((limit.ConnectionSpeed & result100M.ConnectionSpeed) == result100M.ConnectionSpeed)
                snrResults.Add(result100M);

            return snrResults;
        }

        /// <summary>
        /// The PoE fields are read in the fixed order shown, starting with the detection flag.
        /// </summary>
        protected PoEResult DeserializePoEResult(IRawResultSerializer serializer)
        {
            PoEResult poEResult = new PoEResult();

            poEResult.IsPseDetected = serializer.GetBool();
            poEResult.Standard = (PoEStandard)serializer.GetInt();
            poEResult.PDClass = (PDClass)serializer.GetInt();
            poEResult.CablePairing = (PoECablePairing)serializer.GetInt();
            poEResult.PSEAllocPwr = serializer.GetDouble();
            poEResult.PSEType = (PSEType)serializer.GetInt();
            poEResult.Voltage = serializer.GetDouble();
            poEResult.Current = serializer.GetDouble();
            poEResult.Voltage = serializer.GetDouble();
            poEResult.Power = serializer.GetDouble();

            return poEResult;
        }

        /// <summary>
        /// Five strings and one date are read in initializer order.
        /// </summary>
        protected DeviceInfo DeserializeDeviceInfo(IRawResultSerializer serializer)
        {

            DeviceInfo deviceInfo = new DeviceInfo
            {
                InstrumentType = serializer.GetString(),
                SerialNo = serializer.GetString(),
                SWVersion = serializer.GetString(),
                HWVersion = serializer.GetString(),
                CalibrationDate = serializer.GetDate(),
                CoupledUnit = serializer.GetString(),
            };

            return deviceInfo;
        }

        /// <summary>
        /// Version, ID, serial number and count are read first, and the calibration date follows
        /// from version 360. An ID with no matching ProbeID member is replaced with PROBE_NO_PROBE,
        /// so callers only ever see defined values.
        /// </summary>
        protected ProbeInfo DeserializeProbeInfo(IRawResultSerializer serializer, TestResult testResult)
        {
            ProbeInfo probeInfo = new ProbeInfo
            {
                Version = serializer.GetUShort(),
                ProbeID = (ProbeID)serializer.GetInt(),
                SerialNo = serializer.GetUShort(),
                ProbeCount = serializer.GetUShort()
            };

            if (testResult.Version >= 360)
            {
                probeInfo.CalDate = serializer.GetDate();
            }

            if (!Enum.IsDefined(typeof(ProbeID),probeInfo.ProbeID))
            {
                probeInfo.ProbeID = ProbeID.PROBE_NO_PROBE;
            }

            return probeInfo;
        }

        #endregion
        private byte[] CompressData(byte[] bin)
        {
            using (var msi = new MemoryStream(bin))
            using (var mso = new MemoryStream())
            {
                using (var gs = new DeflateStream(mso, CompressionMode.Compress))
                {
                    msi.CopyTo(gs);
                }

                return mso.ToArray();
            }
        }

        /// <summary>
        /// The first six bytes are removed and the rest is inflated as a raw deflate stream. An
        /// input shorter than six bytes makes RemoveRange throw ArgumentException.
        /// </summary>
        private byte[] DecompressData(byte[] bin)
        {
            List<byte> trimmedBin = new List<byte>();
            trimmedBin.AddRange(bin);

            trimmedBin.RemoveRange(0, 6);

            using (var memoryStreamInput = new MemoryStream(trimmedBin.ToArray()))
            using (var memoryStreamoutput = new MemoryStream())
            {
                using (var deflateStream = new DeflateStream(memoryStreamInput, CompressionMode.Decompress))
                {
                    // The whole inflated payload is buffered in memory so that the BinaryReader
                    // and EnsureAvailable can see its full length and current position.
                    deflateStream.CopyTo(memoryStreamoutput);
                }

                return memoryStreamoutput.ToArray();
            }
        }

		/// <summary>
		/// The whole file is inflated, but only the first integer is read and cast to
		/// ResultVersion. The injected serializer's Reader is replaced along the way, just as in
		/// the first ParseTestResult overload.
		/// </summary>
		public ResultVersion GetResultVersion(string filename)
		{
			using (FileStream fstream = File.Open(filename, FileMode.Open, FileAccess.Read))
			{
				byte[] arrayBin = new byte[fstream.Length];
				fstream.Read(arrayBin, 0, (int)fstream.Length);

				using (BinaryReader reader = new BinaryReader(new MemoryStream(DecompressData(arrayBin))))
				{
					TestResult testResult = new TestResult();
					testResult.UUID = Path.GetFileNameWithoutExtension(filename);
					_serializer.Reader = reader;
					return (ResultVersion)_serializer.GetInt();
				}
			}
		}
	}
}
