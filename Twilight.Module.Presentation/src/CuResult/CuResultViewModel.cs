/*
 * Turns one copper-cable TestResult into bindable properties for a result screen. These cover
 * header fields, a wiremap with one stroke brush per drawn wire, a worst-margin summary per RF
 * measurement, per-pair and pair-to-pair tables for length, delay, delay skew and DC resistance,
 * and one chart view model per RF measurement. SetCuTestResult does all the work in a single pass,
 * and it assigns CuTestResult first because GetRFTypeName reads it while the summary is built.
 * Table rows get their margins from ValidatePairResult and are then filtered by the PairWiseValid
 * and PairComboValid bit masks. The tables are created as new collections on each call, while
 * WiremapStrokes is cleared and refilled in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;
using Twilight.Infrastructure.Models;
using static Twilight.Control.WiremapPresenter;
using Twilight.Module.Core.Models;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Unity;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Presentation.Models;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Infrastructure;

namespace Twilight.Module.Presentation.CuResult
{
    /// <summary>
    /// Prism view model for a single copper test result. Every public property raises
    /// PropertyChanged through BindableBase.SetProperty, which notifies only when the new value
    /// differs from the stored one.
    /// </summary>
    public class CuResultViewModel : BindableBase
    {
        /// <summary>
        /// Used only inside the Parallel.ForEach of SetCuTestResult, to obtain a
        /// CuResultRFViewModel for each RF measurement.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Kept so the shield fault distances can read IsLengthFeet from the settings at the moment
        /// SetCuTestResult runs, not the copy taken in the constructor.
        /// </summary>
        private readonly IAppSettingService _appSetting;
        /// <summary>
        /// Translates the cable's PairType into the drawing mode of the wiremap control. It has
        /// only four entries, so any other PairType makes the lookup in SetCuTestResult throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<PairType, DrawWireType> _pairTypeToDrawType;

        /// <summary>
        /// Takes the container and the settings service by injection. It also copies two display
        /// settings and creates the stroke collection that the view binds to for the whole life of
        /// this instance.
        /// </summary>
        public CuResultViewModel(IUnityContainer container, IAppSettingService appSetting)
        {
            _appSetting = appSetting;
            _container = container;
            // Both settings are copied once. Later changes to appSetting reach these properties
            // only if something outside this class sets them.
            _isLengthFeet = appSetting.IsLengthFeet;
            _showShield = appSetting.ShowShield;
            // Created once and never replaced here. SetCuTestResult clears and refills it, so
            // bindings keep the same collection instance and see only collection-change events.
            _wiremapStrokes = new ObservableCollection<Brush>();
            _pairTypeToDrawType = new Dictionary<PairType, DrawWireType>
            {
                [PairType.Copper4Pairs] = DrawWireType.Copper4Pairs,
                [PairType.Copper2Pairs] = DrawWireType.Copper2Pairs,
                [PairType.Copper1Pair] = DrawWireType.Copper1Pair,
                [PairType.COAXWire] = DrawWireType.COAX,
            };
        }

        /// <summary>
        /// Fills every property from one test result, in this order: header fields, wiremap strokes
        /// and wires, shield data, summary rows, pair tables, and then the RF charts in parallel.
        /// The nested results it reads (CuTestResult, CopperCable, WiremapResult, LengthResult,
        /// DelayResult, DCResistanceResult, RFResults) are used without null checks. Calling it
        /// again replaces the table collections, but a chart property is replaced only when the new
        /// result has an RF result of that type.
        /// </summary>
        public void SetCuTestResult(TestResult testResult)
        {
            // Must come first, because the summary loop calls GetRFTypeName, which reads
            // CuTestResult.IsELTCTL.
            CuTestResult = testResult.CuTestResult;
            // Built as a local and published through the WiremapData property only once wires and
            // shield data are complete, so the view receives one finished object in a single
            // notification.
            WiremapData wiremapData = new WiremapData()
            {
                 WireDatas = new WireDatas()
            };

            Title = testResult.Label;
            // Throws for a PairType other than the four keys of _pairTypeToDrawType.
            DrawType = _pairTypeToDrawType[CuTestResult.PairType];
            // Any nonzero wiremap Result value, after the cast to uint, turns the
            // distance-to-fault display on. A Result of zero hides it.
            ShowDTF = (uint) testResult.CuTestResult.WiremapResult.Result != 0;
            LocalDeviceInfo = testResult.LocalDeviceInfo;
            RemoteDeviceInfo = testResult.RemoteDeviceInfo;
            LocalProbeInfo = testResult.LocalProbeInfo;
            RemoteProbeInfo = testResult.RemoteProbeInfo;
            Operator = testResult.Operator;
            TestTime = testResult.TestTime;
            CableType = CuTestResult.CopperCable.CableType;
            NVP = CuTestResult.CopperCable.NVP;
            CopperLimit = CuTestResult.CopperLimit;
            // Clearing first keeps strokes from a previous call from piling up ahead of the new
            // ones. After this block the list always holds exactly nine brushes.
            WiremapStrokes.Clear();
            // Eight wire colours are added in pairs, and their order depends on the wiring code.
            // T568A gives green, green, orange, orange, blue, blue, brown, brown.
            if (testResult.CuTestResult.WiringCode == WiringCodeType.T568A)
            {
                // Every brush runs vertically from (0.5,0) to (0.5,1), with stops at -0.5, 0.5 and
                // 1.5. Inside the visible 0–1 range, the top and bottom edges are therefore
                // halfway between white and the colour, and the pure colour sits at the centre
                // line.
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
            }
            else if (testResult.CuTestResult.WiringCode == WiringCodeType.AS3089)
            {
                // AS3089 gives orange, orange, green, green, brown, brown, blue, blue, so brown
                // comes before blue here.
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
            }
            else
            {
                // Every other wiring code gives orange, orange, green, green, blue, blue, brown,
                // brown. This differs from AS3089 only in the order of the last two pairs.
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Orange.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Green.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Blue.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
                WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(Brushes.White.Color, -0.5),
                    new GradientStop(Brushes.Brown.Color, 0.5),
                    new GradientStop(Brushes.White.Color, 1.5)
                }, new Point(0.5, 0), new Point(0.5, 1)));
            }
            // The black brush is appended whatever the wiring code, so it is always the ninth
            // entry, after the eight wire colours.
            WiremapStrokes.Add(new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Brushes.White.Color, -0.5),
                new GradientStop(Brushes.Black.Color, 0.5),
                new GradientStop(Brushes.White.Color, 1.5)
            }, new Point(0.5, 0), new Point(0.5, 1)));

            // Copies each wire result into a WireData in the same index order, so wire i of the
            // drawing matches WireResults[i].
            for (int i = 0; i < CuTestResult.WiremapResult.WireResults.Count; i++)
            {
                WireData wireData = new WireData();
                var wiremapWire = CuTestResult.WiremapResult.WireResults[i];

                wireData.Label = wiremapWire.Label;
                wireData.LocalFaultDistance = wiremapWire.LocalFaultDistance;
                wireData.RemoteFaultDistance = wiremapWire.RemoteFaultDistance;
                // Each connecting wire is cast to WireData.Connection through ConvertAll, and the
                // results are appended to the connections list the new WireData already has.
                wireData.WireConnections.AddRange(wiremapWire.ConnectingWires.ConvertAll(x => (WireData.Connection)x));
                wiremapData.WireDatas.Add(wireData);
            }

            // Shield data is read only from results whose TestResult.Version is 290 or higher.
            // Older results get a shield that shows as good and keep the default shield distances.
            if(CuTestResult.TestResult.Version >= 290)
            {
                wiremapData.IsACShieldGood = CuTestResult.WiremapResult.IsACShieldGood;
                // A shield reported as bad is shown as good when ShowShield is off. For example,
                // IsACShieldGood false with ShowShield false becomes true, while with ShowShield
                // true it stays false.
                if (!wiremapData.IsACShieldGood)
                {
                    wiremapData.IsACShieldGood = !ShowShield;
                }

                // Reads the live setting from the service, not the IsLengthFeet property that was
                // copied in the constructor.
                if (!_appSetting.IsLengthFeet)
                {
                    wiremapData.ACShieldLocalDTF = CuTestResult.WiremapResult.ACShieldLocalFaultDistance;
                    wiremapData.ACShieldRemoteDTF = CuTestResult.WiremapResult.ACShieldRemoteFaultDistance;
                }
                else
                {
                    // When feet are selected, both distances are multiplied by
                    // GlobalConstants.M2FT_CONSTANT. Otherwise they are copied unchanged.
                    wiremapData.ACShieldLocalDTF = CuTestResult.WiremapResult.ACShieldLocalFaultDistance * GlobalConstants.M2FT_CONSTANT;
                    wiremapData.ACShieldRemoteDTF = CuTestResult.WiremapResult.ACShieldRemoteFaultDistance * GlobalConstants.M2FT_CONSTANT;
                }
            }
            else
            {
                wiremapData.IsACShieldGood = true;
            }

            

            // Publishing here, after shield data is set, raises a change notification for the
            // wiremap whenever the new object differs from the previous one.
            WiremapData = wiremapData;

            // A fresh collection on every call, so rows from a previous result never remain.
            SummaryWorstMargin = new ObservableCollection<CuSummaryWorstMargin>();
            foreach (RFResult item in CuTestResult.RFResults)
            {
                // Skips results with no limit points, as well as the locator and impedance types,
                // which never get a summary row. Their charts are still built in the
                // Parallel.ForEach below.
                if (item.LimitTotalPts == 0 || item.RFType == RFType.RLLocator 
                    || item.RFType == RFType.NEXTLocator || item.RFType == RFType.ShieldLocator || item.RFType == RFType.Impedance)
                {
                    continue;
                }

                // Ignore data which we don't have data for
                if (item.RFType == RFType.IL && CuTestResult.TestType == CopperTestType.SingleEnded)
                {
                    // SingleEnded tests get no IL summary row, but the IL chart is still built below
                    // if an IL result exists.
                    continue;
                }
                else if ((item.RFType == RFType.NEXT || item.RFType == RFType.PSNEXT || item.RFType == RFType.PSACRN || item.RFType == RFType.ACRN)
                    && CuTestResult.PairComboValid == 0)
                {
                    // PairComboValid zero means no pair-combination bit is set, so no NEXT,
                    // PSNEXT, ACRN or PSACRN summary row is listed.
                    continue;
                }
                else if ((item.RFType == RFType.ACRF || item.RFType == RFType.PSACRF) && CuTestResult.PairComboACRFValid == 0) 
                {
                    // The ACRF rows use their own validity mask, PairComboACRFValid, and are
                    // dropped only when it is zero.
                    continue;
                }
                else if ((item.RFType == RFType.ELTCTL || item.RFType == RFType.TCL)
                    && (CuTestResult.PairType == PairType.COAXWire || CuTestResult.TestType == CopperTestType.SingleEndedTerminated))
                {
                    // TCL and ELTCTL rows are left out for COAXWire cables and for SingleEndedTerminated
                    // tests.
                    continue;
                }

                // The initial zero is always overwritten, because one of the three branches below
                // runs for every remaining type.
                double? worstValue = 0;
                if (item.RFType == RFType.NEXT || item.RFType == RFType.ACRN)
                {
                    // NEXT and ACRN are read per pair combination, with a count argument of 6, the
                    // same number as the PairComboFlag combinations listed further down. The
                    // entries are sorted ascending by Value.Item2, and the last one, which has the
                    // largest Item2, becomes the shown value.
                    worstValue = item.GetWorstValueData<PairCombo>(false, 6).OrderBy(data => data.Value.Item2).LastOrDefault().Value.Item2;
                }
                else if (item.RFType == RFType.ACRF)
                {
                    // ACRF uses its own combination type and a count argument of 12. The largest
                    // Item2 is picked the same way as for NEXT.
                    worstValue = item.GetWorstValueData<PairComboACRF>(false, 12).OrderBy(data => data.Value.Item2).LastOrDefault().Value.Item2;
                }
                else
                {
                    // Every other type in the summary, including IL, RL, PSNEXT, PSACRN, PSACRF,
                    // TCL and ELTCTL, is read per pair with a count argument of 4, the number of
                    // PairWiseFlag pairs.
                    worstValue = item.GetWorstValueData<PairWise>(false, 4).OrderBy(data => data.Value.Item2).LastOrDefault().Value.Item2;
                }
                // The margin comes straight from the RF result's WorstMargin and is not
                // recalculated with ValidatePairResult. The name comes from GetRFTypeName, which
                // makes ELTCTL appear as ELTCTL or TCTL.
                CuSummaryWorstMargin summary = new CuSummaryWorstMargin()
                {
                    Name = GetRFTypeName(item.RFType),
                    Result = item.Result,
                    Margin = item.WorstMargin,
                    Value = worstValue
                };
                SummaryWorstMargin.Add(summary);
            }

            // For Length
            var r12 = new CuPairResult
            {
                Name = "12",
                Data = CuTestResult.LengthResult.Data12,
                Limit = CuTestResult.LengthResult.Limit12,
                Result = CuTestResult.LengthResult.ResultData12
            };

            var r36 = new CuPairResult
            {
                Name = "36",
                Data = CuTestResult.LengthResult.Data36,
                Limit = CuTestResult.LengthResult.Limit36,
                Result = CuTestResult.LengthResult.ResultData36
            };

            var r45 = new CuPairResult
            {
                Name = "45",
                Data = CuTestResult.LengthResult.Data45,
                Limit = CuTestResult.LengthResult.Limit45,
                Result = CuTestResult.LengthResult.ResultData45
            };

            var r78 = new CuPairResult
            {
                Name = "78",
                Data = CuTestResult.LengthResult.Data78,
                Limit = CuTestResult.LengthResult.Limit78,
                Result = CuTestResult.LengthResult.ResultData78
            };

            r12.Result = CuTestResult.LengthResult.ResultData12;
            r36.Result = CuTestResult.LengthResult.ResultData36;
            r45.Result = CuTestResult.LengthResult.ResultData45;
            r78.Result = CuTestResult.LengthResult.ResultData78;
            // Length rows are never passed to ValidatePairResult, so their Margin keeps whatever
            // CuPairResult sets when it is constructed.
            LengthResult = new ObservableCollection<CuPairResult>();
            // Each row is added only if its pair's bit is set in PairWiseValid, and rows always
            // keep the order 12, 36, 45, 78. For example, a mask with only PAIR_12 and PAIR_45 set
            // gives two rows, 12 then 45.
            if((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_12) == PairWiseFlag.PAIR_12)
            {
                LengthResult.Add(r12);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_36) == PairWiseFlag.PAIR_36)
            {
                LengthResult.Add(r36);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_45) == PairWiseFlag.PAIR_45)
            {
                LengthResult.Add(r45);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_78) == PairWiseFlag.PAIR_78)
            {
                LengthResult.Add(r78);
            }

            // Copied as stored, with no feet conversion, unlike the shield fault distances above.
            OverallLength = CuTestResult.LengthResult.OverallLength;
            LengthOverallResult = CuTestResult.LengthResult.Result;

            // For Delay
            r12 = new CuPairResult
            {
                Name = "12",
                Data = CuTestResult.DelayResult.Data12,
                Limit = CuTestResult.DelayResult.Limit12,
                Result = CuTestResult.DelayResult.ResultData12
            };

            r36 = new CuPairResult
            {
                Name = "36",
                Data = CuTestResult.DelayResult.Data36,
                Limit = CuTestResult.DelayResult.Limit36,
                Result = CuTestResult.DelayResult.ResultData36
            };

            r45 = new CuPairResult
            {
                Name = "45",
                Data = CuTestResult.DelayResult.Data45,
                Limit = CuTestResult.DelayResult.Limit45,
                Result = CuTestResult.DelayResult.ResultData45
            };

            r78 = new CuPairResult
            {
                Name = "78",
                Data = CuTestResult.DelayResult.Data78,
                Limit = CuTestResult.DelayResult.Limit78,
                Result = CuTestResult.DelayResult.ResultData78
            };

            // Computes Margin = Limit − Data for all four delay rows before filtering, so rows
            // that are filtered out still get a margin.
            ValidatePairResult(r12, r36, r45, r78);

            // Result is assigned again after the margin pass, so each row ends with the value
            // stored in DelayResult, whatever happens while ValidatePairResult runs.
            r12.Result = CuTestResult.DelayResult.ResultData12;
            r36.Result = CuTestResult.DelayResult.ResultData36;
            r45.Result = CuTestResult.DelayResult.ResultData45;
            r78.Result = CuTestResult.DelayResult.ResultData78;

            // The same PairWiseValid filter as the length table, so both tables list the same
            // pairs.
            DelayResult = new ObservableCollection<CuPairResult>();
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_12) == PairWiseFlag.PAIR_12)
            {
                DelayResult.Add(r12);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_36) == PairWiseFlag.PAIR_36)
            {
                DelayResult.Add(r36);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_45) == PairWiseFlag.PAIR_45)
            {
                DelayResult.Add(r45);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_78) == PairWiseFlag.PAIR_78)
            {
                DelayResult.Add(r78);
            }

            // For Delay Skew
            r12 = new CuPairResult
            {
                Name = "12",
                Data = CuTestResult.DelayResult.DelaySkew12,
                Limit = CuTestResult.DelayResult.LimitDelaySkew,
                Result = CuTestResult.DelayResult.ResultDelaySkew12
            };

            // All four skew rows share LimitDelaySkew, so their margins differ only by each pair's
            // measured skew.
            r36 = new CuPairResult
            {
                Name = "36",
                Data = CuTestResult.DelayResult.DelaySkew36,
                Limit = CuTestResult.DelayResult.LimitDelaySkew,
                Result = CuTestResult.DelayResult.ResultDelaySkew36
            };

            r45 = new CuPairResult
            {
                Name = "45",
                Data = CuTestResult.DelayResult.DelaySkew45,
                Limit = CuTestResult.DelayResult.LimitDelaySkew,
                Result = CuTestResult.DelayResult.ResultDelaySkew45
            };

            r78 = new CuPairResult
            {
                Name = "78",
                Data = CuTestResult.DelayResult.DelaySkew78,
                Limit = CuTestResult.DelayResult.LimitDelaySkew,
                Result = CuTestResult.DelayResult.ResultDelaySkew78
            };

            // Margins for the skew rows. With a limit of 50 and a skew of 12, for example, the
            // margin is 38.
            ValidatePairResult(r12, r36, r45, r78);

            r12.Result = CuTestResult.DelayResult.ResultDelaySkew12;
            r36.Result = CuTestResult.DelayResult.ResultDelaySkew36;
            r45.Result = CuTestResult.DelayResult.ResultDelaySkew45;
            r78.Result = CuTestResult.DelayResult.ResultDelaySkew78;

            // Filtered per pair exactly like the length and delay tables.
            DelaySkewResult = new ObservableCollection<CuPairResult>();
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_12) == PairWiseFlag.PAIR_12)
            {
                DelaySkewResult.Add(r12);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_36) == PairWiseFlag.PAIR_36)
            {
                DelaySkewResult.Add(r36);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_45) == PairWiseFlag.PAIR_45)
            {
                DelaySkewResult.Add(r45);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_78) == PairWiseFlag.PAIR_78)
            {
                DelaySkewResult.Add(r78);
            }

            // The loop-resistance rows use a separate limit for each pair. Unlike the delay rows,
            // their Result is not assigned again after ValidatePairResult.
            r12 = new CuPairResult
            {
                Name = "12",
                Data = CuTestResult.DCResistanceResult.LR12,
                Limit = CuTestResult.DCResistanceResult.LimitLR12,
                Result = CuTestResult.DCResistanceResult.ResultLR12
            };

            r36 = new CuPairResult
            {
                Name = "36",
                Data = CuTestResult.DCResistanceResult.LR36,
                Limit = CuTestResult.DCResistanceResult.LimitLR36,
                Result = CuTestResult.DCResistanceResult.ResultLR36
            };

            r45 = new CuPairResult
            {
                Name = "45",
                Data = CuTestResult.DCResistanceResult.LR45,
                Limit = CuTestResult.DCResistanceResult.LimitLR45,
                Result = CuTestResult.DCResistanceResult.ResultLR45
            };

            r78 = new CuPairResult
            {
                Name = "78",
                Data = CuTestResult.DCResistanceResult.LR78,
                Limit = CuTestResult.DCResistanceResult.LimitLR78,
                Result = CuTestResult.DCResistanceResult.ResultLR78
            };

            ValidatePairResult(r12, r36, r45, r78);

            // A new collection on every call, filtered by the same PairWiseValid bits.
            LoopResistanceResult = new ObservableCollection<CuPairResult>();
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_12) == PairWiseFlag.PAIR_12)
            {
                LoopResistanceResult.Add(r12);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_36) == PairWiseFlag.PAIR_36)
            {
                LoopResistanceResult.Add(r36);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_45) == PairWiseFlag.PAIR_45)
            {
                LoopResistanceResult.Add(r45);
            }
            if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_78) == PairWiseFlag.PAIR_78)
            {
                LoopResistanceResult.Add(r78);
            }

            // The overall verdict for DC resistance is taken as stored, independent of which
            // per-pair rows are shown.
            ResistanceResult = CuTestResult.DCResistanceResult.Result;

            // Per-pair unbalance rows are built only outside SingleEndedTerminated tests, and only when some
            // pair combination is valid. Otherwise UnbalanceDCResistanceResult is not assigned in
            // this call, so on a fresh instance it stays null.
            if (CuTestResult.TestType != CopperTestType.SingleEndedTerminated && CuTestResult.PairComboValid != 0)
            {
                r12 = new CuPairResult
                {
                    Name = "12",
                    Data = CuTestResult.DCResistanceResult.UB12,
                    Limit = CuTestResult.DCResistanceResult.LimitUB12,
                    Result = CuTestResult.DCResistanceResult.ResultUB12
                };

                r36 = new CuPairResult
                {
                    Name = "36",
                    Data = CuTestResult.DCResistanceResult.UB36,
                    Limit = CuTestResult.DCResistanceResult.LimitUB36,
                    Result = CuTestResult.DCResistanceResult.ResultUB36
                };

                r45 = new CuPairResult
                {
                    Name = "45",
                    Data = CuTestResult.DCResistanceResult.UB45,
                    Limit = CuTestResult.DCResistanceResult.LimitUB45,
                    Result = CuTestResult.DCResistanceResult.ResultUB45
                };

                r78 = new CuPairResult
                {
                    Name = "78",
                    Data = CuTestResult.DCResistanceResult.UB78,
                    Limit = CuTestResult.DCResistanceResult.LimitUB78,
                    Result = CuTestResult.DCResistanceResult.ResultUB78
                };

                // Margins are computed only for the unbalance rows built inside this branch.
                ValidatePairResult(r12, r36, r45, r78);

                UnbalanceDCResistanceResult = new ObservableCollection<CuPairResult>();
                if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_12) == PairWiseFlag.PAIR_12)
                {
                    UnbalanceDCResistanceResult.Add(r12);
                }
                if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_36) == PairWiseFlag.PAIR_36)
                {
                    UnbalanceDCResistanceResult.Add(r36);
                }
                if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_45) == PairWiseFlag.PAIR_45)
                {
                    UnbalanceDCResistanceResult.Add(r45);
                }
                if ((CuTestResult.PairWiseValid & PairWiseFlag.PAIR_78) == PairWiseFlag.PAIR_78)
                {
                    UnbalanceDCResistanceResult.Add(r78);
                }
            }
            
            // Pair-to-pair unbalance rows are built for every test type, and all six share
            // LimitUBP2P. Each row is shown only if its combination flag is set in PairComboValid;
            // for example, PAIR_1236 controls the 12-36 row.
            var r12v36 = new CuPairResult
            {
                Name = "12-36",
                Data = CuTestResult.DCResistanceResult.UB1236,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB1236
            };

            var r12v45 = new CuPairResult
            {
                Name = "12-45",
                Data = CuTestResult.DCResistanceResult.UB1245,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB1245
            };

            var r12v78 = new CuPairResult
            {
                Name = "12-78",
                Data = CuTestResult.DCResistanceResult.UB1278,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB1278
            };

            var r36v45 = new CuPairResult
            {
                Name = "36-45",
                Data = CuTestResult.DCResistanceResult.UB3645,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB3645
            };

            var r36v78 = new CuPairResult
            {
                Name = "36-78",
                Data = CuTestResult.DCResistanceResult.UB3678,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB3678
            };

            var r45v78 = new CuPairResult
            {
                Name = "45-78",
                Data = CuTestResult.DCResistanceResult.UB4578,
                Limit = CuTestResult.DCResistanceResult.LimitUBP2P,
                Result = CuTestResult.DCResistanceResult.ResultUB4578
            };

            // All six pair-to-pair rows share LimitUBP2P, so with a limit of 0.2, a row whose Data
            // is 0.05 gets a margin of 0.15.
            ValidatePairResult(r12v36, r12v45, r12v78, r36v45, r36v78, r45v78);

            // Unlike the per-pair tables, this one is filtered by PairComboValid and not by
            // PairWiseValid.
            UnbalanceP2PDCResistanceResult = new ObservableCollection<CuPairResult>();
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_1236) == PairComboFlag.PAIR_1236)
            {
                UnbalanceP2PDCResistanceResult.Add(r12v36);
            }
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_1245) == PairComboFlag.PAIR_1245)
            {
                UnbalanceP2PDCResistanceResult.Add(r12v45);
            }
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_1278) == PairComboFlag.PAIR_1278)
            {
                UnbalanceP2PDCResistanceResult.Add(r12v78);
            }
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_3645) == PairComboFlag.PAIR_3645)
            {
                UnbalanceP2PDCResistanceResult.Add(r36v45);
            }
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_3678) == PairComboFlag.PAIR_3678)
            {
                UnbalanceP2PDCResistanceResult.Add(r36v78);
            }
            if ((CuTestResult.PairComboValid & PairComboFlag.PAIR_4578) == PairComboFlag.PAIR_4578)
            {
                UnbalanceP2PDCResistanceResult.Add(r45v78);
            }

            // Runs one iteration per RF result on thread-pool threads and returns only when all of
            // them have finished. Each case writes its own property, so two RF results of the same
            // type would race, and whichever finishes last would stay assigned. RF types that this
            // result lacks leave their chart property as an earlier call left it.
            Parallel.ForEach(testResult.CuTestResult.RFResults, item =>
            {
                switch (item.RFType)
                {
                    case RFType.IL:
                        {
                            ILViewModel = _container.Resolve<CuResultRFViewModel>();
                            ILViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.RL:
                        {
                            RLViewModel = _container.Resolve<CuResultRFViewModel>();
                            RLViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.NEXT:
                        {
                            NEXTViewModel = _container.Resolve<CuResultRFViewModel>();
                            NEXTViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.ACRF:
                        {
                            ACRFViewModel = _container.Resolve<CuResultRFViewModel>();
                            ACRFViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.ACRN:
                        {
                            ACRNViewModel = _container.Resolve<CuResultRFViewModel>();
                            ACRNViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.PSNEXT:
                        {
                            PSNEXTViewModel = _container.Resolve<CuResultRFViewModel>();
                            PSNEXTViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.PSACRF:
                        {
                            // The PSACRF chart view model is always assigned. When the test
                            // options include RemovePsAcrFValidation, though, no plot is set on
                            // it, so the chart stays as the container handed it out.
                            PSACRFViewModel = _container.Resolve<CuResultRFViewModel>();
                            if(!item.CuTestResult.TestOptions.HasFlag(CopperTestOptions.RemovePsAcrFValidation))
                            {
                                PSACRFViewModel.SetPlotResult(item);
                            }
                        }
                        break;
                    case RFType.PSACRN:
                        {
                            PSACRNViewModel = _container.Resolve<CuResultRFViewModel>();
                            PSACRNViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.TCL:
                        {
                            TCLViewModel = _container.Resolve<CuResultRFViewModel>();
                            TCLViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.ELTCTL:
                        {
                            ELTCTLViewModel = _container.Resolve<CuResultRFViewModel>();
                            ELTCTLViewModel.SetPlotResult(item);
                        }
                        break;
                    // The locator types get a chart here even though the summary loop leaves them
                    // out.
                    case RFType.RLLocator:
                        {
                            RLLocatorViewModel = _container.Resolve<CuResultRFViewModel>();
                            RLLocatorViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.NEXTLocator:
                        {
                            NEXTLocatorViewModel = _container.Resolve<CuResultRFViewModel>();
                            NEXTLocatorViewModel.SetPlotResult(item);
                        }
                        break;
                    case RFType.ShieldLocator:
                        {
                            ShieldLocatorViewModel = _container.Resolve<CuResultRFViewModel>();
                            ShieldLocatorViewModel.SetPlotResult(item);
                        }
                        break;
                    // Impedance has a chart but no summary row, and GetRFTypeName has no name for
                    // it.
                    case RFType.Impedance:
                        {
                            ImpedanceViewModel = _container.Resolve<CuResultRFViewModel>();
                            ImpedanceViewModel.SetPlotResult(item);
                        }
                        break;
                }
            });

            CuTestResult = testResult.CuTestResult;
        }

        /// <summary>
        /// Sets Margin to Limit minus Data on every item passed in, in place, without filtering.
        /// For example, Limit 20 with Data 17.5 gives 2.5, and Data 22 gives −2.
        /// </summary>
        private void ValidatePairResult(params IResultValidation[] pairs)
        {
            foreach (var item in pairs)
            {
                var data = item.Limit - item.Data;
                item.Margin = data;
            }
        }

        /// <summary>
        /// Maps an RF type to its display text from Resources. It depends on CuTestResult already
        /// being set, because of the ELTCTL case.
        /// </summary>
        private string GetRFTypeName(RFType rFType)
        {
            switch (rFType)
            {
                case RFType.IL:
                    return Resources.IL;
                case RFType.RL:
                    return Resources.RL;
                case RFType.NEXT:
                    return Resources.NEXT;
                case RFType.ACRF:
                    return Resources.ACRF;
                case RFType.ACRN:
                    return Resources.ACRN;
                case RFType.PSNEXT:
                    return Resources.PSNEXT;
                case RFType.PSACRF:
                    return Resources.PSACRF;
                case RFType.PSACRN:
                    return Resources.PSACRN;
                case RFType.TCL:
                    return Resources.TCL;
                case RFType.ELTCTL:
                    {
                        // One RFType covers both labels, and the result's IsELTCTL flag decides
                        // which label is shown.
                        if (CuTestResult.IsELTCTL)
                        {
                            return Resources.ELTCTL;
                        }
                        else
                        {
                            return Resources.TCTL;
                        }
                    }                    
                case RFType.NEXTLocator:
                    return Resources.NEXTLocator;
                case RFType.RLLocator:
                    return Resources.RLLocator;
                case RFType.ShieldLocator:
                    return Resources.ShieldLocator;
                // Impedance, along with any other unlisted type, gets an empty name. The summary
                // loop already skips Impedance, so this affects only callers of other types.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The overall length verdict, copied from LengthResult.Result independent of the per-pair
        /// rows.
        /// </summary>
        private ResultType _lengthOvarallResult;
        public ResultType LengthOverallResult
        {
            get
            {
                return _lengthOvarallResult;
            }
            set
            {
                SetProperty(ref _lengthOvarallResult, value);
            }
        }

        private ResultType _resistanceResult;
        public ResultType ResistanceResult
        {
            get
            {
                return _resistanceResult;
            }
            set
            {
                SetProperty(ref _resistanceResult, value);
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Replaced with a new object on every call, never changed in place by this class.
        /// </summary>
        private WiremapData _wiremapData;
        public WiremapData WiremapData
        {
            get { return _wiremapData; }
            set {
                SetProperty(ref _wiremapData, value); 
            }
        }

        private DrawWireType _drawType;
        public DrawWireType DrawType
        {
            get { return _drawType; }
            set { SetProperty(ref _drawType, value); }
        }

        /// <summary>
        /// Set from the wiremap Result in SetCuTestResult, and true for any nonzero value.
        /// </summary>
        private bool _showDTF;
        public bool ShowDTF
        {
            get { return _showDTF; }
            set { SetProperty(ref _showDTF, value); }
        }

        /// <summary>
        /// Copied from the settings in the constructor. SetCuTestResult reads it to decide whether
        /// a bad AC shield is shown as bad.
        /// </summary>
        private bool _showShield;
        public bool ShowShield
        {
            get { return _showShield; }
            set { SetProperty(ref _showShield, value); }
        }

        /// <summary>
        /// Assigned at the start and again at the end of SetCuTestResult. GetRFTypeName reads
        /// IsELTCTL from it.
        /// </summary>
        private CuTestResult _cuTestResult;
        public CuTestResult CuTestResult
        {
            get { return _cuTestResult; }
            set { SetProperty(ref _cuTestResult, value); }
        }

        /// <summary>
        /// Holds one row for each RF result that passes the filters in SetCuTestResult, in the
        /// order of CuTestResult.RFResults.
        /// </summary>
        private ObservableCollection<CuSummaryWorstMargin> _summaryWorstMargin;
        public ObservableCollection<CuSummaryWorstMargin> SummaryWorstMargin
        {
            get { return _summaryWorstMargin; }
            set { SetProperty(ref _summaryWorstMargin, value); }
        }

        /// <summary>
        /// The overall length in the units stored in the result, since SetCuTestResult applies no
        /// conversion.
        /// </summary>
        private double _overallLength;
        public double OverallLength
        {
            get
            {
                return _overallLength;
            }
            set
            {
                SetProperty(ref _overallLength, value);
            }
        }

        /// <summary>
        /// Rows for the valid pairs only, in the order 12, 36, 45, 78. Their Margin is not computed
        /// in this class.
        /// </summary>
        private ObservableCollection<CuPairResult> _LengthResult;
        public ObservableCollection<CuPairResult> LengthResult
        {
            get
            {
                return _LengthResult;
            }
            set
            {
                SetProperty(ref _LengthResult, value);
            }
        }

        private ObservableCollection<CuPairResult> _delayResult;
        public ObservableCollection<CuPairResult> DelayResult
        {
            get
            {
                return _delayResult;
            }
            set
            {
                SetProperty(ref _delayResult, value);
            }
        }

        private ObservableCollection<CuPairResult> _delaySkewResult;
        public ObservableCollection<CuPairResult> DelaySkewResult
        {
            get
            {
                return _delaySkewResult;
            }
            set
            {
                SetProperty(ref _delaySkewResult, value);
            }
        }

        private ObservableCollection<CuPairResult> _loopResistanceResult;
        public ObservableCollection<CuPairResult> LoopResistanceResult
        {
            get
            {
                return _loopResistanceResult;
            }
            set
            {
                SetProperty(ref _loopResistanceResult, value);
            }
        }

        /// <summary>
        /// Assigned only when the test is not SingleEndedTerminated and PairComboValid is nonzero.
        /// Otherwise a call leaves the previous value, which is null on a fresh instance.
        /// </summary>
        private ObservableCollection<CuPairResult> _unbalanceDCResistanceResult;
        public ObservableCollection<CuPairResult> UnbalanceDCResistanceResult
        {
            get
            {
                return _unbalanceDCResistanceResult;
            }
            set
            {
                SetProperty(ref _unbalanceDCResistanceResult, value);
            }
        }

        /// <summary>
        /// Up to six pair-to-pair rows, one for each PairComboFlag bit that is set.
        /// </summary>
        private ObservableCollection<CuPairResult> _unbalanceP2PDCResistanceResult;
        public ObservableCollection<CuPairResult> UnbalanceP2PDCResistanceResult
        {
            get
            {
                return _unbalanceP2PDCResistanceResult;
            }
            set
            {
                SetProperty(ref _unbalanceP2PDCResistanceResult, value);
            }
        }

        /// <summary>
        /// Like the other chart properties below, it is assigned from a worker thread inside
        /// Parallel.ForEach, so PropertyChanged for it is raised on that thread.
        /// </summary>
        private CuResultRFViewModel _ilViewModel;
        public CuResultRFViewModel ILViewModel
        {
            get
            {
                return _ilViewModel;
            }
            set
            {
                SetProperty(ref _ilViewModel, value);
            }
        }

        private CuResultRFViewModel _rlViewModel;
        public CuResultRFViewModel RLViewModel
        {
            get
            {
                return _rlViewModel;
            }
            set
            {
                SetProperty(ref _rlViewModel, value);
            }
        }

        private CuResultRFViewModel _nextViewModel;
        public CuResultRFViewModel NEXTViewModel
        {
            get
            {
                return _nextViewModel;
            }
            set
            {
                SetProperty(ref _nextViewModel, value);
            }
        }

        private CuResultRFViewModel _acrfViewModel;
        public CuResultRFViewModel ACRFViewModel
        {
            get
            {
                return _acrfViewModel;
            }
            set
            {
                SetProperty(ref _acrfViewModel, value);
            }
        }

        private CuResultRFViewModel _acrnViewModel;
        public CuResultRFViewModel ACRNViewModel
        {
            get
            {
                return _acrnViewModel;
            }
            set
            {
                SetProperty(ref _acrnViewModel, value);
            }
        }

        private CuResultRFViewModel _psnextViewModel;
        public CuResultRFViewModel PSNEXTViewModel
        {
            get
            {
                return _psnextViewModel;
            }
            set
            {
                SetProperty(ref _psnextViewModel, value);
            }
        }

        /// <summary>
        /// May hold a view model with no plot set, when the test options include
        /// RemovePsAcrFValidation.
        /// </summary>
        private CuResultRFViewModel _psacrfViewModel;
        public CuResultRFViewModel PSACRFViewModel
        {
            get
            {
                return _psacrfViewModel;
            }
            set
            {
                SetProperty(ref _psacrfViewModel, value);
            }
        }

        private CuResultRFViewModel _psacrnViewModel;
        public CuResultRFViewModel PSACRNViewModel
        {
            get
            {
                return _psacrnViewModel;
            }
            set
            {
                SetProperty(ref _psacrnViewModel, value);
            }
        }

        private CuResultRFViewModel _tclViewModel;
        public CuResultRFViewModel TCLViewModel
        {
            get
            {
                return _tclViewModel;
            }
            set
            {
                SetProperty(ref _tclViewModel, value);
            }
        }

        private CuResultRFViewModel _eltctlViewModel;
        public CuResultRFViewModel ELTCTLViewModel
        {
            get
            {
                return _eltctlViewModel;
            }
            set
            {
                SetProperty(ref _eltctlViewModel, value);
            }
        }

        private CuResultRFViewModel _rlLocatorViewModel;
        public CuResultRFViewModel RLLocatorViewModel
        {
            get
            {
                return _rlLocatorViewModel;
            }
            set
            {
                SetProperty(ref _rlLocatorViewModel, value);
            }
        }

        private CuResultRFViewModel _nextLocatorViewModel;
        public CuResultRFViewModel NEXTLocatorViewModel
        {
            get
            {
                return _nextLocatorViewModel;
            }
            set
            {
                SetProperty(ref _nextLocatorViewModel, value);
            }
        }

        private CuResultRFViewModel _shieldLocatorViewModel;
        public CuResultRFViewModel ShieldLocatorViewModel
        {
            get
            {
                return _shieldLocatorViewModel;
            }
            set
            {
                SetProperty(ref _shieldLocatorViewModel, value);
            }
        }

        /// <summary>
        /// Has a chart only. Impedance results produce no summary row.
        /// </summary>
        private CuResultRFViewModel _impedanceViewModel;
        public CuResultRFViewModel ImpedanceViewModel
        {
            get
            {
                return _impedanceViewModel;
            }
            set
            {
                SetProperty(ref _impedanceViewModel, value);
            }
        }

        /// <summary>
        /// Initialized from the settings in the constructor. The shield distance conversion in
        /// SetCuTestResult reads the settings service directly instead of this property.
        /// </summary>
        private bool _isLengthFeet;
        public bool IsLengthFeet
        {
            get
            {
                return _isLengthFeet;
            }
            set
            {
                SetProperty(ref _isLengthFeet, value);
            }
        }

        /// <summary>
        /// The nine stroke brushes for the wiremap: eight wire colours ordered by wiring code, then
        /// black.
        /// </summary>
        private ObservableCollection<Brush> _wiremapStrokes;
        public ObservableCollection<Brush> WiremapStrokes
        {
            get
            {
                return _wiremapStrokes;
            }
            set
            {
                SetProperty(ref _wiremapStrokes, value);
            }
        }

        /// <summary>
        /// This and the header properties below are copied as-is from the TestResult, with no
        /// conversion or validation.
        /// </summary>
        private DeviceInfo _localDeviceInfo;
        public DeviceInfo LocalDeviceInfo
        {
            get
            {
                return _localDeviceInfo;
            }
            set
            {
                SetProperty(ref _localDeviceInfo, value);
            }
        }

        private DeviceInfo _remoteDeviceInfo;
        public DeviceInfo RemoteDeviceInfo
        {
            get
            {
                return _remoteDeviceInfo;
            }
            set
            {
                SetProperty(ref _remoteDeviceInfo, value);
            }
        }

        private ProbeInfo _localProbeInfo;
        public ProbeInfo LocalProbeInfo
        {
            get
            {
                return _localProbeInfo;
            }
            set
            {
                SetProperty(ref _localProbeInfo, value);
            }
        }

        private ProbeInfo _remoteProbeInfo;
        public ProbeInfo RemoteProbeInfo
        {
            get
            {
                return _remoteProbeInfo;
            }
            set
            {
                SetProperty(ref _remoteProbeInfo, value);
            }
        }

        private string _operator;
        public string Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                SetProperty(ref _operator, value);
            }
        }

        private DateTime _testTime;
        public DateTime TestTime
        {
            get
            {
                return _testTime;
            }
            set
            {
                SetProperty(ref _testTime, value);
            }
        }

        /// <summary>
        /// Taken from CuTestResult.CopperCable, the same object that supplies NVP.
        /// </summary>
        private CopperCableType _cableType;
        public CopperCableType CableType
        {
            get
            {
                return _cableType;
            }
            set
            {
                SetProperty(ref _cableType, value);
            }
        }

        private CopperLimit _copperLimit;
        public CopperLimit CopperLimit
        {
            get
            {
                return _copperLimit;
            }
            set
            {
                SetProperty(ref _copperLimit, value);
            }
        }

        /// <summary>
        /// Copied from the cable settings stored in the result, not computed from length or delay.
        /// </summary>
        private double _nvp;
        public double NVP
        {
            get
            {
                return _nvp;
            }
            set
            {
                SetProperty(ref _nvp, value);
            }
        }
    }
}
