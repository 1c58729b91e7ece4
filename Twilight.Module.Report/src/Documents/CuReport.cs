/*
 * Builds the copper-cable test report page in a MigraDoc document from the current TestResult. The
 * page has a header table of test and device details, then a parameter table beside a wiremap
 * image, then an RF parameter table of worst margins and worst values, then a grid of RF charts,
 * and finally a line of supported network speeds. CreateContent drives all of it in a fixed order.
 * Each table-creating method stores its table in a field, and the insert and process methods then
 * append rows to whatever table that field holds, so a table must be created before rows are added
 * to it. Pair and pair-combination bit flags on the copper result decide which pairs are listed,
 * compared and plotted. Charts are either native MigraDoc charts or JPEG images drawn with the
 * WinForms charting control, chosen by the full-report setting.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using MigraDocCore.DocumentObjectModel.Tables;
using Twilight.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using Twilight.Infrastructure.Extensions;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Infrastructure.Converters;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models;
using Twilight.Infrastructure.Models;
using Twilight.Module.Report.Services;
using Twilight.Module.Report;
using Charting = System.Windows.Forms.DataVisualization.Charting;
using Twilight.Module.Report.Models;
using Twilight.Module.Presentation.Models;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    /// <summary>
    /// Report page for one copper result. The table fields below are replaced each time their
    /// creating method runs, so every row-adding call writes into the most recently created table
    /// of its kind. CreateContent returns the instance itself as the IPDFPage.
    /// </summary>
    public class CuReport : Documents.TestResultTemplate, IPDFPage
    {
        /// <summary>
        /// Renderer for the wiremap picture. SetWiremapImg hands it the converted wire data and a
        /// few flags, and uses the value it returns as the path of an image file to place in the
        /// parameter section.
        /// </summary>
        private readonly IWiremapDrawing _wiremap;

        private Table _pairResultTable;
        private Table _worstMarginTable;
        /// <summary>
        /// Target of InsertParameterTable. SetParameterTable assigns it to the nested table in the
        /// left cell of the parameter section, so parameter rows can only be inserted after that
        /// call.
        /// </summary>
        private Table _parameterTable;
        /// <summary>
        /// Target of InsertRFParameterTable and SetTableEdge. It is built with 18 columns for local
        /// and remote data, or with 10 columns for NSA instruments. The insert overload that is
        /// used must match that width, because the six-argument form writes cells up to index 17.
        /// </summary>
        private Table _rfParameterTable;
        /// <summary>
        /// Three-column grid that ProcessChartTable and ProcessCoaxChartTable fill with chart
        /// titles and charts. SetChartTable creates it on the document's last section.
        /// </summary>
        private Table _chartTable;

        /// <summary>
        /// Report options read while the page is rendered: feet or metres, Y-axis flip, full report
        /// (native charts) or image charts, and the switches for shield, ELTCTL, PS-ACRF, PS-ACRN,
        /// PS-NEXT and the locator charts.
        /// </summary>
        private readonly IAppSettingService _appSetting;

        /// <summary>
        /// Turns a ProbeID value into its description text for the main and remote adapter entries
        /// of the header table.
        /// </summary>
        private readonly EnumDescriptionTypeConverter<ProbeID> probeIDConverter = new EnumDescriptionTypeConverter<ProbeID>();

        /// <summary>
        /// Filled by InitSupportedNetwork when the constructor runs. CreateContent reads it only
        /// after ContainsKey succeeds, so a grade with no entry prints no network line rather than
        /// throwing.
        /// </summary>
        private Dictionary<CopperLimitGrade, string> _supportedNetworkDict; //if a technology isnt here, dont display it.

        private List<String> tempfilename = new List<String>();

        /// <summary>
        /// Maps the result's pair type to the drawing type passed to the wiremap renderer. It holds
        /// four entries, and SetWiremapImg indexes it directly, so a PairType outside these four
        /// raises KeyNotFoundException there.
        /// </summary>
        private readonly Dictionary<PairType, DrawWireType> _pairTypeToDrawType;

        /// <summary>
        /// Stores the wiremap renderer and the settings, and passes the image converter and the
        /// settings to the base template. It then builds the two lookup dictionaries. TestResult is
        /// not read here, so construction does not depend on a loaded result.
        /// </summary>
        public CuReport(IImageConverter image, IWiremapDrawing wiremap, IAppSettingService appSetting)
            : base(image, appSetting)
        {
            _wiremap = wiremap;
            _appSetting = appSetting;

            InitSupportedNetwork();

            _pairTypeToDrawType = new Dictionary<PairType, DrawWireType>
            {
                {
                    PairType.Copper4Pairs,
                    DrawWireType.Copper4Pairs
                },
                {
                    PairType.Copper2Pairs,
                    DrawWireType.Copper2Pairs
                },
                {
                    PairType.Copper1Pair,
                    DrawWireType.Copper1Pair
                },
                {
                    PairType.COAXWire,
                    DrawWireType.COAX
                }
            };
        }

        /// <summary>
        /// Builds the limit-grade to network-speed text printed at the end of CreateContent. Each
        /// value is the complete comma-separated string that gets printed, with no further
        /// processing. For example, Limit_CAT_5E yields four speeds ending at 2.5GBASE-T, and
        /// Limit_CLASS_I yields seven ending at 40GBASE-T.
        /// </summary>
        private void InitSupportedNetwork()
        {
            _supportedNetworkDict = new Dictionary<CopperLimitGrade, string>()
            {
                {CopperLimitGrade.Limit_CAT_3, "10BASE-T"},
                {CopperLimitGrade.Limit_CAT_5, "10BASE-T, 100BASE-T" },
                {CopperLimitGrade.Limit_CAT_5E, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T" },
                {CopperLimitGrade.Limit_CAT_6, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T" },
                {CopperLimitGrade.Limit_CAT_6A, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T" },
                {CopperLimitGrade.Limit_CAT_7, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T" },
                {CopperLimitGrade.Limit_CAT_7A, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T" },
                {CopperLimitGrade.Limit_CAT_8_1, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T, 40GBASE-T" },
                {CopperLimitGrade.Limit_CAT_8_2, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T, 40GBASE-T" },
                {CopperLimitGrade.Limit_CLASS_C, "10BASE-T" },
                {CopperLimitGrade.Limit_CLASS_D, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_E, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_EA, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_F, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_FA, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_FA_1600, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T, 40GBASE-T"},
                {CopperLimitGrade.Limit_CLASS_I, "10BASE-T, 100BASE-T, 1000BASE-T, 2.5GBASE-T, 5GBASE-T, 10GBASE-T, 40GBASE-T"},
            };
        }

        /// <summary>
        /// Lays out the page in a fixed order: header rows, parameter section with wiremap, RF
        /// parameter table and its borders, chart grid, then the network line. The order matters
        /// because each insert or process call writes to the table field set by the preceding
        /// creating call, and SetTableEdge boxes only the rows that already exist when it runs.
        /// </summary>
        public override IPDFPage CreateContent(Document document)
        {
            // The section is captured before the base content is created. The parameter section,
            // the RF heading and table, and the network line all go into this section, while
            // SetChartTable asks the document for its last section again.
            Section section = document.LastSection;
            base.CreateContent(document);

            // Prepares the header table that the following calls append to. Each call passes two
            // label/value pairs, and the serial number call leaves its first pair as empty strings
            // so the serial numbers sit alone in the second pair.
            SetCommonTable(document);


            ///Fill paramenter to the table
            InsertCommonTable(Resources.TestTime, TestResult.TestTime.ToString(), Resources.Limit, TestResult.CuTestResult.CopperLimit.Name);
            InsertCommonTable(Resources.Project, TestResult.Project, Resources.Model, TestResult.LocalDeviceInfo.InstrumentType);
            string serialNumberText;

            // How dual-ended is decided depends on the result's Version. At or above
            // ModifyBasicPassFail_V2_Version, the TestType field decides; below it, the absence of
            // the SingleEnded option flag does. ProcessRFParameter and ProcessChartTable repeat
            // the same rule, so any change here has to be made in all three places.
            bool isDualEnds;
                if (TestResult.Version >= ReportCommon.ModifyBasicPassFail_V2_Version)
                {
                    isDualEnds = TestResult.CuTestResult.TestType == CopperTestType.DualEnded;
                }
                else
                {
                    isDualEnds = !TestResult.CuTestResult.TestOptions.HasFlag(CopperTestOptions.SingleEnded);
                }



            // Dual-ended results list both serial numbers, local first and remote after a comma,
            // each prefixed by its localized label. Single-ended results list only the local
            // unit's serial number.
            if (isDualEnds)
            {
                serialNumberText = $"{Resources.Local}: { TestResult.LocalDeviceInfo.SerialNo}, {Resources.Remote}: { TestResult.RemoteDeviceInfo.SerialNo}";
            }
            else
            {
                serialNumberText = $"{Resources.Local}: { TestResult.LocalDeviceInfo.SerialNo}";
            }
            InsertCommonTable(string.Empty, string.Empty, Resources.SerialNo, serialNumberText);

            InsertCommonTable(Resources.Profile, TestResult.Profile, Resources.DeviceSoftware, TestResult.LocalDeviceInfo.SWVersion);
            // ToLongDateString formats the calibration date with the current culture's long date
            // pattern, so the text changes with the machine's regional settings.
            InsertCommonTable(Resources.Operator, TestResult.Operator, Resources.CalibrationDate, TestResult.LocalDeviceInfo.CalibrationDate.ToLongDateString());
            // Cable name and NVP share one value cell, separated by " , " and followed by a
            // percent sign; an NVP of 69 prints as 69%. The main adapter is the local probe
            // description followed by ", S/N: " and the probe's serial number.
            InsertCommonTable(Resources.CableType + " / " + Resources.NVP, TestResult.CuTestResult.CopperCable.Name.ToString() + " , " + TestResult.CuTestResult.CopperCable.NVP + "%", Resources.MainAdapter, probeIDConverter.GetDescription(TestResult.LocalProbeInfo.ProbeID) + ", S/N: " + TestResult.LocalProbeInfo.SerialNo.ToString());

            // From OptionProbeType_V4_Version on, the remote adapter also shows its serial number;
            // below that version only its description is shown. In both branches a single-ended
            // result leaves the remote adapter value empty.
            if (TestResult.Version >= ReportCommon.OptionProbeType_V4_Version)
            {
                InsertCommonTable(Resources.Connector, TestResult.CuTestResult.CopperConnector.Name, Resources.RemoteAdapter, isDualEnds ? probeIDConverter.GetDescription(TestResult.RemoteProbeInfo.ProbeID) + ", S/N: " + TestResult.RemoteProbeInfo.SerialNo.ToString() : "");
            }
            else
            {
                InsertCommonTable(Resources.Connector, TestResult.CuTestResult.CopperConnector.Name, Resources.RemoteAdapter, isDualEnds ? probeIDConverter.GetDescription(TestResult.RemoteProbeInfo.ProbeID) : "");
            }

            /// Create Parameter Table
            section.AddParagraph();
            // Fills _parameterTable and the wiremap cell. The empty paragraphs before and after
            // keep the section apart from the header table and from the RF heading.
            SetParameterSection(section);
            section.AddParagraph();

            // The RF heading is added straight to the section in Heading1 style, just before
            // whichever RF table is created next.
            section.AddParagraph(Resources.RFParameters, ReportStyleNames.Heading1);

            //Create RF Parameter Table
            if (TestResult.LocalDeviceInfo.InstrumentType == "NSA")
            {
                // NSA instruments get the 10-column, local-only table. ProcessRFParameter also
                // forces single-ended rows for NSA, so every row it writes fits this narrower
                // table.
                SetNSARFParameterTable(section);
            }
            else
            {
                SetRFParameterTable(section);
            }

            // Coax results list only RL and IL rows. For twisted pair, RL and IL always appear and
            // each further group is gated by validity: NEXT and PSNEXT by PairComboValid, ACRF and
            // PSACRF by PairComboACRFValid, and TCL with TCTL/ELTCTL by PairWiseValid on a test
            // that is not single-ended. ACRN and PSACRN need a limit grade at or above
            // Limit_CLASS_C and a valid PairComboValid. Rows appear in exactly this call order.
            if (TestResult.CuTestResult.PairType == PairType.COAXWire)
            {
                ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), true);
                ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), true);
            }
            else
            {
                ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), true);
                ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), true);

                if (TestResult.CuTestResult.PairComboValid != PairComboFlag.None)
                {
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXT), true);
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSNEXT), false);
                }

                if (TestResult.CuTestResult.PairComboACRFValid != PairComboACRFFlag.None)
                {
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRF), true);
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRF), false);
                }

                if (TestResult.CuTestResult.PairWiseValid !=PairWiseFlag.None && TestResult.CuTestResult.TestType != CopperTestType.SingleEnded)
                {
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.TCL), true);
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ELTCTL), false);
                }

                if (TestResult.CuTestResult.LimitGrade >= CopperLimitGrade.Limit_CLASS_C &&
                    TestResult.CuTestResult.PairComboValid != PairComboFlag.None &&
                    TestResult.CuTestResult.PairComboValid != PairComboFlag.None)
                {
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRN), false);
                    ProcessRFParameter(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRN), false);
                }
            }
            //Set the table border
            SetTableEdge(0, 0, 2);
            // Borders are drawn only after every RF row exists, because SetTableEdge spans the
            // rows present when it is called. Columns 0–1 (parameter and result) get one box and
            // columns 2–9 (the local block) another. Columns 10–17 (the remote block) get a third
            // box only on the 18-column table, since the NSA table ends at column 9.
            SetTableEdge(2, 0, 8);
            if (TestResult.LocalDeviceInfo.InstrumentType != "NSA")
            {
                SetTableEdge(10, 0, 8);
            }
            section.AddParagraph();

            //create chart table and chart image
            SetChartTable(document);

            // Coax charts are a single row of RL and IL. Every other pair type uses the
            // flag-driven grid in ProcessChartTable.
            if (TestResult.CuTestResult.PairType == PairType.COAXWire)
            {
                ProcessCoaxChartTable();
            }
            else
            {
                ProcessChartTable();
            }

            //get applicable technology
            if (TestResult.CuTestResult.PairType == PairType.Copper4Pairs)
            {
                // The network line is printed only for four-pair results whose limit grade has an
                // entry and whose overall result is Pass or MarginalPass. A fail or any other
                // result prints nothing, as does a two-pair, one-pair or coax result.
                if (_supportedNetworkDict.ContainsKey(TestResult.CuTestResult.LimitGrade))
                {
                    if ((TestResult.CuTestResult.OverallResult == ResultType.Pass) || (TestResult.CuTestResult.OverallResult == ResultType.MarginalPass))
                    {
                        string networkText = _supportedNetworkDict[TestResult.CuTestResult.LimitGrade];

                        //IEEE 802.3bz-2016 authorizes use of 5 GBASE-T over CAT5e and CAT6 at a max IL of 31.5dB across full 500MHz. 
                        //For CAT5e, this only ensures 1 of 4 pairs up to 31.5 dB
                        //Test Pro has Cat 6 limits defined as computer data to 250Mhz. That Cat 6 data could be run up to a frequency of 500MHz and its IL would still pass 5GBASE-T. 

                        if (((TestResult.CuTestResult.LimitGrade == CopperLimitGrade.Limit_CAT_6) && (TestResult.CuTestResult.LengthResult.OverallLength <= 55)) ||
                            ((TestResult.CuTestResult.LimitGrade == CopperLimitGrade.Limit_CLASS_E) && (TestResult.CuTestResult.LengthResult.OverallLength <= 55)))
                        {
                            // Added only for Limit_CAT_6 or Limit_CLASS_E when OverallLength is 55
                            // or less. For example, a Cat 6 pass with an overall length of 48
                            // prints the Cat 6 speed list followed by this note, while the same
                            // pass at 60 prints the list alone.
                            networkText += " (manufacturer should state AXT compliance)"; 
                        }

                        section.AddParagraph(networkText);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Builds a native MigraDoc line chart, 6 cm by 3 cm, for one RF result. The curve data is
        /// the local data followed, for dual-ended results other than IL, by the remote data, and
        /// GetPairToPlot picks which curves to draw by index. Frequency results use the sweep
        /// length as the curve stride, while locator results use their own TotalSweepPts and are
        /// captioned as distance. Series hold only Y values; the X labels come from
        /// AddFrequencyXValues.
        /// </summary>
        private Chart AddLineChart(RFResult rfResult, bool isDualEnded)
        {
            Chart chart = new Chart()
            {
                Left = 0,
                Width = Unit.FromCentimeter(6),
                Height = Unit.FromCentimeter(3)
            };

            List<float> totalOfData = new List<float>();
            // Local and remote curves sit back to back in one list so that a single index scheme
            // covers both: local curves come first and remote curves follow. IL never adds remote
            // data, so an IL chart only ever has local curves.
            totalOfData.AddRange(rfResult.LocalData);

            if (isDualEnded && rfResult.RFType != RFType.IL)
            {
                totalOfData.AddRange(rfResult.RemoteData);
            }

            int pointTotal = 0;

            chart.XAxis.Title.Caption = Resources.Frequency + " (MHz)";
            chart.YAxis.Title.Caption = Resources.Magnitude + " (dB)";


            // Frequency-domain results, meaning every type except the RL and NEXT locators, take
            // this branch.
            if (rfResult.RFType != RFType.RLLocator && rfResult.RFType != RFType.NEXTLocator)
            {
                // Each curve occupies TotalSweepFreqPts entries, so the number of curves is the
                // list length divided by that stride. For example, 4 local plus 4 remote curves of
                // 200 points give 1600 / 200 = 8 curves, numbered 0 to 7.
                int totalLine = totalOfData.Count / rfResult.CuTestResult.TotalSweepFreqPts;
                List<int> frequencyData = TestResult.CuTestResult.SweepFreq;

                // The number of points drawn per curve is this result's LimitTotalPts when
                // positive, else the IL result's LimitTotalPts, else the full sweep length. Single
                // throws unless the copper result holds exactly one IL entry, so that entry is
                // required whenever the first fallback is reached. Drawing fewer points than the
                // stride shortens each curve without moving where the next curve starts.
                pointTotal = rfResult.LimitTotalPts > 0 ? rfResult.LimitTotalPts : rfResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.IL).LimitTotalPts;
                if (pointTotal == 0)
                {
                    pointTotal = rfResult.CuTestResult.TotalSweepFreqPts;
                }

                // List of curve indexes to draw, built from the result's validity flags. Curves
                // whose index is not in the list are skipped.
                List<int> plotPair = GetPairToPlot(rfResult);
                // MigraDoc series hold Y values only; the frequencies go to the chart's X values.
                AddFrequencyXValues(chart, frequencyData, pointTotal);
               
                //Add each pair plot
                for (int i = 0; i < totalLine; i++)
                {
                    // Curve i starts at i times TotalSweepFreqPts. With 200 points, for example,
                    // curve 5 is read from entries 1000 up to 1000 + pointTotal − 1.
                    if (plotPair.Contains(i)) //check if the pair need to plot
                    {
                        Series lineSerie = chart.SeriesCollection.AddSeries();
                        lineSerie.ChartType = ChartType.Line;
                        lineSerie.MarkerStyle = MarkerStyle.None;
                        List<double> yvals = new List<double>();

                        for (int j = 0; j < pointTotal; j++)
                        {
                            // With IsFlipYaxis every value is negated here, and the tick format
                            // set at the end of the method shows the labels with their original
                            // sign again.
                            if (_appSetting.IsFlipYaxis)
                            {
                                lineSerie.Add(-1 * totalOfData[j + rfResult.CuTestResult.TotalSweepFreqPts * i]);
                            }
                            else
                            {
                                lineSerie.Add(totalOfData[j + rfResult.CuTestResult.TotalSweepFreqPts * i]);

                            }
                            
                        }

                    }
                }

                // Add limit line
                if ((rfResult.LimitDataCompressed != null) && (rfResult.LimitDataCompressed.Count > 0))
                {
                    // The limit curve is drawn in red only when LimitDataCompressed has entries,
                    // but its points come from LimitData, every one of them. So LimitData's
                    // length, not pointTotal, decides how far the limit curve runs.
                    Series lineSerie = chart.SeriesCollection.AddSeries();
                    lineSerie.ChartType = ChartType.Line;
                    lineSerie.MarkerStyle = MarkerStyle.None;
                    lineSerie.LineFormat.Color = Colors.Red;

                    List<float> yvals = rfResult.LimitData;

                    for (int j = 0; j < rfResult.LimitData.Count; j++)
                    {
                        if (_appSetting.IsFlipYaxis)
                        {
                            lineSerie.Add(-1 * yvals[j]);
                        }
                        else
                        {
                            lineSerie.Add(yvals[j]);
                        }
                        
                    }
                }

                // Frequency charts label the Y axis in whole dB with a major tick every 20.
                // Locator charts take the other branch and use two decimals instead.
                chart.YAxis.MajorTick = 20;
                chart.YAxis.TickLabels.Format = "0";
            }
            else
            {
                // Locator curves are TotalSweepPts long, so that value serves as both the stride
                // between curves and the number of points drawn.
                int totalLine = totalOfData.Count / rfResult.TotalSweepPts;
                List<int> frequencyData = TestResult.CuTestResult.SweepFreq;
                pointTotal = rfResult.TotalSweepPts;
                if (pointTotal == 0)
                {
                    pointTotal = rfResult.TotalSweepPts;
                }

                List<int> plotPair = GetPairToPlot(rfResult);
                AddFrequencyXValues(chart, frequencyData, pointTotal);
                //Add each pair plot
                for (int i = 0; i < totalLine; i++)
                {
                    if (plotPair.Contains(i)) //check if the pair need to plot
                    {
                        Series lineSerie = chart.SeriesCollection.AddSeries();
                        lineSerie.ChartType = ChartType.Line;
                        lineSerie.MarkerStyle = MarkerStyle.None;
                        List<double> yvals = new List<double>();

                        for (int j = 0; j < pointTotal; j++)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                lineSerie.Add(-1 * totalOfData[j + rfResult.TotalSweepPts * i]);
                            }
                            else
                            {
                                lineSerie.Add(totalOfData[j + rfResult.TotalSweepPts * i]);
                            }
                           
                        }
                    }
                }
                // Locators override the captions set above: X becomes distance in metres, and the
                // RL locator's Y axis becomes impedance in ohms. The NEXT locator keeps the
                // magnitude caption.
                chart.XAxis.Title.Caption = Resources.Distance + " (m)";

                if (rfResult.RFType == RFType.RLLocator)
                {
                    chart.YAxis.Title.Caption = Resources.Impedance + " (" + GlobalConstants.OHM_SYMBOL + ")";
                }

                chart.YAxis.TickLabels.Format = "0.00";
            }

            chart.XAxis.MinimumScale = 0;
            chart.XAxis.MajorTickMark = TickMarkType.Inside;
            chart.XAxis.HasMajorGridlines = true;
            chart.XAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.XAxis.MajorGridlines.LineFormat.DashStyle = DashStyle.Dash;
            chart.XAxis.Title.Alignment = HorizontalAlignment.Right;
            chart.XAxis.TickLabels.Format = "0";
            // Both X-axis bounds come from the sweep value at the last drawn point, scaled by
            // 0.001 like the X labels. For example, a last value of 250000 gives a maximum of 250
            // and a major tick of 62.5, which divides the axis into four intervals starting at 0.
            chart.XAxis.MaximumScale = rfResult.CuTestResult.SweepFreq[pointTotal - 1] * 0.001;
            chart.XAxis.MajorTick = rfResult.CuTestResult.SweepFreq[pointTotal - 1] * 0.25 * 0.001;

            chart.YAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.YAxis.MajorGridlines.LineFormat.DashStyle = DashStyle.Dash;
            chart.YAxis.Title.VerticalAlignment = VerticalAlignment.Center;
            chart.YAxis.Title.Orientation = 90;
            chart.PlotArea.LineFormat.Color = Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = Unit.FromPoint(1);
            chart.YAxis.MajorTickMark = TickMarkType.Outside;
            chart.YAxis.HasMajorGridlines = true;
            chart.PlotArea.LineFormat.Visible = true;
            if (_appSetting.IsFlipYaxis)
            {
                // This .NET custom format has positive, negative and zero sections, and the
                // negative section carries no minus sign. A flipped value of −30 is therefore
                // labelled 30 and a flipped +30 is labelled −30, so the labels undo the negation
                // for the reader.
                chart.YAxis.TickLabels.Format = "-#;#;0";
            }

            return chart;
        }

        /// <summary>
        /// Adds one X label per plotted point as text: the sweep value multiplied by 0.001, so 1000
        /// becomes "1". It reads frequencyData up to index pointTotal − 1, so the sweep list must
        /// hold at least pointTotal entries.
        /// </summary>
        private static void AddFrequencyXValues(Chart chart, List<int> frequencyData, int pointTotal)
        {
            var xSeries = chart.XValues.AddXSeries();
            for (int j = 0; j < pointTotal; j++)
            {
                xSeries.Add((frequencyData[j] * 0.001).ToString());
            }
        }

        /// <summary>
        /// Turns validity bit flags into the indexes of the curves to draw, following the data
        /// layout used by both chart builders. Each set bit adds the local curve index and, where
        /// the type has one, its remote counterpart one block later: 4 curves later for per-pair
        /// types, 6 for NEXT and ACRN, 12 for ACRF. For example, PairWiseValid = 5 (bits 1 and 4)
        /// gives curves 0, 4, 2 and 6. Any other RF type gets an empty list.
        /// </summary>
        private List<int> GetPairToPlot(RFResult rfResult)
        {
            List<int> pairToPlot = new List<int>();

            switch (rfResult.RFType)
            {
                case RFType.IL:
                case RFType.RL:
                case RFType.TCL:
                case RFType.ELTCTL:
                    if (((int)rfResult.CuTestResult.PairWiseValid & 1) == 1)
                    {
                        pairToPlot.Add(0);
                        pairToPlot.Add(4);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 2) == 2)
                    {
                        pairToPlot.Add(1);
                        pairToPlot.Add(5);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 4) == 4)
                    {
                        pairToPlot.Add(2);
                        pairToPlot.Add(6);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 8) == 8)
                    {
                        pairToPlot.Add(3);
                        pairToPlot.Add(7);
                    }
                    break;
                case RFType.NEXT:
                case RFType.ACRN:
                    // Six pair combinations. Bit k (values 1, 2, 4 up to 32) selects local
                    // combination k and remote combination k + 6, so a dual-ended NEXT result has
                    // 12 curves.
                    if (((int)rfResult.CuTestResult.PairComboValid & 1) == 1)
                    {
                        pairToPlot.Add(0);
                        pairToPlot.Add(6);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 2) == 2)
                    {
                        pairToPlot.Add(1);
                        pairToPlot.Add(7);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 4) == 4)
                    {
                        pairToPlot.Add(2);
                        pairToPlot.Add(8);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 8) == 8)
                    {
                        pairToPlot.Add(3);
                        pairToPlot.Add(9);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 16) == 16)
                    {
                        pairToPlot.Add(4);
                        pairToPlot.Add(10);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 32) == 32)
                    {
                        pairToPlot.Add(5);
                        pairToPlot.Add(11);
                    }
                    break;
                case RFType.ACRF:
                    // Twelve far-end combinations, flagged by bits 1 to 2048. Bit k selects local
                    // curve k and remote curve k + 12, so a dual-ended ACRF result has 24 curves.
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 1) == 1)
                    {
                        pairToPlot.Add(0);
                        pairToPlot.Add(12);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 2) == 2)
                    {
                        pairToPlot.Add(1);
                        pairToPlot.Add(13);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 4) == 4)
                    {
                        pairToPlot.Add(2);
                        pairToPlot.Add(14);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 8) == 8)
                    {
                        pairToPlot.Add(3);
                        pairToPlot.Add(15);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 16) == 16)
                    {
                        pairToPlot.Add(4);
                        pairToPlot.Add(16);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 32) == 32)
                    {
                        pairToPlot.Add(5);
                        pairToPlot.Add(17);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 64) == 64)
                    {
                        pairToPlot.Add(6);
                        pairToPlot.Add(18);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 128) == 128)
                    {
                        pairToPlot.Add(7);
                        pairToPlot.Add(19);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 256) == 256)
                    {
                        pairToPlot.Add(8);
                        pairToPlot.Add(20);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 512) == 512)
                    {
                        pairToPlot.Add(9);
                        pairToPlot.Add(21);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 1024) == 1024)
                    {
                        pairToPlot.Add(10);
                        pairToPlot.Add(22);
                    }
                    if (((int)rfResult.CuTestResult.PairComboACRFValid & 2048) == 2048)
                    {
                        pairToPlot.Add(11);
                        pairToPlot.Add(23);
                    }
                    break;
                case RFType.PSNEXT:
                case RFType.PSACRF:
                case RFType.PSACRN:
                    // Power-sum types use the per-pair bits, but when PairComboValid is None every
                    // pair and its remote counterpart is drawn whatever PairWiseValid says.
                    if (((int)rfResult.CuTestResult.PairWiseValid & 1) == 1 || rfResult.CuTestResult.PairComboValid == PairComboFlag.None)
                    {
                        pairToPlot.Add(0);
                        pairToPlot.Add(4);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 2) == 2 || rfResult.CuTestResult.PairComboValid == PairComboFlag.None)
                    {
                        pairToPlot.Add(1);
                        pairToPlot.Add(5);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 4) == 4 || rfResult.CuTestResult.PairComboValid == PairComboFlag.None)
                    {
                        pairToPlot.Add(2);
                        pairToPlot.Add(6);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 8) == 8 || rfResult.CuTestResult.PairComboValid == PairComboFlag.None)
                    {
                        pairToPlot.Add(3);
                        pairToPlot.Add(7);
                    }
                    break;
                case RFType.RLLocator:
                    if (((int)rfResult.CuTestResult.PairWiseValid & 1) == 1)
                    {
                        pairToPlot.Add(0);
                        pairToPlot.Add(4);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 2) == 2)
                    {
                        pairToPlot.Add(1);
                        pairToPlot.Add(5);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 4) == 4)
                    {
                        pairToPlot.Add(2);
                        pairToPlot.Add(6);
                    }
                    if (((int)rfResult.CuTestResult.PairWiseValid & 8) == 8)
                    {
                        pairToPlot.Add(3);
                        pairToPlot.Add(7);
                    }
                    break;
                // The NEXT locator adds only local indexes 0 to 5, one per valid combination, with
                // no remote counterpart; its data block is sized by the result's own
                // TotalSweepPts.
                case RFType.NEXTLocator:
                    if (((int)rfResult.CuTestResult.PairComboValid & 1) == 1)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(0);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 2) == 2)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(1);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 4) == 4)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(2);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 8) == 8)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(3);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 16) == 16)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(4);
                    }
                    if (((int)rfResult.CuTestResult.PairComboValid & 32) == 32)// Only the unique NEXT locator curves are valid
                    {
                        pairToPlot.Add(5);
                    }
                    break;

                default:
                    break;
            }
            return pairToPlot;
        }

        /// <summary>
        /// Draws the same curves as AddLineChart with the WinForms charting control at 250 by 150
        /// pixels. It saves the chart as a JPEG under a new temporary file name and returns a
        /// MigraDoc image that loads that file. Unlike AddLineChart, every point carries its own X
        /// value, and the limit points are paired with the sweep value at the same index. Y-axis
        /// flipping reverses the axis instead of negating the values.
        /// </summary>
        private Image AddLineChartImage(RFResult rfResult, bool isDualEnded)
        {
            // SaveImage writes the JPEG to the path from GetTempFileName, and the returned image
            // element is created from that same path.
            string filename = TempPath.GetTempFileName();
            Charting.Chart chart = new Charting.Chart();
            Charting.ChartArea lineChartArea = chart.ChartAreas.Add("area");
            chart.Height = 150;
            chart.Width = 250;

            List<int> frequencyData = rfResult.CuTestResult.SweepFreq;

            lineChartArea.AxisX.Title = Resources.Frequency + " (MHz)";

            lineChartArea.AxisY.Title = Resources.Magnitude + " (dB)";
            
            List<float> totalOfData = new List<float>();
            totalOfData.AddRange(rfResult.LocalData);

            if (isDualEnded && rfResult.RFType != RFType.IL)
            {
                totalOfData.AddRange(rfResult.RemoteData);
            }

            if (rfResult.RFType != RFType.RLLocator && rfResult.RFType != RFType.NEXTLocator)
            {
                // Uses the same curve layout and point-count fallback as AddLineChart: curves are
                // TotalSweepFreqPts apart, and pointTotal points of each are drawn.
                int totalLine = totalOfData.Count / rfResult.CuTestResult.TotalSweepFreqPts;

                int pointTotal = rfResult.LimitTotalPts > 0 ? rfResult.LimitTotalPts : rfResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.IL).LimitTotalPts;
                if (pointTotal == 0)
                {
                    pointTotal = rfResult.CuTestResult.TotalSweepFreqPts;
                }
                List<int> plotPair = GetPairToPlot(rfResult);
               
                //Add each pair plot
                for (int i = 0; i < totalLine; i++)
                {
                    if (plotPair.Contains(i)) //check if the pair need to plot
                    {
                        Charting.Series lineSerie = new Charting.Series
                        {
                            ChartType = Charting.SeriesChartType.FastLine
                        };

                        for (int j = 0; j < pointTotal; j++)
                        {
                            // Each point pairs the sweep value scaled by 0.001 with the sample at
                            // offset j of curve i.
                            lineSerie.Points.AddXY(frequencyData[j] * 0.001, totalOfData[j + rfResult.CuTestResult.TotalSweepFreqPts * i]);
                        }

                        chart.Series.Add(lineSerie);
                    }
                }

                // Add limit line
                if ((rfResult.LimitDataCompressed != null) && (rfResult.LimitDataCompressed.Count > 0))
                {
                    Charting.Series limitDataSeries = new Charting.Series
                    {
                        ChartType = Charting.SeriesChartType.FastLine,
                        Color = System.Drawing.Color.Red
                    };

                    List<float> limitData = rfResult.LimitData;

                    // The limit series indexes frequencyData with the limit point index, so the
                    // sweep list must be at least as long as LimitData.
                    for (int i = 0; i < limitData.Count; i++)
                    {
                        limitDataSeries.Points.AddXY(frequencyData[i] * 0.001, limitData[i]);
                    }

                    chart.Series.Add(limitDataSeries);
                }

                lineChartArea.AxisX.Minimum = 0;
                // The X range runs from 0 to the last drawn sweep value scaled by 0.001. The Y
                // range is left for the charting control to choose.
                lineChartArea.AxisX.Maximum = frequencyData[pointTotal - 1] * 0.001;
                
            }
            else
            {
                int totalLine = totalOfData.Count / rfResult.TotalSweepPts;
                int pointTotal = rfResult.TotalSweepPts;

                List<int> plotPair = GetPairToPlot(rfResult);

                // DrawMin follows the smallest sample over the plotted locator curves, truncated
                // toward zero to an int. It is first set from sample 0 of curve 0 when that curve
                // is plotted, and every smaller sample after that replaces it.
                int DrawMin = 0;

                //Add each pair plot
                for (int i = 0; i < totalLine; i++)
                {
                    if (plotPair.Contains(i)) //check if the pair need to plot
                    {
                        Charting.Series lineSerie = new Charting.Series
                        {
                            ChartType = Charting.SeriesChartType.FastLine
                        };

                        for (int j = 0; j < pointTotal; j++)
                        {
                            lineSerie.Points.AddXY(frequencyData[j] * 0.001, totalOfData[j + rfResult.TotalSweepPts * i]);

                            if (j == 0 && i == 0)
                            {
                                DrawMin = (int)totalOfData[j + rfResult.TotalSweepPts * i];
                            }
                            if (DrawMin > totalOfData[j + rfResult.TotalSweepPts * i])
                            {
                                DrawMin = (int)totalOfData[j + rfResult.TotalSweepPts * i];
                            }
                        }

                        chart.Series.Add(lineSerie);
                    }
                }

                lineChartArea.AxisX.Minimum = 0;
                lineChartArea.AxisX.Maximum = frequencyData[pointTotal - 1] * 0.001;

                // set y-axis formating.
                lineChartArea.AxisY.LabelStyle.Format = "0.00";
                lineChartArea.AxisX.Title = Resources.Distance + " (m)";
                if (rfResult.RFType == RFType.RLLocator)
                {
                    lineChartArea.AxisY.Title = Resources.Impedance + " (" + GlobalConstants.OHM_SYMBOL + ")";
                    // The RL locator's Y axis starts one unit below that minimum. For example, a
                    // lowest sample of 97.6 truncates to 97 and the axis starts at 96, which keeps
                    // the lowest curve off the axis line.
                    lineChartArea.AxisY.Minimum = DrawMin - 1;
                }
            }

            if (_appSetting.IsFlipYaxis)
            {
                // Reversing the axis mirrors the drawing while the labels keep their real values,
                // so unlike the native chart no special tick format is needed.
                lineChartArea.AxisY.IsReversed = true;
            }
            //save the chart to a temporary image file.
            chart.SaveImage(filename, System.Drawing.Imaging.ImageFormat.Jpeg);

            Image img = new Image { Source = ImageSource.FromFile(filename) };

            return img;
        }

        //"IL", "RL", "NEXT", "ACRF", "ACRN", "PSNEXT", "PSACRF", "PSACRN", "TCL", "TCTL", "Locator NEXT", "Locator RL"
        private string GetRFTypeName(RFType rFType)
        {
            // Maps an RF type to its localized row or chart title. ELTCTL results are titled
            // ELTCTL or TCTL depending on the current result's IsELTCTL flag, and any type not
            // listed gets an empty title.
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
                    if (TestResult.CuTestResult.IsELTCTL)
                    {
                        return Resources.ELTCTL;
                    }
                    else
                    {
                        return Resources.TCTL;
                    }
                case RFType.NEXTLocator:
                    return Resources.NEXTLocator;
                case RFType.RLLocator:
                    return Resources.RLLocator;
                default:
                    return string.Empty;
            }
        }

        private void SetLengthDelaySection(Section section)
        {
            Table headingTable = section.AddTable();
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;

            Row headingRow = headingTable.AddRow();

            headingRow.Cells[0].AddParagraph(Resources.Length);
            headingRow.Cells[0].Style = ReportStyleNames.Heading1;
            headingRow.Cells[2].AddParagraph(Resources.Delay);
            headingRow.Cells[2].Style = ReportStyleNames.Heading1;


            Row dataTableRow = headingTable.AddRow();

            SetPairResultTable(dataTableRow.Cells[0].Elements.AddTable());

            if (_appSetting.IsLengthFeet)
            {
                InsertPairResultTable("12", TestResult.CuTestResult.LengthResult.Data12 *GlobalConstants.M2FT_CONSTANT, TestResult.CuTestResult.LengthResult.Limit12 * GlobalConstants.M2FT_CONSTANT, "ft");
                InsertPairResultTable("36", TestResult.CuTestResult.LengthResult.Data36 * GlobalConstants.M2FT_CONSTANT, TestResult.CuTestResult.LengthResult.Limit36 * GlobalConstants.M2FT_CONSTANT, "ft");
                InsertPairResultTable("45", TestResult.CuTestResult.LengthResult.Data45 *GlobalConstants.M2FT_CONSTANT, TestResult.CuTestResult.LengthResult.Limit45 * GlobalConstants.M2FT_CONSTANT, "ft");
                InsertPairResultTable("78", TestResult.CuTestResult.LengthResult.Data78 *GlobalConstants.M2FT_CONSTANT, TestResult.CuTestResult.LengthResult.Limit78 * GlobalConstants.M2FT_CONSTANT, "ft");
                InsertPairResultTable(Resources.Shield, TestResult.CuTestResult.LengthResult.PairShield * GlobalConstants.M2FT_CONSTANT , 0, "ft");
            }
            else
            {
                InsertPairResultTable("12", TestResult.CuTestResult.LengthResult.Data12, TestResult.CuTestResult.LengthResult.Limit12, "m");
                InsertPairResultTable("36", TestResult.CuTestResult.LengthResult.Data36, TestResult.CuTestResult.LengthResult.Limit36, "m");
                InsertPairResultTable("45", TestResult.CuTestResult.LengthResult.Data45, TestResult.CuTestResult.LengthResult.Limit45, "m");
                InsertPairResultTable("78", TestResult.CuTestResult.LengthResult.Data78, TestResult.CuTestResult.LengthResult.Limit78, "m");
                InsertPairResultTable(Resources.Shield, TestResult.CuTestResult.LengthResult.PairShield, 0, "m");
            }

            SetPairResultTable(dataTableRow.Cells[2].Elements.AddTable());
            InsertPairResultTable("12", TestResult.CuTestResult.DelayResult.Data12, TestResult.CuTestResult.DelayResult.Limit12, "ns");
            InsertPairResultTable("36", TestResult.CuTestResult.DelayResult.Data36, TestResult.CuTestResult.DelayResult.Limit36, "ns");
            InsertPairResultTable("45", TestResult.CuTestResult.DelayResult.Data45, TestResult.CuTestResult.DelayResult.Limit45, "ns");
            InsertPairResultTable("78", TestResult.CuTestResult.DelayResult.Data78, TestResult.CuTestResult.DelayResult.Limit78, "ns");
        }

        private void SetDCResistanceDelaySkewSection(Section section)
        {
            Table headingTable = section.AddTable();
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;

            Row headingRow = headingTable.AddRow();

            headingRow.Cells[0].AddParagraph(Resources.DelaySkew);
            headingRow.Cells[0].Style = ReportStyleNames.Heading1;
            headingRow.Cells[2].AddParagraph(Resources.LoopResistance);
            headingRow.Cells[2].Style = ReportStyleNames.Heading1;

            Row dataTableRow = headingTable.AddRow();

            SetPairResultTable(dataTableRow.Cells[0].Elements.AddTable());
            InsertPairResultTable("12", TestResult.CuTestResult.DelayResult.DelaySkew12, TestResult.CuTestResult.DelayResult.LimitDelaySkew, "ns");
            InsertPairResultTable("36", TestResult.CuTestResult.DelayResult.DelaySkew36, TestResult.CuTestResult.DelayResult.LimitDelaySkew, "ns");
            InsertPairResultTable("45", TestResult.CuTestResult.DelayResult.DelaySkew45, TestResult.CuTestResult.DelayResult.LimitDelaySkew, "ns");
            InsertPairResultTable("78", TestResult.CuTestResult.DelayResult.DelaySkew78, TestResult.CuTestResult.DelayResult.LimitDelaySkew, "ns");

            SetPairResultTable(dataTableRow.Cells[2].Elements.AddTable());
            InsertPairResultTable("12", TestResult.CuTestResult.DCResistanceResult.LR12, TestResult.CuTestResult.DCResistanceResult.LimitLR12, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("36", TestResult.CuTestResult.DCResistanceResult.LR36, TestResult.CuTestResult.DCResistanceResult.LimitLR36, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("45", TestResult.CuTestResult.DCResistanceResult.LR45, TestResult.CuTestResult.DCResistanceResult.LimitLR45, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("78", TestResult.CuTestResult.DCResistanceResult.LR78, TestResult.CuTestResult.DCResistanceResult.LimitLR78, GlobalConstants.OHM_SYMBOL);
        }

        private void SetDCResistanceUBSection(Section section)
        {
            Table headingTable = section.AddTable();
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;

            Row headingRow = headingTable.AddRow();

            headingRow.Cells[0].AddParagraph(Resources.UnbalanceInPair);
            headingRow.Cells[0].Style = ReportStyleNames.Heading1;
            headingRow.Cells[2].AddParagraph(Resources.UnbalanceP2P);
            headingRow.Cells[2].Style = ReportStyleNames.Heading1;

            Row dataTableRow = headingTable.AddRow();

            SetPairResultTable(dataTableRow.Cells[0].Elements.AddTable());
            InsertPairResultTable("12", TestResult.CuTestResult.DCResistanceResult.UB12, TestResult.CuTestResult.DCResistanceResult.LimitUB12, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("36", TestResult.CuTestResult.DCResistanceResult.UB36, TestResult.CuTestResult.DCResistanceResult.LimitUB36, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("45", TestResult.CuTestResult.DCResistanceResult.UB45, TestResult.CuTestResult.DCResistanceResult.LimitUB45, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("78", TestResult.CuTestResult.DCResistanceResult.UB78, TestResult.CuTestResult.DCResistanceResult.LimitUB78, GlobalConstants.OHM_SYMBOL);

            SetPairResultTable(dataTableRow.Cells[2].Elements.AddTable());
            InsertPairResultTable("12-36", TestResult.CuTestResult.DCResistanceResult.UB1236, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("12-45", TestResult.CuTestResult.DCResistanceResult.UB1245, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("12-78", TestResult.CuTestResult.DCResistanceResult.UB1278, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("36-45", TestResult.CuTestResult.DCResistanceResult.UB3645, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("36-78", TestResult.CuTestResult.DCResistanceResult.UB3678, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
            InsertPairResultTable("45-78", TestResult.CuTestResult.DCResistanceResult.UB4578, TestResult.CuTestResult.DCResistanceResult.LimitUBP2P, GlobalConstants.OHM_SYMBOL);
        }

        /// <summary>
        /// Converts each wire result into WireData for the wiremap renderer, switching fault
        /// distances to feet when IsLengthFeet is set. It then adds the drawing the renderer
        /// returns, used as a file path, as an image in the given cell. Shield state is read from
        /// the result only at or above ModifyBasicPassFail_V2_Version; below that version the
        /// shield is reported as good.
        /// </summary>
        private void SetWiremapImg(Cell cell)
        {

            WiremapData wiremapData = new WiremapData();
            wiremapData.WireDatas = new WireDatas();

            for (int i = 0; i < TestResult.CuTestResult.WiremapResult.WireResults.Count; i++)
            {
                WireData wireData = new WireData();
                WireResult wr = TestResult.CuTestResult.WiremapResult.WireResults[i];

                wireData.Label = wr.Label;
                // Fault distances come in metres. In feet mode both are multiplied by
                // M2FT_CONSTANT, the same factor the parameter section uses for length.
                if (!_appSetting.IsLengthFeet)
                {
                    wireData.LocalFaultDistance = wr.LocalFaultDistance;
                    wireData.RemoteFaultDistance = wr.RemoteFaultDistance;
                }
                else
                {
                    wireData.LocalFaultDistance = wr.LocalFaultDistance * GlobalConstants.M2FT_CONSTANT;
                    wireData.RemoteFaultDistance = wr.RemoteFaultDistance * GlobalConstants.M2FT_CONSTANT;
                }

                wireData.WireConnections.AddRange(wr.ConnectingWires.ConvertAll(x => (WireData.Connection)x));

                wiremapData.WireDatas.Add(wireData);
            }

            if (TestResult.Version >= ReportCommon.ModifyBasicPassFail_V2_Version)
            {
                wiremapData.IsACShieldGood = TestResult.CuTestResult.WiremapResult.IsACShieldGood;
                // When the shield test failed but ShowShield is off, the shield is still reported
                // as good, so the drawing marks a shield fault only when shields are shown.
                if (!wiremapData.IsACShieldGood)
                {
                    wiremapData.IsACShieldGood = !_appSetting.ShowShield;
                }

                wiremapData.ACShieldLocalDTF = TestResult.CuTestResult.WiremapResult.ACShieldLocalFaultDistance;
                wiremapData.ACShieldRemoteDTF = TestResult.CuTestResult.WiremapResult.ACShieldRemoteFaultDistance;
                if (!_appSetting.IsLengthFeet)
                {
                    wiremapData.ACShieldLocalDTF = TestResult.CuTestResult.WiremapResult.ACShieldLocalFaultDistance;
                    wiremapData.ACShieldRemoteDTF = TestResult.CuTestResult.WiremapResult.ACShieldRemoteFaultDistance;
                }
                else
                {
                    wiremapData.ACShieldLocalDTF = TestResult.CuTestResult.WiremapResult.ACShieldLocalFaultDistance * GlobalConstants.M2FT_CONSTANT;
                    wiremapData.ACShieldRemoteDTF = TestResult.CuTestResult.WiremapResult.ACShieldRemoteFaultDistance * GlobalConstants.M2FT_CONSTANT;
                }
            }
            else
            {
                wiremapData.IsACShieldGood = true;
            }

            // The renderer receives whether the wiring code is T568A, whether it is the 1000BASE-T
            // crossover, the drawing type mapped from the pair type, and whether the wiremap
            // result is anything other than Pass.
            cell.Elements.AddImage(ImageSource.FromFile(_wiremap.GetWiremapDrawing(wiremapData, TestResult.CuTestResult.WiringCode == WiringCodeType.T568A, TestResult.CuTestResult.WiringCode == WiringCodeType.Crossover_1000BASE_T, _pairTypeToDrawType[TestResult.CuTestResult.PairType], TestResult.CuTestResult.WiremapResult.Result != ResultType.Pass)));
        }

        private void SetPairResultTable(Table table)
        {
            _pairResultTable = table;
            _pairResultTable.Borders.Visible = true;
            _pairResultTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _pairResultTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _pairResultTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _pairResultTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;

            Row row = _pairResultTable.AddRow();
            row.Cells[0].AddParagraph(Resources.Pair);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = ReportStyleNames.Bold;
            row.Cells[2].AddParagraph(Resources.Data);
            row.Cells[2].Style = ReportStyleNames.Bold;
            row.Cells[3].AddParagraph(Resources.Limit);
            row.Cells[3].Style = ReportStyleNames.Bold;
        }

        protected void InsertPairResultTable(string name, double data, double limit, string unit)
        {
            bool isPass = (data - limit < 0) ? false : true;

            Row row = _pairResultTable.AddRow();
            row.Cells[0].AddParagraph(name);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[1].AddParagraph(isPass == true ? Resources.Pass : Resources.Fail);
            row.Cells[1].Style = isPass == true ? ReportStyleNames.CenterNormal : ReportStyleNames.RedCenterNormal;
            row.Cells[2].AddParagraph(string.Format("{0:0.0} {1}", data, unit));
            row.Cells[2].Style = ReportStyleNames.RightNormal;
            row.Cells[3].AddParagraph(string.Format("{0:0.0} {1}", limit, unit));
            row.Cells[3].Style = ReportStyleNames.RightNormal;
        }

        private void SetWorstMarginTable(Table table)
        {
            _worstMarginTable = table;
            _worstMarginTable.Borders.Visible = true;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _worstMarginTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;

            Row row = _worstMarginTable.AddRow();
            row.Cells[0].AddParagraph(Resources.Pair);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = ReportStyleNames.Bold;
            row.Cells[2].AddParagraph(Resources.Frequency);
            row.Cells[2].Style = ReportStyleNames.Bold;
            row.Cells[3].AddParagraph(Resources.Data);
            row.Cells[3].Style = ReportStyleNames.Bold;
            row.Cells[4].AddParagraph(Resources.Limit);
            row.Cells[4].Style = ReportStyleNames.Bold;
            row.Cells[5].AddParagraph(Resources.Margin);
            row.Cells[5].Style = ReportStyleNames.Bold;
        }

        protected void InsertWorstMarginTable(string name, double freq, double data, double limit, double margin, string unit)
        {
            bool isPass = (data - limit < 0) ? false : true;

            Row row = _worstMarginTable.AddRow();
            row.Cells[0].AddParagraph(name);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[1].AddParagraph(isPass == true ? Resources.Pass : Resources.Fail);
            row.Cells[1].Style = isPass == true ? ReportStyleNames.CenterNormal : ReportStyleNames.RedCenterNormal;
            row.Cells[2].AddParagraph(string.Format("{0:0.0} {1}", freq, "MHz"));
            row.Cells[2].Style = ReportStyleNames.RightNormal;
            row.Cells[3].AddParagraph(string.Format("{0:0.0} {1}", data, unit));
            row.Cells[3].Style = ReportStyleNames.RightNormal;
            row.Cells[4].AddParagraph(string.Format("{0:0.0} {1}", limit, unit));
            row.Cells[4].Style = ReportStyleNames.RightNormal;
            row.Cells[5].AddParagraph(string.Format("{0:0.0} {1}", margin, unit));
            row.Cells[5].Style = isPass == true ? ReportStyleNames.RightNormal : ReportStyleNames.RedRightNormal;
        }

        /// <summary>
        /// Creates a single row with cells of 10 cm and 8 cm: the parameter table goes on the left,
        /// and the wiremap image plus wiring text on the right. Which parameter rows appear depends
        /// on the pair type. Coax shows length and propagation delay only; other types add delay
        /// skew, loop resistance and wire-to-wire unbalance, and pair-to-pair unbalance when
        /// allowed.
        /// </summary>
        private void SetParameterSection(Section section)
        {
            Table headingTable = section.AddTable();
            headingTable.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center;
            headingTable.AddColumn(Unit.FromCentimeter(8)).Format.Alignment = ParagraphAlignment.Center;

            Row dataTableRow = headingTable.AddRow();
            dataTableRow.VerticalAlignment = VerticalAlignment.Center;

            SetParameterTable(dataTableRow.Cells[0].Elements.AddTable());

            CuRFMarginData calcData;
            // Length shows the shortest valid pair, while every other row shows the largest value.
            // The returned object is converted to feet in place before it is printed, Value and
            // Limit alike, and a null value stays null after the multiplication.
            calcData = GetMinLength();
            if (_appSetting.IsLengthFeet)
            {
                calcData.Value = calcData.Value * GlobalConstants.M2FT_CONSTANT;
                calcData.Limit = calcData.Limit * GlobalConstants.M2FT_CONSTANT;
            }

            if (TestResult.CuTestResult.PairType == PairType.COAXWire)
            {
                // The unit goes into the row name in parentheses, ft or m, and the number keeps
                // one decimal. Both branches start with the same two rows, so length and delay
                // always come first.
                InsertParameterTable(Resources.Length + string.Format("({0})", _appSetting.IsLengthFeet ? ("ft") : ("m")), calcData, "{0:0.0}");
                InsertParameterTable(Resources.PropDelay + "(ns)", GetMaxPropDelay(), "{0:0.0}");
            }
            else
            {
                InsertParameterTable(Resources.Length + string.Format("({0})", _appSetting.IsLengthFeet ? ("ft") : ("m")), calcData, "{0:0.0}");
                InsertParameterTable(Resources.PropDelay + "(ns)", GetMaxPropDelay(), "{0:0.0}");
                InsertParameterTable(Resources.DelaySkew + "(ns)", GetMaxDelaySkew(), "{0:0.0}");
                // Resistance rows print three decimals; the length, delay and skew rows print one.
                InsertParameterTable(Resources.DCLoopResistance + "(" + GlobalConstants.OHM_SYMBOL + ")", GetMaxResistance(), "{0:0.000}");
                //if DCLR_LS and DCLR_HS are both valid and this is not an SET report then show the DC Unbalance p2p row
                if (TestResult.CuTestResult.PairComboValid > 0 && TestResult.CuTestResult.TestType != CopperTestType.SingleEnded)
                {
                    // The value is the largest unbalance among the valid pair combinations, as
                    // chosen by GetMaxResistanceP2P.
                    InsertParameterTable(Resources.ResUBPair2Pair + "(" + GlobalConstants.OHM_SYMBOL + ")", GetMaxResistanceP2P(), "{0:0.000}");
                }
                InsertParameterTable(Resources.ResUBWire2Wire + "(" + GlobalConstants.OHM_SYMBOL + ")", GetMaxResistanceW2W(), "{0:0.000}");
            }


            // The wiremap image goes into the right cell for every pair type, but the pass/fail
            // text and the wiring code name are added only for four-pair results. A wiring code
            // not handled by the switch adds no name line, and the cell still gets the centred
            // bold style.
            SetWiremapImg(dataTableRow.Cells[1]);
            if (TestResult.CuTestResult.PairType == PairType.Copper4Pairs)
            {
                dataTableRow.Cells[1].AddParagraph(TestResult.CuTestResult.WiremapResult.Result == ResultType.Pass ? (Resources.WiremapResult + ": " + Resources.Pass) : (Resources.WiremapResult + ": " + Resources.Fail));
                switch (TestResult.CuTestResult.WiringCode)
                {
                    case WiringCodeType.T568A:
                        dataTableRow.Cells[1].AddParagraph("T568A");
                        break;
                    case WiringCodeType.T568B:
                        dataTableRow.Cells[1].AddParagraph("T568B");
                        break;
                    case WiringCodeType.Crossover:
                        dataTableRow.Cells[1].AddParagraph("Crossover");
                        break;
                    case WiringCodeType.Crossover_2Pairs:
                        dataTableRow.Cells[1].AddParagraph("2 Pair Crossed");
                        break;
                    case WiringCodeType.Crossover_1000BASE_T:
                        dataTableRow.Cells[1].AddParagraph("1000Base-T Crossover");
                        break;
                }
                dataTableRow.Cells[1].Style = ReportStyleNames.CenterBold;
            }
        }

        //Get the obj of the highest value among the pairs
        private CuRFMarginData GetMaxLength()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.LengthResult.Data12 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData12);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit12);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data12);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.LengthResult.Data36 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData36);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit36);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data36);

                tempValue = calcData.Value.Value;

            }
            if ((TestResult.CuTestResult.LengthResult.Data45 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData45);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit45);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.LengthResult.Data78 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData78);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit78);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Scans pairs 12, 36, 45 and 78 in that order, considering a pair only if its
        /// PairWiseValid bit (1, 2, 4 or 8) is set, and keeps the shortest length with its result
        /// and limit. Starting from positive infinity lets the first valid pair win, and the strict
        /// comparison keeps the earlier pair on a tie. For example, with all bits set and lengths
        /// 50.2, 49.8, 49.8 and 51.0, the result is pair 36. With no valid bit the object comes
        /// back with no pair and no value.
        /// </summary>
        private CuRFMarginData GetMinLength()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.PositiveInfinity;

            if ((TestResult.CuTestResult.LengthResult.Data12 < tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData12);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit12);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data12);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.LengthResult.Data36 < tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData36);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit36);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data36);

                tempValue = calcData.Value.Value;

            }
            if ((TestResult.CuTestResult.LengthResult.Data45 < tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData45);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit45);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.LengthResult.Data78 < tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.LengthResult.ResultData78);
                calcData.Limit = (TestResult.CuTestResult.LengthResult.Limit78);
                calcData.Value = (TestResult.CuTestResult.LengthResult.Data78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Same scan as GetMinLength, but it keeps the largest propagation delay, starting from
        /// negative infinity. For example, delays of 240, 245, 238 and 245 with every pair valid
        /// give pair 36, because the later equal value does not replace it.
        /// </summary>
        private CuRFMarginData GetMaxPropDelay()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.DelayResult.Data12 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultData12);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.Limit12);
                calcData.Value = (TestResult.CuTestResult.DelayResult.Data12);

                tempValue = calcData.Value.Value;
            }


            if ((TestResult.CuTestResult.DelayResult.Data36 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultData36);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.Limit36);
                calcData.Value = (TestResult.CuTestResult.DelayResult.Data36);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DelayResult.Data45 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultData45);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.Limit45);
                calcData.Value = (TestResult.CuTestResult.DelayResult.Data45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DelayResult.Data78 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultData78);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.Limit78);
                calcData.Value = (TestResult.CuTestResult.DelayResult.Data78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Keeps the valid pair with the largest delay skew. Every pair shares the single
        /// LimitDelaySkew, so only the pair name, result and value differ between candidates.
        /// </summary>
        private CuRFMarginData GetMaxDelaySkew()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.DelayResult.DelaySkew12 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultDelaySkew12);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.LimitDelaySkew);
                calcData.Value = (TestResult.CuTestResult.DelayResult.DelaySkew12);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DelayResult.DelaySkew36 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultDelaySkew36);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.LimitDelaySkew);
                calcData.Value = (TestResult.CuTestResult.DelayResult.DelaySkew36);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DelayResult.DelaySkew45 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultDelaySkew45);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.LimitDelaySkew);
                calcData.Value = (TestResult.CuTestResult.DelayResult.DelaySkew45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DelayResult.DelaySkew78 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.DelayResult.ResultDelaySkew78);
                calcData.Limit = (TestResult.CuTestResult.DelayResult.LimitDelaySkew);
                calcData.Value = (TestResult.CuTestResult.DelayResult.DelaySkew78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Keeps the valid pair with the largest loop resistance, together with that pair's own
        /// limit and result.
        /// </summary>
        private CuRFMarginData GetMaxResistance()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.DCResistanceResult.LR12 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultLR12);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitLR12);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.LR12);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.LR36 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultLR36);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitLR36);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.LR36);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.LR45 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultLR45);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitLR45);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.LR45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.LR78 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultLR78);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitLR78);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.LR78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Keeps the largest pair-to-pair unbalance among six combinations, each gated by its
        /// PairComboValid bit (1 for 12-36 up to 32 for 45-78), and all sharing LimitUBP2P. Bits
        /// are tested one at a time, so PairComboValid = 3, for example, compares only 12-36 and
        /// 12-45.
        /// </summary>
        private CuRFMarginData GetMaxResistanceP2P()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.DCResistanceResult.UB1236 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 1) == 1))
            {
                calcData.Pair = "12-36";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB1236);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB1236);

                tempValue = calcData.Value.Value;
            }


            if ((TestResult.CuTestResult.DCResistanceResult.UB1245 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 2) == 2))
            {
                calcData.Pair = "12-45";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB1245);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB1245);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB1278 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 4) == 4))
            {
                calcData.Pair = "12-78";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB1278);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB1278);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB3645 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 8) == 8))
            {
                calcData.Pair = "36-45";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB3645);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB3645);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB3678 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 16) == 16))
            {
                calcData.Pair = "36-78";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB3678);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB3678);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB4578 > tempValue) && (((int)TestResult.CuTestResult.PairComboValid & 32) == 32))
            {
                calcData.Pair = "45-78";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB4578);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUBP2P);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB4578);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Keeps the valid pair with the largest resistance unbalance within a pair, using that
        /// pair's own limit and result.
        /// </summary>
        private CuRFMarginData GetMaxResistanceW2W()
        {
            CuRFMarginData calcData = new CuRFMarginData();
            double tempValue = double.NegativeInfinity;

            if ((TestResult.CuTestResult.DCResistanceResult.UB12 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 1) == 1))
            {
                calcData.Pair = "12";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB12);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUB12);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB12);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB36 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 2) == 2))
            {
                calcData.Pair = "36";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB36);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUB36);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB36);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB45 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 4) == 4))
            {
                calcData.Pair = "45";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB45);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUB45);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB45);

                tempValue = calcData.Value.Value;
            }

            if ((TestResult.CuTestResult.DCResistanceResult.UB78 > tempValue) && (((int)TestResult.CuTestResult.PairWiseValid & 8) == 8))
            {
                calcData.Pair = "78";
                calcData.Result = (TestResult.CuTestResult.DCResistanceResult.ResultUB78);
                calcData.Limit = (TestResult.CuTestResult.DCResistanceResult.LimitUB78);
                calcData.Value = (TestResult.CuTestResult.DCResistanceResult.UB78);

                tempValue = calcData.Value.Value;
            }

            return calcData;
        }

        /// <summary>
        /// Appends a five-cell row to _parameterTable: name, result text, pair, value and limit.
        /// Value and limit use the decimalPlaces format string, and hidePair blanks the pair cell.
        /// The result cell turns red for Fail and MarginalFail and is plain centred otherwise,
        /// including for Info and MarginalPass.
        /// </summary>
        private void InsertParameterTable(string name, CuRFMarginData data, string decimalPlaces = "{0:0.0}", bool hidePair = false)
        {
            // An exception while the row is being filled stops at that point, leaving the
            // remaining cells of the row empty, and report generation carries on.
            try
            {
                Row row = _parameterTable.AddRow();
                row.Cells[0].AddParagraph(name);
                row.Cells[0].Style = ReportStyleNames.Bold;
                row.Cells[1].AddParagraph(GetResultTypeString(data.Result));
                row.Cells[1].Style = (data.Result == ResultType.Fail || data.Result == ResultType.MarginalFail) ? ReportStyleNames.RedCenterNormal : ReportStyleNames.CenterNormal;

                if (data.Pair == null)
                {
                    row.Cells[2].AddParagraph("");
                }
                else
                {
                    row.Cells[2].AddParagraph(hidePair ? "" : data.Pair);
                }
                row.Cells[2].Style = ReportStyleNames.Normal;

                // string.Format with a string argument ignores numeric specifiers such as 0.0, so
                // a missing value or limit prints as an empty cell instead of a number.
                if (!data.Value.HasValue)
                {
                    row.Cells[3].AddParagraph(string.Format(decimalPlaces, ""));
                }
                else
                {
                    row.Cells[3].AddParagraph(string.Format(decimalPlaces, data.Value.Value));
                }
                row.Cells[3].Style = ReportStyleNames.RightNormal;

                if (!data.Limit.HasValue)
                {
                    row.Cells[4].AddParagraph(string.Format(decimalPlaces, ""));
                }
                else
                {
                    row.Cells[4].AddParagraph(string.Format(decimalPlaces, data.Limit.Value));
                }

                row.Cells[4].Style = ReportStyleNames.RightNormal;
            }
            catch (Exception)
            {
                //let em go on
            }
        }

        /// <summary>
        /// Marginal results reuse the pass or fail text with a leading asterisk, so MarginalFail
        /// prints an asterisk followed by the fail text. Result types not listed print an empty
        /// cell.
        /// </summary>
        private string GetResultTypeString(ResultType result)//Get Result String Format
        {
            switch (result)
            {
                case ResultType.Pass:
                    return Resources.Pass;

                case ResultType.Fail:
                    return Resources.Fail;

                case ResultType.MarginalPass:
                    return "*" + Resources.Pass;

                case ResultType.MarginalFail:
                    return "*" + Resources.Fail;

                case ResultType.Info:
                    return Resources.Info;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Creates the parameter table inside the given cell, with 3 cm for the name and 1.5 cm for
        /// each of the other four columns, stores it in _parameterTable and writes the bold header
        /// row. The five columns line up with the five cells InsertParameterTable fills.
        /// </summary>
        private void SetParameterTable(Table table)
        {
            _parameterTable = table;
            _parameterTable.Borders.Visible = true;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;

            Row row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Resources.Parameter);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = ReportStyleNames.Bold;
            row.Cells[2].AddParagraph(Resources.Pair);
            row.Cells[2].Style = ReportStyleNames.Bold;
            row.Cells[3].AddParagraph(Resources.Value);
            row.Cells[3].Style = ReportStyleNames.Bold;
            row.Cells[4].AddParagraph(Resources.Limit);
            row.Cells[4].Style = ReportStyleNames.Bold;
        }

        /// <summary>
        /// Builds the dual-side RF table: a 1.5 cm parameter column at 7.5 pt plus 17 columns of
        /// 1.102 cm, 18 in all and about 20.2 cm wide. Three header rows follow: side labels, then
        /// the worst-margin and worst-value groups, then the field names. Columns 2–9 belong to the
        /// local side and 10–17 to the remote side, matching the cell indexes in the six-argument
        /// InsertRFParameterTable.
        /// </summary>
        private void SetRFParameterTable(Section section)
        {
            _rfParameterTable = section.AddTable();
            _rfParameterTable.Borders.Visible = true;

            var firstCol = _rfParameterTable.AddColumn(Unit.FromCentimeter(1.5));
            firstCol.Format.Alignment = ParagraphAlignment.Center;
            firstCol.Format.Font.Size = Unit.FromPoint(7.5);

            for (int i = 0; i < 17; i++)
            {
                _rfParameterTable.AddColumn(Unit.FromCentimeter(1.102)).Format.Alignment = ParagraphAlignment.Center;
            }

            #region First Row

            Row row = _rfParameterTable.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(Resources.Parameter);
            row.Cells[0].Style = ReportStyleNames.Bold;
            // MergeDown = 2 joins this cell with the two rows below it, so Parameter and Result
            // each span all three header rows.
            row.Cells[0].MergeDown = 2;
            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = ReportStyleNames.Bold;
            row.Cells[1].MergeDown = 2;
            row.Cells[2].AddParagraph(Resources.Local);
            // MergeRight = 7 spans eight columns, so Local covers columns 2–9 and Remote covers
            // 10–17.
            row.Cells[2].MergeRight = 7;
            row.Cells[2].Style = ReportStyleNames.CenterBold;
            row.Cells[10].AddParagraph(Resources.Remote);
            row.Cells[10].MergeRight = 7;
            row.Cells[10].Style = ReportStyleNames.CenterBold;
            
            #endregion

            #region Second Row

            Row row0 = _rfParameterTable.AddRow();
            row0.Cells[2].AddParagraph(Resources.WorstMargin);
            row0.Cells[2].Style = ReportStyleNames.CenterBold;
            // Each MergeRight = 3 spans four columns, one group per block of pair, number, limit
            // and frequency.
            row0.Cells[2].MergeRight = 3;
            row0.Cells[6].AddParagraph(Resources.WorstValue);
            row0.Cells[6].Style = ReportStyleNames.CenterBold;
            row0.Cells[6].MergeRight = 3;
            row0.Cells[10].AddParagraph(Resources.WorstMargin);
            row0.Cells[10].Style = ReportStyleNames.CenterBold;
            row0.Cells[10].MergeRight = 3;
            row0.Cells[14].AddParagraph(Resources.WorstValue);
            row0.Cells[14].Style = ReportStyleNames.CenterBold;
            row0.Cells[14].MergeRight = 3;

            #endregion

            #region Third Row

            Row row1 = _rfParameterTable.AddRow();
            row1.VerticalAlignment = VerticalAlignment.Center;

            // Field names fill all 16 data columns. Margin, value and limit are in dB and
            // frequency is in MHz, the same units the insert methods format.
            row1.Cells[2].AddParagraph(Resources.Pair);
            row1.Cells[2].Style = ReportStyleNames.Bold;
            row1.Cells[3].AddParagraph(Resources.Margin + " (dB)");
            row1.Cells[3].Style = ReportStyleNames.Bold;
            row1.Cells[4].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[4].Style = ReportStyleNames.Bold;
            row1.Cells[5].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[5].Style = ReportStyleNames.Bold;

            row1.Cells[6].AddParagraph(Resources.Pair);
            row1.Cells[6].Style = ReportStyleNames.Bold;
            row1.Cells[7].AddParagraph(Resources.Value + " (dB)");
            row1.Cells[7].Style = ReportStyleNames.Bold;
            row1.Cells[8].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[8].Style = ReportStyleNames.Bold;
            row1.Cells[9].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[9].Style = ReportStyleNames.Bold;

            row1.Cells[10].AddParagraph(Resources.Pair);
            row1.Cells[10].Style = ReportStyleNames.Bold;
            row1.Cells[11].AddParagraph(Resources.Margin + " (dB)");
            row1.Cells[11].Style = ReportStyleNames.Bold;
            row1.Cells[12].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[12].Style = ReportStyleNames.Bold;
            row1.Cells[13].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[13].Style = ReportStyleNames.Bold;

            row1.Cells[14].AddParagraph(Resources.Pair);
            row1.Cells[14].Style = ReportStyleNames.Bold;
            row1.Cells[15].AddParagraph(Resources.Value + " (dB)");
            row1.Cells[15].Style = ReportStyleNames.Bold;
            row1.Cells[16].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[16].Style = ReportStyleNames.Bold;
            row1.Cells[17].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[17].Style = ReportStyleNames.Bold;
            #endregion
        }

        /// <summary>
        /// Local-only variant for NSA instruments: a 1.8 cm parameter column plus nine 1.17 cm
        /// columns, 10 in all and about 12.3 cm wide. Its header rows match the first ten columns
        /// of the full table, so only the four-argument InsertRFParameterTable, which stops at
        /// column 9, fits it.
        /// </summary>
        private void SetNSARFParameterTable(Section section)
        {
            _rfParameterTable = section.AddTable();
            _rfParameterTable.Borders.Visible = true;

            _rfParameterTable.AddColumn(Unit.FromCentimeter(1.8)).Format.Alignment = ParagraphAlignment.Center;
            for (int i = 0; i < 9; i++)
            {
                _rfParameterTable.AddColumn(Unit.FromCentimeter(1.17)).Format.Alignment = ParagraphAlignment.Center;
            }

            #region First Row
            Row row = _rfParameterTable.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(Resources.Parameter);
            row.Cells[0].Style = ReportStyleNames.Bold;
            row.Cells[0].MergeDown = 2;
            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = ReportStyleNames.Bold;
            row.Cells[1].MergeDown = 2;
            row.Cells[2].AddParagraph(Resources.Local);
            // Column 2 plus seven to the right reaches column 9, the last column of this table.
            row.Cells[2].MergeRight = 7;
            row.Cells[2].Style = ReportStyleNames.CenterBold;
            #endregion

            #region Second Row

            Row row0 = _rfParameterTable.AddRow();
            row0.Cells[2].AddParagraph(Resources.WorstMargin);
            row0.Cells[2].Style = ReportStyleNames.CenterBold;
            row0.Cells[2].MergeRight = 3;
            row0.Cells[6].AddParagraph(Resources.WorstValue);
            row0.Cells[6].Style = ReportStyleNames.CenterBold;
            row0.Cells[6].MergeRight = 3;

            #endregion

            #region Third Row

            Row row1 = _rfParameterTable.AddRow();
            row1.VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[2].AddParagraph(Resources.Pair);
            row1.Cells[2].Style = ReportStyleNames.Bold;
            row1.Cells[3].AddParagraph(Resources.Margin + " (dB)");
            row1.Cells[3].Style = ReportStyleNames.Bold;
            row1.Cells[4].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[4].Style = ReportStyleNames.Bold;
            row1.Cells[5].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[5].Style = ReportStyleNames.Bold;

            row1.Cells[6].AddParagraph(Resources.Pair);
            row1.Cells[6].Style = ReportStyleNames.Bold;
            row1.Cells[7].AddParagraph(Resources.Value + " (dB)");
            row1.Cells[7].Style = ReportStyleNames.Bold;
            row1.Cells[8].AddParagraph(Resources.Limit + " (dB)");
            row1.Cells[8].Style = ReportStyleNames.Bold;
            row1.Cells[9].AddParagraph(Resources.Freq + " (MHz)");
            row1.Cells[9].Style = ReportStyleNames.Bold;
            #endregion
        }

        /// <summary>
        /// Writes one RF row across all 18 columns: name and result, then the local worst margin,
        /// local worst value, remote worst margin and remote worst value, four cells each (pair,
        /// number, limit, frequency). Missing numbers print a dash. Margins, values and limits keep
        /// one decimal, and frequencies keep two at 7.5 pt.
        /// </summary>
        private void InsertRFParameterTable(string name, ResultType result, CuRFMarginData worstMarginLocal,
                                            CuRFMarginData worstValueLocal, CuRFMarginData worstMarginRemote, CuRFMarginData worstValueRemote)
        {
            Row row = _rfParameterTable.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(name);
            row.Cells[0].Style = ReportStyleNames.Bold;

            row.Cells[1].AddParagraph(GetResultTypeString(result));
            row.Cells[1].Style = (result == ResultType.Fail || result == ResultType.MarginalFail) ? ReportStyleNames.RedCenterNormal : ReportStyleNames.CenterNormal;

            // An Info result is detailed only when the local worst-margin limit is above zero. A
            // null limit compares as false, so an Info row with no limit keeps only its name and
            // result.
            if (result != ResultType.Info || worstMarginLocal.Limit > 0)
            {
                row.Cells[2].AddParagraph(worstMarginLocal.Pair == null ? "-" : worstMarginLocal.Pair);
                row.Cells[2].Style = ReportStyleNames.Normal;
                row.Cells[3].AddParagraph(worstMarginLocal.Margin == null ? "-" : worstMarginLocal.Margin.Value.ToString("0.0"));
                row.Cells[3].Style = ReportStyleNames.RightNormal;
                // This assignment replaces the style set on the line above. The margin cell ends
                // up centred, and red when the margin is negative; a null margin keeps the plain
                // centred style.
                row.Cells[3].Style = (worstMarginLocal.Margin == null || worstMarginLocal.Margin >= 0) ? ReportStyleNames.CenterNormal : ReportStyleNames.RedCenterNormal;
                row.Cells[4].AddParagraph(worstMarginLocal.Limit == null ? "-" : worstMarginLocal.Limit.Value.ToString("0.0"));
                row.Cells[4].Style = ReportStyleNames.RightNormal;
                row.Cells[5].AddParagraph(worstMarginLocal.Freq == null ? "-" : worstMarginLocal.Freq.Value.ToString("0.00"));
                row.Cells[5].Style = ReportStyleNames.RightNormal;
                row.Cells[5].Format.Font.Size = Unit.FromPoint(7.5);

                // Unlike the local worst-margin pair, the worst-value and remote pair cells print
                // the Pair string as it is. A side that found no pair therefore shows an empty
                // cell here rather than a dash.
                row.Cells[6].AddParagraph(worstValueLocal.Pair);
                row.Cells[6].Style = ReportStyleNames.Normal;
                row.Cells[7].AddParagraph(worstValueLocal.Value == null ? "-" : worstValueLocal.Value.Value.ToString("0.0"));
                row.Cells[7].Style = ReportStyleNames.RightNormal;
                row.Cells[8].AddParagraph(worstValueLocal.Limit == null ? "-" : worstValueLocal.Limit.Value.ToString("0.0"));
                row.Cells[8].Style = ReportStyleNames.RightNormal;
                row.Cells[9].AddParagraph(worstValueLocal.Freq == null ? "-" : worstValueLocal.Freq.Value.ToString("0.00"));
                row.Cells[9].Style = ReportStyleNames.RightNormal;
                row.Cells[9].Format.Font.Size = Unit.FromPoint(7.5);

                row.Cells[10].AddParagraph(worstMarginRemote.Pair);
                row.Cells[10].Style = ReportStyleNames.Normal;
                row.Cells[11].AddParagraph(worstMarginRemote.Margin == null ? "-" : worstMarginRemote.Margin.Value.ToString("0.0"));
                row.Cells[11].Style = ReportStyleNames.RightNormal;
                row.Cells[11].Style = (worstMarginRemote.Margin == null || worstMarginRemote.Margin >= 0) ? ReportStyleNames.CenterNormal : ReportStyleNames.RedCenterNormal;
                row.Cells[12].AddParagraph(worstMarginRemote.Limit == null ? "-" : worstMarginRemote.Limit.Value.ToString("0.0"));
                row.Cells[12].Style = ReportStyleNames.RightNormal;
                row.Cells[13].AddParagraph(worstMarginRemote.Freq == null ? "-" : worstMarginRemote.Freq.Value.ToString("0.00"));
                row.Cells[13].Style = ReportStyleNames.RightNormal;
                row.Cells[13].Format.Font.Size = Unit.FromPoint(7.5);

                row.Cells[14].AddParagraph(worstValueRemote.Pair);
                row.Cells[14].Style = ReportStyleNames.Normal;
                row.Cells[15].AddParagraph(worstValueRemote.Value == null ? "-" : worstValueRemote.Value.Value.ToString("0.0"));
                row.Cells[15].Style = ReportStyleNames.RightNormal;
                row.Cells[16].AddParagraph(worstValueRemote.Limit == null ? "-" : worstValueRemote.Limit.Value.ToString("0.0"));
                row.Cells[16].Style = ReportStyleNames.RightNormal;
                row.Cells[17].AddParagraph(worstValueRemote.Freq == null ? "-" : worstValueRemote.Freq.Value.ToString("0.00"));
                row.Cells[17].Style = ReportStyleNames.RightNormal;
                row.Cells[17].Format.Font.Size = Unit.FromPoint(7.5);
            }
        }

        /// <summary>
        /// Local-only row with the same layout as columns 0–9 of the six-argument overload and the
        /// same Info rule. It is used for single-ended results and for every NSA result.
        /// </summary>
        private void InsertRFParameterTable(string name, ResultType result, CuRFMarginData worstMarginLocal, CuRFMarginData worstValueLocal)
        {
            Row row = _rfParameterTable.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(name);
            row.Cells[0].Style = ReportStyleNames.Bold;

            row.Cells[1].AddParagraph(GetResultTypeString(result));
            row.Cells[1].Style = (result == ResultType.Fail || result == ResultType.MarginalFail) ? ReportStyleNames.RedCenterNormal : ReportStyleNames.CenterNormal;

            if (result != ResultType.Info || worstMarginLocal.Limit > 0f)//special for hide when the data is zero.
            {
                row.Cells[2].AddParagraph(worstMarginLocal.Pair == null ? "-" : worstMarginLocal.Pair);
                row.Cells[2].Style = ReportStyleNames.Normal;
                row.Cells[3].AddParagraph(worstMarginLocal.Margin == null ? "-" : worstMarginLocal.Margin.Value.ToString("0.0"));
                row.Cells[3].Style = ReportStyleNames.RightNormal;
                row.Cells[3].Style = (worstMarginLocal.Margin == null || worstMarginLocal.Margin >= 0) ? ReportStyleNames.CenterNormal : ReportStyleNames.RedCenterNormal;
                row.Cells[4].AddParagraph(worstMarginLocal.Limit == null ? "-" : worstMarginLocal.Limit.Value.ToString("0.0"));
                row.Cells[4].Style = ReportStyleNames.RightNormal;
                row.Cells[5].AddParagraph(worstMarginLocal.Freq == null ? "-" : worstMarginLocal.Freq.Value.ToString("0.00"));
                row.Cells[5].Style = ReportStyleNames.RightNormal;
                row.Cells[5].Format.Font.Size = Unit.FromPoint(7.5);

                row.Cells[6].AddParagraph(worstValueLocal.Pair);
                row.Cells[6].Style = ReportStyleNames.Normal;
                row.Cells[7].AddParagraph(worstValueLocal.Value == null ? "-" : worstValueLocal.Value.Value.ToString("0.0"));
                row.Cells[7].Style = ReportStyleNames.RightNormal;
                row.Cells[8].AddParagraph(worstValueLocal.Limit == null ? "-" : worstValueLocal.Limit.Value.ToString("0.0"));
                row.Cells[8].Style = ReportStyleNames.RightNormal;
                row.Cells[9].AddParagraph(worstValueLocal.Freq == null ? "-" : worstValueLocal.Freq.Value.ToString("0.00"));
                row.Cells[9].Style = ReportStyleNames.RightNormal;
            }

        }

        /// <summary>
        /// Finds the worst margin and the worst value on each side for one RF result and appends
        /// its row to _rfParameterTable. It asks the result for per-pair tuples, read here as
        /// frequency, value, limit and margin (Item1 to Item4), and drops pairs whose validity bit
        /// is clear. It then takes the smallest margin and, depending on type, the extreme value.
        /// Dual-ended tests use the six-argument row and all others use the four-argument row.
        /// </summary>
        private void ProcessRFParameter(RFResult rfResult, bool showChart)
        {
            bool isDualEnded;

            CuRFMarginData worstMarginLocal = new CuRFMarginData();
            CuRFMarginData worstValueLocal = new CuRFMarginData();
            CuRFMarginData worstMarginRemote = new CuRFMarginData();
            CuRFMarginData worstValueRemote = new CuRFMarginData();

            
            if (rfResult.CuTestResult.TestResult.Version >= ReportCommon.ModifyBasicPassFail_V2_Version)
            {
                isDualEnded = rfResult.CuTestResult.TestType == CopperTestType.DualEnded;
            }
            else
            {
                isDualEnded = !rfResult.CuTestResult.TestOptions.HasFlag(CopperTestOptions.SingleEnded);
            }

            // NSA results always take the single-ended path so their rows fit the 10-column NSA
            // table; this overrides whatever the version check decided.
            if (TestResult.LocalDeviceInfo.InstrumentType == "NSA")
            {
                isDualEnded = false;
            }
           
            // Pairs start as empty strings, so a side with no data prints a blank pair cell rather
            // than a null.
            worstMarginLocal.Pair = "";
            worstValueLocal.Pair = "";
            worstMarginRemote.Pair = "";
            worstValueRemote.Pair = "";

            switch (rfResult.RFType)
            {
                case RFType.IL:
                    {
                        // The second argument is 4 for PairWise data, 6 for PairCombo and 12 for
                        // PairComboACRF, matching the number of validity bits each case checks
                        // below.
                        Dictionary<PairWise, Tuple<double, double, double, double>> premarginsL = rfResult.GetWorstMarginData<PairWise>(false, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> premarginsR = rfResult.GetWorstMarginData<PairWise>(true, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> valuesL = rfResult.GetWorstValueData<PairWise>(false, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> valuesR = rfResult.GetWorstValueData<PairWise>(true, 4);

                        EnumDescriptionTypeConverter<PairWise> encv = new EnumDescriptionTypeConverter<PairWise>();
                        #region Validation if we show the pairs or not.

                        // Each clear PairWiseValid bit removes its pair from all four
                        // dictionaries, so an invalid pair can never be chosen as the worst margin
                        // or worst value.
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x01) != 1)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_12);
                            premarginsR.Remove(PairWise.PAIR_12);
                            valuesL.Remove(PairWise.PAIR_12);
                            valuesR.Remove(PairWise.PAIR_12);

                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x02) != 2)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_36);
                            premarginsR.Remove(PairWise.PAIR_36);
                            valuesL.Remove(PairWise.PAIR_36);
                            valuesR.Remove(PairWise.PAIR_36);
                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x04) != 4)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_45);
                            premarginsR.Remove(PairWise.PAIR_45);
                            valuesL.Remove(PairWise.PAIR_45);
                            valuesR.Remove(PairWise.PAIR_45);
                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x08) != 8)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_78);
                            premarginsR.Remove(PairWise.PAIR_78);
                            valuesL.Remove(PairWise.PAIR_78);
                            valuesR.Remove(PairWise.PAIR_78);
                        }
                        #endregion

                        if (premarginsL.Count != 0)
                        {
                            // The worst margin is the smallest Item4. For IL the worst value is
                            // the largest Item2, taken with LastOrDefault after an ascending sort,
                            // so losses of 18.2, 21.5 and 19.0 pick 21.5. IL fills only the local
                            // side, even on a dual-ended test.
                            var premarginlL = premarginsL.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var premarginlR = premarginsR.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var valuelL = valuesL.OrderBy(data => data.Value.Item2).LastOrDefault();
                            var valuelR = valuesR.OrderBy(data => data.Value.Item2).LastOrDefault();

                            if (premarginsL.Count > 0)
                            {
                                worstMarginLocal.Pair = encv.GetDescription(premarginlL.Key);
                                worstMarginLocal.Freq = premarginlL.Value.Item1;
                                worstMarginLocal.Value = premarginlL.Value.Item2;
                                worstMarginLocal.Limit = premarginlL.Value.Item3;
                                worstMarginLocal.Margin = premarginlL.Value.Item4;
                            }
                            if (valuesL.Count > 0)
                            {
                                worstValueLocal.Pair = encv.GetDescription(valuelL.Key);
                                worstValueLocal.Freq = valuelL.Value.Item1;
                                worstValueLocal.Value = valuelL.Value.Item2;
                                worstValueLocal.Limit = valuelL.Value.Item3;
                                worstValueLocal.Margin = valuelL.Value.Item4;
                            }
                        }
                        break;
                    }
                case RFType.RL:
                case RFType.PSACRN:
                case RFType.PSACRF:
                case RFType.PSNEXT:
                case RFType.TCL:
                case RFType.ELTCTL:
                    {
                        Dictionary<PairWise, Tuple<double, double, double, double>> premarginsL = rfResult.GetWorstMarginData<PairWise>(false, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> premarginsR = rfResult.GetWorstMarginData<PairWise>(true, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> valuesL = rfResult.GetWorstValueData<PairWise>(false, 4);
                        Dictionary<PairWise, Tuple<double, double, double, double>> valuesR = rfResult.GetWorstValueData<PairWise>(true, 4);

                        EnumDescriptionTypeConverter<PairWise> encv = new EnumDescriptionTypeConverter<PairWise>();

                        #region Validation if we show the pairs or not.

                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x01) != 1)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_12);
                            premarginsR.Remove(PairWise.PAIR_12);
                            valuesL.Remove(PairWise.PAIR_12);
                            valuesR.Remove(PairWise.PAIR_12);

                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x02) != 2)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_36);
                            premarginsR.Remove(PairWise.PAIR_36);
                            valuesL.Remove(PairWise.PAIR_36);
                            valuesR.Remove(PairWise.PAIR_36);
                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x04) != 4)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_45);
                            premarginsR.Remove(PairWise.PAIR_45);
                            valuesL.Remove(PairWise.PAIR_45);
                            valuesR.Remove(PairWise.PAIR_45);
                        }
                        if ((((int)rfResult.CuTestResult.PairWiseValid) & 0x08) != 8)//use for PairWiseFlag 
                        {
                            premarginsL.Remove(PairWise.PAIR_78);
                            premarginsR.Remove(PairWise.PAIR_78);
                            valuesL.Remove(PairWise.PAIR_78);
                            valuesR.Remove(PairWise.PAIR_78);
                        }
                        #endregion

                        if (premarginsL.Count != 0)
                        {
                            // For these types the worst value is the smallest Item2, the first
                            // entry after an ascending sort; values of 24.0, 19.3 and 22.1 pick
                            // 19.3.
                            var premarginlL = premarginsL.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var premarginlR = premarginsR.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var valuelL = valuesL.OrderBy(data => data.Value.Item2).FirstOrDefault();
                            var valuelR = valuesR.OrderBy(data => data.Value.Item2).FirstOrDefault();

                            if (premarginsL.Count > 0)
                            {
                                worstMarginLocal.Pair = encv.GetDescription(premarginlL.Key);
                                worstMarginLocal.Freq = premarginlL.Value.Item1;
                                worstMarginLocal.Value = premarginlL.Value.Item2;
                                worstMarginLocal.Limit = premarginlL.Value.Item3;
                                worstMarginLocal.Margin = premarginlL.Value.Item4;
                            }
                            if (valuesL.Count > 0)
                            {
                                worstValueLocal.Pair = encv.GetDescription(valuelL.Key);
                                worstValueLocal.Freq = valuelL.Value.Item1;
                                worstValueLocal.Value = valuelL.Value.Item2;
                                worstValueLocal.Limit = valuelL.Value.Item3;
                                worstValueLocal.Margin = valuelL.Value.Item4;
                            }

                            // Remote results are copied only for dual-ended tests. Otherwise the
                            // four-argument row is used and the remote objects are never printed.
                            if (isDualEnded) //dual ended
                            {
                                if (premarginsR.Count > 0)
                                {
                                    worstMarginRemote.Pair = encv.GetDescription(premarginlR.Key);
                                    worstMarginRemote.Freq = premarginlR.Value.Item1;
                                    worstMarginRemote.Value = premarginlR.Value.Item2;
                                    worstMarginRemote.Limit = premarginlR.Value.Item3;
                                    worstMarginRemote.Margin = premarginlR.Value.Item4;
                                }
                                if (valuesR.Count > 0)
                                {
                                    worstValueRemote.Pair = encv.GetDescription(valuelR.Key);
                                    worstValueRemote.Freq = valuelR.Value.Item1;
                                    worstValueRemote.Value = valuelR.Value.Item2;
                                    worstValueRemote.Limit = valuelR.Value.Item3;
                                    worstValueRemote.Margin = valuelR.Value.Item4;
                                }
                            }
                        }



                        break;
                    }
                case RFType.NEXT:
                case RFType.ACRN:
                    {
                        // NEXT and ACRN work per pair combination. The six entries are removed by
                        // PairComboValid bits 0x01 to 0x20, in the order 1236, 1245, 1278, 3645,
                        // 3678 and 4578.
                        Dictionary<PairCombo, Tuple<double, double, double, double>> premarginsL = rfResult.GetWorstMarginData<PairCombo>(false, 6);
                        Dictionary<PairCombo, Tuple<double, double, double, double>> premarginsR = rfResult.GetWorstMarginData<PairCombo>(true, 6);
                        Dictionary<PairCombo, Tuple<double, double, double, double>> valuesL = rfResult.GetWorstValueData<PairCombo>(false, 6);
                        Dictionary<PairCombo, Tuple<double, double, double, double>> valuesR = rfResult.GetWorstValueData<PairCombo>(true, 6);

                        EnumDescriptionTypeConverter<PairCombo> encv = new EnumDescriptionTypeConverter<PairCombo>();

                        #region Validation if we show the pairs or not.

                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x01) != 1)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_1236);
                            premarginsR.Remove(PairCombo.PAIR_1236);
                            valuesL.Remove(PairCombo.PAIR_1236);
                            valuesR.Remove(PairCombo.PAIR_1236);

                        }
                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x02) != 2)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_1245);
                            premarginsR.Remove(PairCombo.PAIR_1245);
                            valuesL.Remove(PairCombo.PAIR_1245);
                            valuesR.Remove(PairCombo.PAIR_1245);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x04) != 4)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_1278);
                            premarginsR.Remove(PairCombo.PAIR_1278);
                            valuesL.Remove(PairCombo.PAIR_1278);
                            valuesR.Remove(PairCombo.PAIR_1278);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x08) != 8)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_3645);
                            premarginsR.Remove(PairCombo.PAIR_3645);
                            valuesL.Remove(PairCombo.PAIR_3645);
                            valuesR.Remove(PairCombo.PAIR_3645);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x10) != 16)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_3678);
                            premarginsR.Remove(PairCombo.PAIR_3678);
                            valuesL.Remove(PairCombo.PAIR_3678);
                            valuesR.Remove(PairCombo.PAIR_3678);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboValid) & 0x20) != 32)//use for PairComboFlag 
                        {
                            premarginsL.Remove(PairCombo.PAIR_4578);
                            premarginsR.Remove(PairCombo.PAIR_4578);
                            valuesL.Remove(PairCombo.PAIR_4578);
                            valuesR.Remove(PairCombo.PAIR_4578);
                        }
                        #endregion

                        if (premarginsL.Count != 0)
                        {
                            var premarginlL = premarginsL.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var premarginlR = premarginsR.OrderBy(data => data.Value.Item4).FirstOrDefault();
                            var valuelL = valuesL.OrderBy(data => data.Value.Item2).FirstOrDefault();
                            var valuelR = valuesR.OrderBy(data => data.Value.Item2).FirstOrDefault();

                            if (premarginsL.Count > 0)
                            {
                                worstMarginLocal.Pair = encv.GetDescription(premarginlL.Key);
                                worstMarginLocal.Freq = premarginlL.Value.Item1;
                                worstMarginLocal.Value = premarginlL.Value.Item2;
                                worstMarginLocal.Limit = premarginlL.Value.Item3;
                                worstMarginLocal.Margin = premarginlL.Value.Item4;
                            }
                            if (valuesL.Count > 0)
                            {
                                worstValueLocal.Pair = encv.GetDescription(valuelL.Key);
                                worstValueLocal.Freq = valuelL.Value.Item1;
                                worstValueLocal.Value = valuelL.Value.Item2;
                                worstValueLocal.Limit = valuelL.Value.Item3;
                                worstValueLocal.Margin = valuelL.Value.Item4;
                            }

                            // As in the per-pair case, the remote side is filled only when the row
                            // will be written with the six-argument overload.
                            if (isDualEnded)
                            {
                                if (premarginsR.Count > 0)
                                {
                                    worstMarginRemote.Pair = encv.GetDescription(premarginlR.Key);
                                    worstMarginRemote.Freq = premarginlR.Value.Item1;
                                    worstMarginRemote.Value = premarginlR.Value.Item2;
                                    worstMarginRemote.Limit = premarginlR.Value.Item3;
                                    worstMarginRemote.Margin = premarginlR.Value.Item4;
                                }
                                if (valuesR.Count > 0)
                                {
                                    worstValueRemote.Pair = encv.GetDescription(valuelR.Key);
                                    worstValueRemote.Freq = valuelR.Value.Item1;
                                    worstValueRemote.Value = valuelR.Value.Item2;
                                    worstValueRemote.Limit = valuelR.Value.Item3;
                                    worstValueRemote.Margin = valuelR.Value.Item4;
                                }
                            }
                        }



                        break;
                    }
                case RFType.ACRF:
                    {
                        Dictionary<PairComboACRF, Tuple<double, double, double, double>> premarginsL = rfResult.GetWorstMarginData<PairComboACRF>(false, 12);
                        Dictionary<PairComboACRF, Tuple<double, double, double, double>> premarginsR = rfResult.GetWorstMarginData<PairComboACRF>(true, 12);
                        Dictionary<PairComboACRF, Tuple<double, double, double, double>> valuesL = rfResult.GetWorstValueData<PairComboACRF>(false, 12);
                        Dictionary<PairComboACRF, Tuple<double, double, double, double>> valuesR = rfResult.GetWorstValueData<PairComboACRF>(true, 12);

                        EnumDescriptionTypeConverter<PairComboACRF> encv = new EnumDescriptionTypeConverter<PairComboACRF>();

                        #region Validation if we show the pairs or not.

                        // The twelve ACRF combinations are filtered by PairComboACRFValid. Bits
                        // are tied to combinations by this code's own mapping, not by the order of
                        // these blocks; for example, 0x08 guards PAIR_3612 and 0x100 guards
                        // PAIR_4578.
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x01) != 1) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_1236);
                            premarginsR.Remove(PairComboACRF.PAIR_1236);
                            valuesL.Remove(PairComboACRF.PAIR_1236);
                            valuesR.Remove(PairComboACRF.PAIR_1236);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x02) != 2) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_1245);
                            premarginsR.Remove(PairComboACRF.PAIR_1245);
                            valuesL.Remove(PairComboACRF.PAIR_1245);
                            valuesR.Remove(PairComboACRF.PAIR_1245);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x04) != 4) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_1278);
                            premarginsR.Remove(PairComboACRF.PAIR_1278);
                            valuesL.Remove(PairComboACRF.PAIR_1278);
                            valuesR.Remove(PairComboACRF.PAIR_1278);
                        }

                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x10) != 16) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_3645);
                            premarginsR.Remove(PairComboACRF.PAIR_3645);
                            valuesL.Remove(PairComboACRF.PAIR_3645);
                            valuesR.Remove(PairComboACRF.PAIR_3645);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x20) != 32) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_3678);
                            premarginsR.Remove(PairComboACRF.PAIR_3678);
                            valuesL.Remove(PairComboACRF.PAIR_3678);
                            valuesR.Remove(PairComboACRF.PAIR_3678);
                        }

                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x100) != 256) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_4578);
                            premarginsR.Remove(PairComboACRF.PAIR_4578);
                            valuesL.Remove(PairComboACRF.PAIR_4578);
                            valuesR.Remove(PairComboACRF.PAIR_4578);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x08) != 8) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_3612);
                            premarginsR.Remove(PairComboACRF.PAIR_3612);
                            valuesL.Remove(PairComboACRF.PAIR_3612);
                            valuesR.Remove(PairComboACRF.PAIR_3612);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x40) != 64) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_4512);
                            premarginsR.Remove(PairComboACRF.PAIR_4512);
                            valuesL.Remove(PairComboACRF.PAIR_4512);
                            valuesR.Remove(PairComboACRF.PAIR_4512);
                        }

                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x200) != 512) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_7812);
                            premarginsR.Remove(PairComboACRF.PAIR_7812);
                            valuesL.Remove(PairComboACRF.PAIR_7812);
                            valuesR.Remove(PairComboACRF.PAIR_7812);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x80) != 128) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_4536);
                            premarginsR.Remove(PairComboACRF.PAIR_4536);
                            valuesL.Remove(PairComboACRF.PAIR_4536);
                            valuesR.Remove(PairComboACRF.PAIR_4536);
                        }

                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x400) != 1024) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_7836);
                            premarginsR.Remove(PairComboACRF.PAIR_7836);
                            valuesL.Remove(PairComboACRF.PAIR_7836);
                            valuesR.Remove(PairComboACRF.PAIR_7836);
                        }
                        if ((((int)rfResult.CuTestResult.PairComboACRFValid) & 0x800) != 2048) // use for PairComboACRFFlag 
                        {
                            premarginsL.Remove(PairComboACRF.PAIR_7845);
                            premarginsR.Remove(PairComboACRF.PAIR_7845);
                            valuesL.Remove(PairComboACRF.PAIR_7845);
                            valuesR.Remove(PairComboACRF.PAIR_7845);
                        }
                        #endregion

                        // Unlike the other cases there is no outer emptiness check here.
                        // FirstOrDefault on an empty dictionary yields a default entry, and the
                        // Count checks below keep that entry from being used.
                        var premarginlL = premarginsL.OrderBy(data => data.Value.Item4).FirstOrDefault();
                        var premarginlR = premarginsR.OrderBy(data => data.Value.Item4).FirstOrDefault();
                        var valuelL = valuesL.OrderBy(data => data.Value.Item2).FirstOrDefault();
                        var valuelR = valuesR.OrderBy(data => data.Value.Item2).FirstOrDefault();

                        if (premarginsL.Count > 0)
                        {
                            worstMarginLocal.Pair = encv.GetDescription(premarginlL.Key);
                            worstMarginLocal.Freq = premarginlL.Value.Item1;
                            worstMarginLocal.Value = premarginlL.Value.Item2;
                            worstMarginLocal.Limit = premarginlL.Value.Item3;
                            worstMarginLocal.Margin = premarginlL.Value.Item4;
                        }
                        if (valuesL.Count > 0)
                        {
                            worstValueLocal.Pair = encv.GetDescription(valuelL.Key);
                            worstValueLocal.Freq = valuelL.Value.Item1;
                            worstValueLocal.Value = valuelL.Value.Item2;
                            worstValueLocal.Limit = valuelL.Value.Item3;
                            worstValueLocal.Margin = valuelL.Value.Item4;
                        }

                        if (isDualEnded)
                        {
                            if (premarginsR.Count > 0)
                            {
                                worstMarginRemote.Pair = encv.GetDescription(premarginlR.Key);
                                worstMarginRemote.Freq = premarginlR.Value.Item1;
                                worstMarginRemote.Value = premarginlR.Value.Item2;
                                worstMarginRemote.Limit = premarginlR.Value.Item3;
                                worstMarginRemote.Margin = premarginlR.Value.Item4;
                            }
                            if (valuesR.Count > 0)
                            {
                                worstValueRemote.Pair = encv.GetDescription(valuelR.Key);
                                worstValueRemote.Freq = valuelR.Value.Item1;
                                worstValueRemote.Value = valuelR.Value.Item2;
                                worstValueRemote.Limit = valuelR.Value.Item3;
                                worstValueRemote.Margin = valuelR.Value.Item4;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
            // The overload has to match the table built in CreateContent: the dual-ended form
            // writes cells up to column 17, which exist only in the 18-column table.
            if (isDualEnded)
            {
                InsertRFParameterTable(GetRFTypeName(rfResult.RFType), rfResult.Result, worstMarginLocal, worstValueLocal, worstMarginRemote, worstValueRemote);
            }
            else
            {
                InsertRFParameterTable(GetRFTypeName(rfResult.RFType), rfResult.Result, worstMarginLocal, worstValueLocal);
            }

        }

        /// <summary>
        /// Adds the chart grid to the document's last section with three 6.6 cm columns, 19.8 cm in
        /// all. Each chart and its title share one cell.
        /// </summary>
        private void SetChartTable(Document document)
        {
            _chartTable = document.LastSection.AddTable();
            _chartTable.AddColumn(Unit.FromCentimeter(6.6)).Format.Alignment = ParagraphAlignment.Center;
            _chartTable.AddColumn(Unit.FromCentimeter(6.6)).Format.Alignment = ParagraphAlignment.Center;
            _chartTable.AddColumn(Unit.FromCentimeter(6.6)).Format.Alignment = ParagraphAlignment.Center;
        }

        private void ProcessChartTable()//use for dynamic collecting valid data
        {
            // Rows are reserved up front. Every AddRow appends a row and each variable keeps only
            // the last one added, so the earlier rows stay empty as spacers. Without a full report
            // there are one row for row, two ending in row0, two ending in row2 and four ending in
            // row6, and a full report adds one, two and two more to the first three groups. Charts
            // then go into row (slots 1–3), row0 (4–6), row2 (7–9) and row6 (10–12).
            Row row = _chartTable.AddRow();
            if (_appSetting.IsFullReport)
            {
                row = _chartTable.AddRow();
            }

            Row row0 = _chartTable.AddRow();
            row0 = _chartTable.AddRow();

            if (_appSetting.IsFullReport)
            {
                row0 = _chartTable.AddRow();
                row0 = _chartTable.AddRow();
            }

            Row row2 = _chartTable.AddRow();
            row2 = _chartTable.AddRow();

            if (_appSetting.IsFullReport)
            {
                row2 = _chartTable.AddRow();
                row2 = _chartTable.AddRow();
            }

            Row row6 = _chartTable.AddRow();
            row6 = _chartTable.AddRow();
            row6 = _chartTable.AddRow();
            row6 = _chartTable.AddRow();

            bool isDualEnded;
            if (TestResult.Version >= ReportCommon.ModifyBasicPassFail_V2_Version)
            {
                isDualEnded = TestResult.CuTestResult.TestType == CopperTestType.DualEnded;
            }
            else
            {
                isDualEnded = !TestResult.CuTestResult.TestOptions.HasFlag(CopperTestOptions.SingleEnded);
            }

            //always

            SetChartRowColumn(row, 1).AddParagraph(Resources.IL).Style = ReportStyleNames.Subtitle;
            // IL and RL always take slots 1 and 2 of the first chart row, and IL is drawn from
            // local data only.
            SetChartRowColumn(row, 2).AddParagraph(Resources.RL).Style = ReportStyleNames.Subtitle;

            //IL
            if (_appSetting.IsFullReport)
            {
                SetChartRowColumn(row, 1).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), false));
                SetChartRowColumn(row, 2).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), isDualEnded));
            }
            else
            {
                SetChartRowColumn(row, 1).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), false));
                SetChartRowColumn(row, 2).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), isDualEnded));
            }

            // rfCount is the next free slot, numbered 1 to 12 across the grid. SetChartRowColumn
            // maps a slot to its column, and the conditions before each chart pick the row. Each
            // chart that is added advances the slot by one, so slots fill in the order the blocks
            // below appear.
            int rfCount = 3;
            // A detached placeholder row. Every block reassigns row13 for the slots it can reach
            // before writing to it.
            Row row13 = new Row();
            
            if (TestResult.CuTestResult.PairComboValid != PairComboFlag.None)
            {
                // NEXT is the first optional chart, so it can only land in slot 3.
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.NEXT).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXT), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXT), isDualEnded));
                }
                rfCount++;
            }

            if (TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && TestResult.CuTestResult.TestType != CopperTestType.SingleEnded)
            {
                // Each block tests only the slot ranges it can reach at that point. TCL, for
                // example, can only be slot 3 or 4, while PS-NEXT can reach slot 10 when every
                // earlier chart was added.
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if(rfCount==4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.TCL).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.TCL), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.TCL), isDualEnded));
                }
                rfCount++;
            }

            // TCTL/ELTCTL needs the same conditions as TCL plus ShowELTCTL, and its title depends
            // on IsELTCTL.
            if(TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && TestResult.CuTestResult.TestType != CopperTestType.SingleEnded && _appSetting.ShowELTCTL)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }

                if (TestResult.CuTestResult.IsELTCTL)
                {
                    SetChartRowColumn(row13, rfCount).AddParagraph(Resources.ELTCTL).Style = ReportStyleNames.Subtitle;
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).AddParagraph(Resources.TCTL).Style = ReportStyleNames.Subtitle;
                }
                    
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ELTCTL), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ELTCTL), isDualEnded));
                }
                rfCount++;
            }

            if (TestResult.CuTestResult.PairComboACRFValid != PairComboACRFFlag.None)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }

                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.ACRF).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRF), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRF), isDualEnded));
                }
                rfCount++;

            }

            // ACRN uses the same PairComboValid gate as NEXT, so the two charts appear or
            // disappear together.
            if(TestResult.CuTestResult.PairComboValid != PairComboFlag.None)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }

                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.ACRN).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRN), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.ACRN), isDualEnded));
                }
                rfCount++;
            }

            // The PS-ACRF, PS-ACRN and PS-NEXT charts depend on PairWiseValid and their own
            // settings, not on the single-ended check used for TCL.
            if(TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && _appSetting.ShowPSACRF)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }

                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.PSACRF).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRF), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRF), isDualEnded));
                }
                rfCount++;
            }

            if (TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && _appSetting.ShowPSACRN)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }
                if (rfCount == 10 || rfCount == 11) { row13 = row6; }

                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.PSACRN).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRN), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSACRN), isDualEnded));
                }
                rfCount++;
            }

            if (TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && _appSetting.ShowPSNEXT)
            {
                if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }
                if (rfCount == 10 || rfCount == 11) { row13 = row6; }

                SetChartRowColumn(row13, rfCount).AddParagraph(Resources.PSNEXT).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSNEXT), isDualEnded));
                }
                else
                {
                    SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.PSNEXT), isDualEnded));
                }
                rfCount++;

                // When PS-NEXT leaves the next slot at 10 or 11, two more rows are appended to the
                // end of the table. row13 is reassigned to them, but the next block picks its row
                // again from rfCount.
                if (rfCount == 10 || rfCount == 11)
                {
                    row13 = _chartTable.AddRow();
                    row13 = _chartTable.AddRow();
                }
            }

            if (TestResult.CuTestResult.PairWiseValid != PairWiseFlag.None && _appSetting.ShowRLLocator)
            {
                // A locator chart is drawn only when its result has more than one sweep point.
                // FirstOrDefault has to find the RLLocator entry here, because the property is
                // read without a null check.
                if (TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RLLocator).TotalSweepPts > 1)
                {
                    if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                    if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                    if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }
                    if (rfCount == 10 || rfCount == 11) { row13 = row6; }
                    SetChartRowColumn(row13, rfCount).AddParagraph(Resources.RLLocator).Style = ReportStyleNames.Subtitle;
                    if (_appSetting.IsFullReport)
                    {
                        // Locator charts are always drawn from local data only.
                        SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RLLocator), false));
                    }
                    else
                    {
                        SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RLLocator), false));
                    }
                    rfCount++;
                    if (rfCount == 10 || rfCount == 11)
                    {
                        row13 = _chartTable.AddRow();
                        row13 = _chartTable.AddRow();
                    }
                }
            }

            // NEXTLocator is the last block and does not advance rfCount afterwards. It can land
            // in any slot up to 12, depending on how many charts came before it.
            if (TestResult.CuTestResult.PairComboValid != PairComboFlag.None && _appSetting.ShowNEXTLocator)
            {
                if (TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXTLocator).TotalSweepPts > 1)
                {
                    if (rfCount == 1 || rfCount == 2 || rfCount == 3) { row13 = row; }
                    if (rfCount == 4 || rfCount == 5 || rfCount == 6) { row13 = row0; }
                    if (rfCount == 7 || rfCount == 8 || rfCount == 9) { row13 = row2; }
                    if (rfCount == 10 || rfCount == 11 || rfCount == 12) { row13 = row6; }
                    SetChartRowColumn(row13, rfCount).AddParagraph(Resources.NEXTLocator).Style = ReportStyleNames.Subtitle;
                    if (_appSetting.IsFullReport)
                    {
                        SetChartRowColumn(row13, rfCount).Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXTLocator), false));
                    }
                    else
                    {
                        SetChartRowColumn(row13, rfCount).Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXTLocator), false));
                    }
                    if (rfCount == 10 || rfCount == 11 || rfCount == 12)
                    {
                        row13 = _chartTable.AddRow();
                        row13 = _chartTable.AddRow();
                    }
                }
            }
        }

        /// <summary>
        /// Maps slots 1–12 to column (slot − 1) mod 3, so slot 8 goes to column 1. Any other value
        /// goes to column 2. The row passed in decides which grid row is used.
        /// </summary>
        private Cell SetChartRowColumn(Row row, int i)
        {
            switch (i)
            {
                case 1:
                    return row[0];
                case 2:
                    return row[1];
                case 3:
                    return row[2];
                case 4:
                    return row[0];
                case 5:
                    return row[1];
                case 6:
                    return row[2];
                case 7:
                    return row[0];
                case 8:
                    return row[1];
                case 9:
                    return row[2];
                case 10:
                    return row[0];
                case 11:
                    return row[1];
                case 12:
                    return row[2];
                default:
                    return row[2];
            }
        }

        private void ProcessSETChartTable()
        {
            Row row = _chartTable.AddRow();

            bool isDualEnded = TestResult.CuTestResult.TestType == CopperTestType.DualEnded;

            //RL
            row[0].AddParagraph(Resources.RL).Style = ReportStyleNames.Subtitle;
            row[0].AddParagraph();
            if (_appSetting.IsFullReport)
            {
                row[0].Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), isDualEnded));
            }
            else
            {
                row[0].Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), isDualEnded));
            }

            //NEXT
            if (TestResult.CuTestResult.PairComboValid != PairComboFlag.None)
            {
                row[1].AddParagraph(Resources.NEXT).Style = ReportStyleNames.Subtitle;
                if (_appSetting.IsFullReport)
                {
                    row[1].Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXT), isDualEnded));
                }
                else
                {
                    row[1].Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.NEXT), isDualEnded));
                }
            }

        }

        /// <summary>
        /// Places RL in column 0 and IL in column 1 of a single row. Both are drawn from local data
        /// only, as native charts or as images depending on IsFullReport.
        /// </summary>
        private void ProcessCoaxChartTable()
        {
            Row row = _chartTable.AddRow();

            row[0].AddParagraph(Resources.RL).Style = ReportStyleNames.Subtitle;//rl
            row[1].AddParagraph(Resources.IL).Style = ReportStyleNames.Subtitle;

            if (_appSetting.IsFullReport)
            {
                row[0].Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), false));
                row[1].Add(AddLineChart(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), false));
            }
            else
            {
                row[0].Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.RL), false));
                row[1].Add(AddLineChartImage(TestResult.CuTestResult.RFResults.FirstOrDefault(result => result.RFType == RFType.IL), false));
            }
        }
        /// <summary>
        /// Draws a 1 pt single black box around a block of _rfParameterTable, starting at
        /// startColumn and startRow and spanning the given number of columns. The box is as tall as
        /// the rows present when the method is called, so any row added afterwards falls outside
        /// it.
        /// </summary>
        private void SetTableEdge(int startColumn, int startRow, int columns)
        {
            _rfParameterTable.SetEdge(startColumn, startRow, columns, _rfParameterTable.Rows.Count, Edge.Box, BorderStyle.Single, Unit.FromPoint(1), Colors.Black);
        }

    }
}
