/*
 * Builds the MigraDoc PDF page for an OTDR test result. The page has a header table of device,
 * probe and test settings, and then, for each of up to two wavelengths, a trace chart, a one-row
 * summary of length, loss and overall result, and a table of events. CreateContent fills the
 * header and then calls SetMainTable, which lays out six indented one-row tables and fills only
 * those for wavelengths that have trace samples and events. For each wavelength the chart builder
 * runs first and sets isKm, which that wavelength's summary and event tables then read to choose
 * km/mile or m/ft headings and formats. The summary methods also leave their totals and overall
 * result in public properties, so after a two-wavelength page those hold the second wavelength's
 * values.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Twilight.Module.Report.Services;
using MigraDocCore.DocumentObjectModel.Shapes;
using System.Collections.Generic;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.OTDR;
using Twilight.Module.Report.Models;
using System.Linq;
using Twilight.Infrastructure.Globalization;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using static System.Math;
using System.Windows.Forms.DataVisualization.Charting;
using ChartArea = System.Windows.Forms.DataVisualization.Charting.ChartArea;
using ChartType = MigraDocCore.DocumentObjectModel.Shapes.Charts.ChartType;
using Series = System.Windows.Forms.DataVisualization.Charting.Series;
using Chart = MigraDocCore.DocumentObjectModel.Shapes.Charts.Chart;
using MarkerStyle = MigraDocCore.DocumentObjectModel.Shapes.Charts.MarkerStyle;
using Unity;
using Twilight.Infrastructure.Services;
using System.IO;
using Color = MigraDocCore.DocumentObjectModel.Color;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    /// <summary>
    /// The public fields and the properties with private setters are filled as a side effect of
    /// CreateContent and its helpers. Read them only after CreateContent has run.
    /// </summary>
    public class OTDRReport : TestResultTemplate, IPDFPage
    {
        private readonly IWiremapDrawing _wiremap;
        private readonly IUnityContainer _container;
        /// <summary>
        /// Read afresh at each use for IsLengthFeet, IsFullReport and IsFlipYaxis. Headings and
        /// values are chosen by separate reads, so they only agree if these settings stay fixed
        /// while a page is built.
        /// </summary>
        private readonly IAppSettingService _appSetting;
        /// <summary>
        /// Points at whichever table a Set... method was last handed. Each of those methods
        /// reassigns it before adding columns, so it carries nothing from one table to the next.
        /// </summary>
        private Table _parameterTable;
        /// <summary>
        /// Filled by CreateContent from the adapter ID and the event lists. Both stay empty for an
        /// adapter that is neither the single-mode nor the multi-mode OTDR probe.
        /// </summary>
        public string otdrMode = "";
        public string waveLength = "";
        public string CableType { get; set; }
        /// <summary>
        /// Written by the summary-table methods. Depending on the rounded trace span and
        /// IsLengthFeet, the value is in km, miles, metres or feet, not always metres.
        /// </summary>
        public double TotalLength { get; private set; }
        public double TotalLoss { get; private set; }
        public ResultType TotalLossResult { get; private set; }
        /// <summary>
        /// Loss per km, or per mile when IsLengthFeet is set, as computed in the summary methods.
        /// </summary>
        public double AvgLoss { get; private set; }
        /// <summary>
        /// Taken from the wavelength-1 trace and then replaced by the wavelength-2 trace whenever
        /// wavelength 2 has events, so the header shows the later wavelength's settings.
        /// </summary>
        public uint pulseWidth;
        public uint averaging;
        /// <summary>
        /// When IsLengthFeet is set, CreateContent overwrites this with its value in feet, so it
        /// holds metres only in the metric case.
        /// </summary>
        public double launchCordLength;
        /// <summary>
        /// Never reset. Each summary call changes it only when one of its events decides the
        /// result, so an earlier value can survive a call.
        /// </summary>
        public ResultType Result { get; private set; }
        /// <summary>
        /// Set by all four chart builders: true when the rounded span exceeds 5000 m, false
        /// otherwise. SetOTDRTrace2SummaryTable can also set it to true. The summary and event
        /// tables only read it, so each wavelength's chart must be built before its tables.
        /// </summary>
        private bool isKm;

        /// <summary>
        /// The image converter and the settings go to the base template; the settings are also kept
        /// here for the unit, report-type and flip switches.
        /// </summary>
        public OTDRReport(IImageConverter image, IWiremapDrawing wiremap, IAppSettingService appSetting, IUnityContainer container) : base(image, appSetting)
        {
            _wiremap = wiremap;
            _appSetting = appSetting;
            _container = container;
        }
        /// <summary>
        /// Fills the header rows and then appends spacing and the per-wavelength tables to the
        /// section captured on entry. It returns this instance as the page.
        /// </summary>
        public override IPDFPage CreateContent(Document document)
        {
            // Captured before the base call, so the main tables go into the section that was last
            // on entry, whatever sections the base call may add after it.
            var lastSection = document.LastSection;
            base.CreateContent(document);

            SetCommonTable(document);
            // The label names both wavelengths only when both event lists are non-empty. If only
            // one list has events, the matching single label is used. If neither does, waveLength
            // stays as it was, which is empty on a fresh instance.
            if (TestResult.LocalProbeInfo.AdapterID==GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_MM)
            {
                otdrMode = Resources.MultiMode;

                if (TestResult.OTDRTestResult.Wavelength1EventDatas.Count> 0 && TestResult.OTDRTestResult.Wavelength2EventDatas.Count>0)
                {
                    waveLength = "850 & 1300 nm";
                }

                else
                {
                    if (TestResult.OTDRTestResult.Wavelength1EventDatas.Count > 0)
                    {
                        waveLength = "850 nm";
                    }

                    if (TestResult.OTDRTestResult.Wavelength2EventDatas.Count > 0)
                    {
                        waveLength = "1300 nm";
                    }
                }

            }
            else if (TestResult.LocalProbeInfo.AdapterID == GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_SM)
            {
                // Same selection as the multi-mode branch, with 1310 nm for wavelength 1 and 1550
                // nm for wavelength 2.
                otdrMode = Resources.SingleMode;
                if (TestResult.OTDRTestResult.Wavelength1EventDatas.Count > 0 && TestResult.OTDRTestResult.Wavelength2EventDatas.Count > 0)
                {
                    waveLength = "1310 & 1550 nm";
                }

                else
                {
                    if (TestResult.OTDRTestResult.Wavelength1EventDatas.Count > 0)
                    {
                        waveLength = "1310 nm";
                    }

                    if (TestResult.OTDRTestResult.Wavelength2EventDatas.Count > 0)
                    {
                        waveLength = "1550 nm";
                    }
                }

            }

            // When both wavelengths have events, the second block overwrites these three values.
            // With no events at all, the fields keep their earlier values, which are zero on a
            // fresh instance.
            if (TestResult.OTDRTestResult.Wavelength1EventDatas.Count!= 0)
            {
                averaging = TestResult.OTDRTestResult.Wavelength1TraceData.Averaging;
                // PulseWidth is cast to uint; the header row labels it in ns.
                pulseWidth = (uint)TestResult.OTDRTestResult.Wavelength1TraceData.PulseWidth;
                this.launchCordLength = TestResult.OTDRTestResult.Wavelength1TraceData.LaunchCordLength;                
            }

            if (TestResult.OTDRTestResult.Wavelength2EventDatas.Count != 0)
            {
                averaging = TestResult.OTDRTestResult.Wavelength2TraceData.Averaging;
                pulseWidth = (uint)TestResult.OTDRTestResult.Wavelength2TraceData.PulseWidth;
                this.launchCordLength = TestResult.OTDRTestResult.Wavelength2TraceData.LaunchCordLength;
            }

            string cabletype = "";
            // The cable name gets a " / " suffix only when present, so the cell reads either "name
            // / mode" or just the mode.
            if (!string.IsNullOrEmpty(TestResult.OTDRTestResult.FiberCableName))
            {
                cabletype = TestResult.OTDRTestResult.FiberCableName + " / ";
            }
            InsertCommonTable(Resources.TestTime, TestResult.TestTime.ToString(), Resources.Model, TestResult.LocalDeviceInfo.DeviceType);
            InsertCommonTable(Resources.Project, TestResult.Project, Resources.SerialNo, Resources.Main + ": " + TestResult.LocalDeviceInfo.SerialNo);
            InsertCommonTable(Resources.Operator, TestResult.Operator, Resources.DeviceSoftware, TestResult.LocalDeviceInfo.SWVersion);
            InsertCommonTable(Resources.WaveLength, waveLength.ToString(), Resources.CalibrationDate, TestResult.LocalDeviceInfo.CalibrationDate.ToString());
            InsertCommonTable(Resources.PulseWidth + " (ns)", pulseWidth.ToString(), Resources.MainAdapter, TestResult.LocalProbeInfo.AdapterID.ToString() + ", S/N: " + TestResult.LocalProbeInfo.SerialNo);
            InsertCommonTable(Resources.Averaging, averaging.ToString(), Resources.CableType + " / " + Resources.NVP, cabletype + otdrMode);
            InsertCommonTableForRight(Resources.LaunchCord, "", Resources.Connector, TestResult.OTDRTestResult.FiberConnectorName);
            // Same header row in both branches; only the unit label and the launch-cord figure
            // differ.
            if (!_appSetting.IsLengthFeet)
            {
                InsertCommonTable(Resources.Length + "(m)", this.launchCordLength.ToString(), Resources.HardwareVersion, TestResult.LocalProbeInfo.HardwareVersion.ToString());
            }
            else
            {
                // Converts with 3.281 ft per metre and truncates to one decimal rather than
                // rounding: 1.5 m gives 49.215, truncated to 49, which prints as 4.9 ft. The field
                // keeps this feet value afterwards.
                launchCordLength = Math.Truncate(10 * this.launchCordLength * 3.281) / 10;
                InsertCommonTable(Resources.Length + "(ft)", this.launchCordLength.ToString(), Resources.HardwareVersion, TestResult.LocalProbeInfo.HardwareVersion.ToString());
            }

            // Three blank paragraphs separate the header from the per-wavelength tables.
            lastSection.AddParagraph();
            lastSection.AddParagraph();
            lastSection.AddParagraph();

            // Must come after the wavelength fields above are set, since the tables below are
            // built from the same TestResult.
            SetMainTable(lastSection);
            return this;
        }

        /// <summary>
        /// Creates six one-row, two-column tables in page order: wavelength-1 trace, summary and
        /// events, then wavelength-2 trace, summary and events. The first column stays empty as an
        /// indent, 5 cm before charts and 3 cm before tables, and all content goes into Cells[1].
        /// The tables are created even when a wavelength has no data, so a missing wavelength
        /// leaves empty rows rather than no tables.
        /// </summary>
        private void SetMainTable(Section section)
        {
            var wavePath1 = section.AddTable();
            wavePath1.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            wavePath1.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;

            // Spacer paragraphs sit between tables in the section only after the first three
            // tables. The wavelength-2 tables get their spacing from paragraphs inside their cells
            // instead.
            section.AddParagraph();
            section.AddParagraph();

            var StestInfo1_6 = wavePath1.AddRow();
            StestInfo1_6.VerticalAlignment = VerticalAlignment.Top;

            var wavePath2 = section.AddTable();
            wavePath2.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            wavePath2.AddColumn(Unit.FromCentimeter(13)).Format.Alignment = ParagraphAlignment.Center;

            section.AddParagraph();
            section.AddParagraph();

            var StestInfo1_7 = wavePath2.AddRow();
            StestInfo1_7.VerticalAlignment = VerticalAlignment.Top;

            var wavePath3 = section.AddTable();
            wavePath3.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            wavePath3.AddColumn(Unit.FromCentimeter(13)).Format.Alignment = ParagraphAlignment.Center;

            section.AddParagraph();
            section.AddParagraph();

            var StestInfo1_4 = wavePath3.AddRow();
            StestInfo1_7.VerticalAlignment = VerticalAlignment.Top;

            var wavePath4 = section.AddTable();
            wavePath4.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            wavePath4.AddColumn(Unit.FromCentimeter(9)).Format.Alignment = ParagraphAlignment.Center;

            var StestInfo1_5 = wavePath4.AddRow();
            StestInfo1_7.VerticalAlignment = VerticalAlignment.Top;

            var wavePath5 = section.AddTable();
            wavePath5.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            wavePath5.AddColumn(Unit.FromCentimeter(13)).Format.Alignment = ParagraphAlignment.Center;

            var StestInfo2_3 = wavePath5.AddRow();
            StestInfo2_3.VerticalAlignment = VerticalAlignment.Top;

            var wavePath6 = section.AddTable();
            wavePath6.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            wavePath6.AddColumn(Unit.FromCentimeter(13)).Format.Alignment = ParagraphAlignment.Center;

            var StestInfo2_4 = wavePath6.AddRow();
            StestInfo1_7.VerticalAlignment = VerticalAlignment.Top;

            string otdr_title_EventWave1 = "";
            string otdr_title_SummaryWave1 = "";
            string otdr_title_EventWave2 = "";
            string otdr_title_SummaryWave2 = "";
            string otdr_title_AVGWave1 = "";
            string otdr_title_AVGWave2 = "";

            // The titles depend only on the probe type. Any other adapter leaves all six empty,
            // and the blocks below still add them as empty subtitle paragraphs.
            if (TestResult.LocalProbeInfo.AdapterID == GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_SM)
            {
                otdr_title_EventWave1 = Resources.Trace + " - 1310 nm";
                otdr_title_SummaryWave1 = Resources.EventTable + " - 1310 nm";
                otdr_title_EventWave2 = Resources.Trace + " - 1550 nm";
                otdr_title_SummaryWave2 = Resources.EventTable + " - 1550 nm";
                otdr_title_AVGWave1 = Resources.Summary + " - 1310 nm";
                otdr_title_AVGWave2 = Resources.Summary + " - 1550 nm";
            }

            else if (TestResult.LocalProbeInfo.AdapterID == GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_MM)
            {
                otdr_title_EventWave1 = Resources.Trace + " - 850 nm";
                otdr_title_SummaryWave1 = Resources.EventTable + " - 850 nm";
                otdr_title_EventWave2 = Resources.Trace + " - 1300 nm";
                otdr_title_SummaryWave2 = Resources.EventTable + " - 1300 nm";
                otdr_title_AVGWave1 = Resources.Summary + " - 850 nm";
                otdr_title_AVGWave2 = Resources.Summary + " - 1300 nm";
            }

            // A wavelength is drawn only when it has a stored blob, at least one sample and at
            // least one event. The sample check also keeps the chart builders' Max() call from
            // running on an empty list, which would throw.
            if (TestResult.OTDRTestResult.Wavelength1TraceData.TraceDataBlobbed != null && TestResult.OTDRTestResult.Wavelength1TraceData.TraceDataValues.Count!= 0 && TestResult.OTDRTestResult.Wavelength1EventDatas.Count!=0)
            {
                StestInfo1_6.Cells[1].AddParagraph(otdr_title_EventWave1).Style = "Subtitle";
                StestInfo1_6.Cells[1].AddParagraph();
                StestInfo1_6.Cells[1].AddParagraph();

                // IsFullReport selects a native MigraDoc chart. Otherwise the trace is drawn by
                // the WinForms chart control into a JPEG and placed as an image. Either call sets
                // isKm, which the two tables below depend on.
                if (_appSetting.IsFullReport)
                {
                    StestInfo1_6.Cells[1].Add(AddLineChart(TestResult.OTDRTestResult.Wavelength1TraceData, TestResult.OTDRTestResult.Wavelength1EventDatas, false));
                }

                else
                {
                    StestInfo1_6.Cells[1].Add(AddLineChartImage(TestResult.OTDRTestResult.Wavelength1TraceData, TestResult.OTDRTestResult.Wavelength1EventDatas, false));
                }
                
                // The summary follows the chart inside its own cell, after two spacer paragraphs.
                StestInfo1_7.Cells[1].AddParagraph();
                StestInfo1_7.Cells[1].AddParagraph();

                //TotalLength                 
                StestInfo1_7.Cells[1].AddParagraph(otdr_title_AVGWave1).Style = "Subtitle";
                // Nested table added to the cell's elements. Filling it also sets TotalLength,
                // TotalLoss, TotalLossResult, AvgLoss and Result for wavelength 1.
                StestInfo1_7.Cells[1].AddParagraph();

                
                SetOTDRTraceSummaryTable(StestInfo1_7.Cells[1].Elements.AddTable(), TestResult.OTDRTestResult.Wavelength1EventDatas);

                StestInfo1_7.Cells[1].AddParagraph();

                // The event table goes into the third table. The wavelength-2 block appends its
                // spacing to this same cell.
                StestInfo1_4.Cells[1].AddParagraph(otdr_title_SummaryWave1).Style = "Subtitle";
                StestInfo1_4.Cells[1].AddParagraph();

                // Wavelength1 TraceData add Event data
                SetOTDRTraceTable(StestInfo1_4.Cells[1].Elements.AddTable(), TestResult.OTDRTestResult.Wavelength1EventDatas);
            }

            // Same three conditions as for wavelength 1. The two spacer paragraphs go at the end
            // of the wavelength-1 event cell, so they appear only when a second wavelength
            // follows.
            if (TestResult.OTDRTestResult.Wavelength2TraceData.TraceDataBlobbed != null && TestResult.OTDRTestResult.Wavelength2TraceData.TraceDataValues.Count!=0 && TestResult.OTDRTestResult.Wavelength2EventDatas.Count != 0)
            {
                StestInfo1_4.Cells[1].AddParagraph();
                StestInfo1_4.Cells[1].AddParagraph();

                StestInfo1_5.Cells[1].AddParagraph(otdr_title_EventWave2).Style = "Subtitle";
                StestInfo1_5.Cells[1].AddParagraph();
                StestInfo1_5.Cells[1].AddParagraph();

                // As for wavelength 1, the chart is built before the tables because it resets isKm
                // for this wavelength's span.
                if (_appSetting.IsFullReport)
                {
                    StestInfo1_5.Cells[1].Add(AddLineChart(TestResult.OTDRTestResult.Wavelength2TraceData, TestResult.OTDRTestResult.Wavelength2EventDatas, false));
                }
                else
                {
                    StestInfo1_5.Cells[1].Add(AddLineChartImage(TestResult.OTDRTestResult.Wavelength2TraceData, TestResult.OTDRTestResult.Wavelength2EventDatas, false));
                }
                    

                StestInfo1_5.Cells[1].AddParagraph();
                StestInfo1_5.Cells[1].AddParagraph();

                // The wavelength-2 summary overwrites the public totals and can change Result left
                // by wavelength 1.
                StestInfo2_3.Cells[1].AddParagraph(otdr_title_AVGWave2).Style = "Subtitle";
                StestInfo2_3.Cells[1].AddParagraph();
                StestInfo2_3.Cells[1].AddParagraph();

                //TotalLength
                SetOTDRTrace2SummaryTable(StestInfo2_3.Cells[1].Elements.AddTable(), TestResult.OTDRTestResult.Wavelength2EventDatas);
                StestInfo2_3.Cells[1].AddParagraph();
                StestInfo2_3.Cells[1].AddParagraph();

                // Uses the EventData2 overload, which reads isKm as left by the wavelength-2 chart
                // and summary.
                StestInfo2_4.Cells[1].AddParagraph(otdr_title_SummaryWave2).Style = "Subtitle";
                StestInfo2_4.Cells[1].AddParagraph();

                //Wavelength2 TraceData add Event data
                SetOTDRTraceTable(StestInfo2_4.Cells[1].Elements.AddTable(), TestResult.OTDRTestResult.Wavelength2EventDatas);
            }

        }

        /// <summary>
        /// Fills a five-column, 14 cm table: a bold header row, then one row per event in list
        /// order with distance, loss, reflectance, an event-type icon and the event's result.
        /// Distance units follow isKm and IsLengthFeet, so the wavelength's chart must have run
        /// first.
        /// </summary>
        private void SetOTDRTraceTable(Table table, List<EventData1> OTDRTestresultEventData)
        {
            _parameterTable = table;
            // Rows default to 12 pt; only the header row is raised to 24 pt below.
            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            #region Row1

            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(24);

            // The heading here and the per-row conversion below test the same two flags, so the
            // unit in the heading always matches the figures.
            if (isKm)
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (km)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (mile)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }
            else
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (m)");
                }
                else
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (ft)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }

            row.Cells[1].AddParagraph(Resources.Loss + " (dB)");
            row.Cells[1].Style = "Bold";
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[2].AddParagraph(Resources.Reflect + " (dB)");
            row.Cells[2].Style = "Bold";
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[3].AddParagraph(Resources.Type);
            row.Cells[3].Style = "Bold";
            row.Cells[3].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[4].AddParagraph(Resources.Result);
            row.Cells[4].Style = "Bold";
            row.Cells[4].Format.Alignment = ParagraphAlignment.Center;

            #endregion

            #region Row3~
            foreach (var data in OTDRTestresultEventData)
            {
                row = _parameterTable.AddRow();

                if (isKm)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Kilometres to two decimals: 1500 m prints as 1.50.
                        row.Cells[0].AddParagraph((data.Distance / 1000).ToString("0.00"));
                    }

                    else //mile
                    {
                        // Miles use 1.609 km per mile and are rounded to two places before
                        // formatting: 16090 m is 16.09 km, which prints as 10.00.
                        var locationkm = data.Distance / 1000;
                        var locationMile = Math.Round(locationkm / 1.609, 2);
                        row.Cells[0].AddParagraph(locationMile.ToString("0.00"));
                    }
                }
                else
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Metres are rounded to one decimal and use default formatting, so 123.46
                        // m prints as 123.5 and 120 m prints as 120 with no decimal.
                        row.Cells[0].AddParagraph(System.Math.Round(data.Distance, 1).ToString());
                    }

                    else
                    {
                        // Feet are truncated to one decimal after multiplying by 3.281: 100 m
                        // prints as 328.1.
                        row.Cells[0].AddParagraph((Math.Truncate(10 * data.Distance * 3.281) / 10).ToString());
                    }
                }

                // Loss and reflectance are always formatted to one decimal, whatever the distance
                // unit.
                row.Cells[1].AddParagraph(data.Loss.ToString("0.0"));
                row.Cells[2].AddParagraph(data.Reflection.ToString("0.0"));

                // The event type maps to a pack URI. The converter's result is loaded with
                // ImageSource.FromFile, and the icon is scaled to 0.4 cm high.
                var image = row.Cells[3].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI(this.EventTypeImgConverter(data.EventType))));
                image.Height = Unit.FromCentimeter(0.4);

                // The result column shows the enum name as it is.
                row.Cells[4].AddParagraph(data.ResultType.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Builds the wavelength-1 summary: a bold header row and one value row with total length,
        /// total loss, its result, average loss and overall result. The values come from walking
        /// the event list and are also stored in the public properties. The header units follow
        /// isKm, which this method reads but does not set.
        /// </summary>
        private void SetOTDRTraceSummaryTable(Table table, List<EventData1> OTDRTestresultEventData)
        {
            _parameterTable = table;
            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            #region Row1

            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(24);

            if (isKm)
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (km)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (mile)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }
            else
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (m)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (ft)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }

            row.Cells[1].AddParagraph(Resources.TotalLossdB);
            row.Cells[1].Style = "Bold";
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[2].AddParagraph(Resources.TotalLossResult);
            row.Cells[2].Style = "Bold";
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;

            // Appends "km)" or "mile)" to the resource text, matching AvgLoss, which is per mile
            // when IsLengthFeet is set.
            row.Cells[3].AddParagraph((!_appSetting.IsLengthFeet) ? Resources.AverageLosskm + "km)" : Resources.AverageLosskm + "mile)");
            row.Cells[3].Style = "Bold";
            row.Cells[3].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[4].AddParagraph(Resources.OverallResult);
            row.Cells[4].Style = "Bold";
            row.Cells[4].Format.Alignment = ParagraphAlignment.Center;
            #endregion

            #region Row2

            row = _parameterTable.AddRow();

            // Both stay 0 until a StartOfFiber or EndOfFiber event is met, so without a start
            // event the span is measured from 0.
            double StartDistance = 0;
            double EndDistance = 0;
            // Every iteration recomputes all figures, so only the last event's pass counts. Its
            // Loss and ResultType become TotalLoss and TotalLossResult, and the span uses the last
            // StartOfFiber and EndOfFiber distances seen up to it.
            foreach (var data in OTDRTestresultEventData)
            {
                if (data.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber) StartDistance = data.Distance;
                if (data.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber) EndDistance = data.Distance;

                // If the span is zero, for example when no EndOfFiber has been seen and the start
                // is at 0, the per-km divisions below are double divisions and give infinity or
                // NaN instead of throwing.
                double TraceLength = (EndDistance - StartDistance);

                // Span of the wavelength-1 trace that owns this event, samples times step, plus a
                // 10% margin. This is the same figure the wavelength-1 image chart uses for its X
                // range.
                double TotalLengthAnalysisMeter = data.OTDRTestResult.Wavelength1TraceData.TraceDataValues.Count * data.OTDRTestResult.Wavelength1TraceData.StepDistance;
                // 0.1f widens to 0.100000001490116..., so a 4000 m trace becomes 4400.0000059.
                // That is not a multiple of 5, so it is rounded up to 4500 below.
                TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;

                double TotalLengthRound = 0.0;
                // Rounds up to the next 500 m unless the value is already a multiple of 5: 3666.3
                // becomes 4000. This rounded span, not the measured length, decides between km and
                // metres.
                if (TotalLengthAnalysisMeter % 5 != 0)
                {
                    TotalLengthRound = System.Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
                }
                else
                {
                    TotalLengthRound = TotalLengthAnalysisMeter;
                }

                // Above 5000 m the figures are in km or miles. For example, 12000 m with 6 dB
                // gives 12.00 km at 0.5 dB/km, or 7.45 miles at 0.8045 dB/mile.
                if (TotalLengthRound > 5000)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        TotalLength = System.Math.Round(TraceLength / 1000, 2);
                        // This branch divides by the already rounded km value; the other three
                        // divide by the raw span.
                        AvgLoss = data.Loss / TotalLength;
                    }

                    else
                    {
                        var i = System.Math.Round(TraceLength / 1000, 2);
                        // Miles come from the km figure rounded to two places, then truncated:
                        // 12.00 / 1.609 = 7.458..., kept as 7.45.
                        TotalLength = System.Math.Truncate(100 * i / 1.609) / 100;
                        // The dB/km figure is rounded to one decimal before scaling by 1.609 km
                        // per mile, so 0.5 dB/km becomes 0.8045 dB/mile and prints as 0.8.
                        var j = System.Math.Round(data.Loss / (TraceLength / 1000), 1);
                        AvgLoss = j * 1.609;
                    }
                }

                else
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Metres rounded to one decimal, while the average stays per km: 800 m
                        // with 1.2 dB gives 1.5 dB/km.
                        TotalLength = System.Math.Round(TraceLength, 1);
                        AvgLoss = data.Loss / (TraceLength / 1000);
                    }

                    else
                    {
                        // Feet are truncated to one decimal: 800 m gives 2624.8 ft. The average is
                        // rounded per km and then scaled, so 1.5 dB/km becomes 2.4135 dB/mile.
                        TotalLength = System.Math.Truncate(10 * (TraceLength) * 3.281) / 10;
                        var k = System.Math.Round(data.Loss / (TraceLength / 1000), 1);
                        AvgLoss = k * 1.609;
                    }
                }

                TotalLoss = data.Loss;
                TotalLossResult = data.ResultType;
            }


            // The first Fail or MarginalFail ends the scan as Fail. A Pass or MarginalPass sets
            // Pass. Info is set when the count of other results equals the owning result's
            // wavelength-1 event count, e.g. three events, none of them pass or fail. A mix such
            // as Pass then Info stays Pass.
            int notPassCount = 0;
            foreach (var item in OTDRTestresultEventData)
            {

                if (item.ResultType == ResultType.Fail || item.ResultType == ResultType.MarginalFail)
                {
                    Result = ResultType.Fail;
                    break;
                }

                if (item.ResultType == ResultType.Pass || item.ResultType == ResultType.MarginalPass)
                {
                    Result = ResultType.Pass;
                }
                else
                {
                    notPassCount += 1;
                }

                // Checked on every iteration against the owning result's list rather than the list
                // passed in.
                if (notPassCount == item.OTDRTestResult.Wavelength1EventDatas.Count)
                {
                    Result = ResultType.Info;
                }

            }


            #endregion

            #region Row3~

            // isKm, as left by the chart, picks the format here: two fixed decimals in km mode,
            // otherwise default formatting such as 800 or 2624.8.
            if (isKm)
            {
                row.Cells[0].AddParagraph(TotalLength.ToString("0.00"));
            }

            else
            {
                row.Cells[0].AddParagraph("" + TotalLength);
            }

            // Loss and average are printed to one decimal; both results show the enum name.
            row.Cells[1].AddParagraph(TotalLoss.ToString("0.0"));
            row.Cells[2].AddParagraph(TotalLossResult.ToString());
            row.Cells[3].AddParagraph(AvgLoss.ToString("0.0"));
            row.Cells[4].AddParagraph(Result.ToString());
            #endregion
        }

        /// <summary>
        /// Wavelength-2 counterpart of SetOTDRTraceSummaryTable, reading EventData2 items and the
        /// Wavelength2 trace. The difference is that a rounded span above 5000 m also sets isKm to
        /// true, and nothing here sets it back to false. This happens after the header row is
        /// written, so it affects only this row's number format and the wavelength-2 event table
        /// that follows.
        /// </summary>
        private void SetOTDRTrace2SummaryTable(Table table, List<EventData2> OTDRTestresultEventData)
        {
            _parameterTable = table;
            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            #region Row1

            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(24);

            if (isKm)
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (km)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (mile)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }
            else
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (m)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.TotalLength + " (ft)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }

            row.Cells[1].AddParagraph(Resources.TotalLossdB);
            row.Cells[1].Style = "Bold";
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[2].AddParagraph(Resources.TotalLossResult);
            row.Cells[2].Style = "Bold";
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[3].AddParagraph((!_appSetting.IsLengthFeet) ? Resources.AverageLosskm + "km)" : Resources.AverageLosskm + "mile)");
            row.Cells[3].Style = "Bold";
            row.Cells[3].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[4].AddParagraph(Resources.OverallResult);
            row.Cells[4].Style = "Bold";
            row.Cells[4].Format.Alignment = ParagraphAlignment.Center;
            #endregion

            #region Row2

            row = _parameterTable.AddRow();

            // Zero until the matching events appear; the last StartOfFiber and EndOfFiber seen
            // define the span.
            double StartDistance = 0;
            double EndDistance = 0;
            // As in the wavelength-1 summary, only the figures computed on the last event remain.
            foreach (var data in OTDRTestresultEventData)
            {
                if (data.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber) StartDistance = data.Distance;
                if (data.EventType == GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber) EndDistance = data.Distance;

                double TraceLength = (EndDistance - StartDistance);

                // Span of the owning result's wavelength-2 trace plus 10%, the same figure the
                // wavelength-2 charts use.
                double TotalLengthAnalysisMeter = data.OTDRTestResult.Wavelength2TraceData.TraceDataValues.Count * data.OTDRTestResult.Wavelength2TraceData.StepDistance;
                TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;

                double TotalLengthRound = 0.0;
                // Same rounding: 3666.3 becomes 4000, and an exact multiple of 5 stays as it is.
                if (TotalLengthAnalysisMeter % 5 != 0)
                {
                    TotalLengthRound = System.Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
                }
                else
                {
                    TotalLengthRound = TotalLengthAnalysisMeter;
                }

                if (TotalLengthRound > 5000)
                {
                    // Set before the value row is formatted, so the length below prints with two
                    // decimals when the span exceeds 5000 m.
                    isKm = true;
                    if (!_appSetting.IsLengthFeet)
                    {
                        // The average divides by the rounded km figure, as in the wavelength-1
                        // summary.
                        TotalLength = System.Math.Round(TraceLength / 1000, 2);
                        AvgLoss = data.Loss / TotalLength;
                    }

                    else
                    {
                        // Miles: km rounded to two places, divided by 1.609 and truncated: 12.00
                        // km gives 7.45.
                        var i = System.Math.Round(TraceLength / 1000, 2);
                        TotalLength = System.Math.Truncate(100 * i / 1.609) / 100;
                        var j = System.Math.Round(data.Loss / (TraceLength / 1000), 1);
                        AvgLoss = j * 1.609;
                    }
                }

                else
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Metres to one decimal with loss per km: 800 m and 1.2 dB give 1.5.
                        TotalLength = System.Math.Round(TraceLength, 1);
                        AvgLoss = data.Loss / (TraceLength / 1000);
                    }

                    else
                    {
                        // Feet are truncated to one decimal, and the average is converted to dB
                        // per mile after rounding per km.
                        TotalLength = System.Math.Truncate(10 * TraceLength * 3.281) / 10;
                        var j = System.Math.Round(data.Loss / (TraceLength / 1000), 1);
                        AvgLoss = j * 1.609;
                    }
                }

                TotalLoss = data.Loss;
                TotalLossResult = data.ResultType;
            }

            // Same overall-result rule as for wavelength 1, counted against the owning result's
            // wavelength-2 event list.
            int notPassCount = 0;
            foreach (var item in OTDRTestresultEventData)
            {

                if (item.ResultType == ResultType.Fail || item.ResultType == ResultType.MarginalFail)
                {
                    Result = ResultType.Fail;
                    break;
                }

                if (item.ResultType == ResultType.Pass || item.ResultType == ResultType.MarginalPass)
                {
                    Result = ResultType.Pass;
                }
                else
                {
                    notPassCount += 1;
                }

                if (notPassCount == item.OTDRTestResult.Wavelength2EventDatas.Count)
                {
                    Result = ResultType.Info;
                }

            }

            #endregion

            #region Row3~

            // isKm may have just been set to true above, in addition to the value the chart left.
            if (isKm)
            {
                row.Cells[0].AddParagraph(TotalLength.ToString("0.00"));
            }

            else
            {
                row.Cells[0].AddParagraph("" + TotalLength);
            }

            row.Cells[1].AddParagraph(TotalLoss.ToString("0.0"));
            row.Cells[2].AddParagraph(TotalLossResult.ToString());
            row.Cells[3].AddParagraph(AvgLoss.ToString("0.0"));
            row.Cells[4].AddParagraph(Result.ToString());
            #endregion
        }

        /// <summary>
        /// Same layout and conversions as the wavelength-1 event table, for EventData2 items. isKm
        /// at this point reflects the wavelength-2 chart and summary.
        /// </summary>
        private void SetOTDRTraceTable(Table table, List<EventData2> OTDRTestresultEventData)
        {
            _parameterTable = table;
            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            #region Row1

            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(24);

            // The heading and the per-row distances test the same flags, so their units agree.
            if (isKm)
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (km)");
                }

                else
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (mile)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }
            else
            {
                if (!_appSetting.IsLengthFeet)
                {
                    row.Cells[0].AddParagraph(Resources.Distance + " (m)");
                }
                else
                {
                    row.Cells[0].AddParagraph(Resources.Distance+ " (ft)");
                }
                row.Cells[0].Style = "Bold";
                row.Cells[0].Format.Alignment = ParagraphAlignment.Center;
            }

            row.Cells[1].AddParagraph(Resources.Loss + " (dB)");
            row.Cells[1].Style = "Bold";
            row.Cells[1].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[2].AddParagraph(Resources.Reflect + " (dB)");
            row.Cells[2].Style = "Bold";
            row.Cells[2].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[3].AddParagraph(Resources.Type);
            row.Cells[3].Style = "Bold";
            row.Cells[3].Format.Alignment = ParagraphAlignment.Center;

            row.Cells[4].AddParagraph(Resources.Result);
            row.Cells[4].Style = "Bold";
            row.Cells[4].Format.Alignment = ParagraphAlignment.Center;

            #endregion

            #region Row3~
            foreach (var data in OTDRTestresultEventData)
            {
                row = _parameterTable.AddRow();

                if (isKm)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // 1500 m prints as 1.50 km; miles use 1.609 km per mile and two decimals.
                        row.Cells[0].AddParagraph((data.Distance / 1000).ToString("0.00"));
                    }

                    else //mile
                    {
                        var locationkm = data.Distance / 1000;
                        var locationMile = Math.Round(locationkm / 1.609, 2);
                        row.Cells[0].AddParagraph(locationMile.ToString("0.00"));
                    }
                }
                else
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Metres to one decimal with default formatting; feet are truncated to one
                        // decimal, so 100 m gives 328.1.
                        row.Cells[0].AddParagraph(System.Math.Round(data.Distance, 1).ToString());
                    }
                    else
                    {
                        row.Cells[0].AddParagraph((Math.Truncate(10 * data.Distance * 3.281) / 10).ToString());
                    }
                }

                row.Cells[1].AddParagraph(data.Loss.ToString("0.0"));
                row.Cells[2].AddParagraph(data.Reflection.ToString("0.0"));

                // Icon chosen by event type and shown at 0.4 cm high, as in the wavelength-1
                // table.
                var image = row.Cells[3].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI(this.EventTypeImgConverter(data.EventType))));
                image.Height = Unit.FromCentimeter(0.4);

                row.Cells[4].AddParagraph(data.ResultType.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Maps the four handled event types to black icon pack URIs in the Twilight.Infrastructure
        /// assembly. Any other value returns an empty string, which is passed unchanged to the
        /// converter.
        /// </summary>
        private string EventTypeImgConverter(GALRILOR.TestPro.DatabaseManagement.Enums.EventType value)
        {
            
            switch (value)
            {
                case GALRILOR.TestPro.DatabaseManagement.Enums.EventType.EndOfFiber:
                    return "pack://application:,,,/Twilight.Infrastructure;component/Resources/Icons/EndOfFiberBlack.png";
                case GALRILOR.TestPro.DatabaseManagement.Enums.EventType.GenericNonReflectiveLoss:
                    return "pack://application:,,,/Twilight.Infrastructure;component/Resources/Icons/NonReflectionBlack.png";
                case GALRILOR.TestPro.DatabaseManagement.Enums.EventType.GenericReflectance:
                    return "pack://application:,,,/Twilight.Infrastructure;component/Resources/Icons/ReflectEventBlack.png";
                case GALRILOR.TestPro.DatabaseManagement.Enums.EventType.StartOfFiber:
                    return "pack://application:,,,/Twilight.Infrastructure;component/Resources/Icons/StartOfFiberBlack.png";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Draws the trace with the WinForms chart control at 350 x 200 px, saves it as a JPEG into
        /// a new temp file and returns a MigraDoc Image that refers to that file by path. It also
        /// sets isKm for the tables that follow.
        /// </summary>
        private Image AddLineChartImage(TraceData1 tracedata, List<EventData1> eventData, bool isDualEnded)
        {
            // GetTempFileName creates an empty .tmp file; SaveImage writes the JPEG into it
            // further down.
            string filepath = Path.GetTempFileName();
            var chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ChartArea ChartArea1 = chart.ChartAreas.Add("area");
            chart.Height = 200;
            chart.Width = 350;
            List<float> tracedataValues = tracedata.TraceDataValues;

            ChartArea1.AxisX.Title = Resources.Distance + " (m)";
            ChartArea1.AxisY.Title = Resources.Power + " (dB)";

          
            // FastLine draws the samples as a plain line without markers.
            var linechart = new Series { ChartType = SeriesChartType.FastLine };
            // The Y ceiling is the highest sample plus 10%, rounded up to a multiple of 5: 32 dB
            // gives 35.2 and then 40. The caller ensures the list is not empty, so Max() does not
            // throw.
            float tracemaxValue = tracedata.TraceDataValues.Max();
            tracemaxValue += tracemaxValue * 0.1f;
            if (tracemaxValue % 5 != 0)
            {
                ChartArea1.AxisY.Maximum = Math.Ceiling(tracemaxValue / 5) * 5;
            }
            else
            {
                ChartArea1.AxisY.Maximum = tracemaxValue;
            }
            double TotalLengthAnalysisMeter;
            double TotalLengthRound = 0;
            // The X range is taken from each event's own wavelength trace, and only the last
            // event's value survives the loop. The 10% margin is the summary table's, so both
            // agree on km.
            foreach (var data in eventData)
            {
                TotalLengthAnalysisMeter = data.OTDRTestResult.Wavelength1TraceData.TraceDataValues.Count * data.OTDRTestResult.Wavelength1TraceData.StepDistance;
                TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;
                #region X축
                if (TotalLengthAnalysisMeter % 5 != 0)
                {
                    ChartArea1.AxisX.Maximum = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;

                    TotalLengthRound = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
                }
                else
                {
                    ChartArea1.AxisX.Maximum = TotalLengthAnalysisMeter;
                    TotalLengthRound = TotalLengthAnalysisMeter;
                }
                #endregion

            }

            // The 5000 m test uses the rounded span. A 4000 m trace rounds to 4500 and stays in
            // metres, while a 4600 m trace gives 5060 and rounds to 5500, so it switches to km.
            if (TotalLengthRound > 5000)
            {
                isKm = true;
                // The axis maximum and title are reassigned for every sample; the final values are
                // the same as setting them once.
                for (int x = 0; x < tracedata.TraceDataValues.Count; x++)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        // Only X is converted; the dB values are plotted as stored.
                        linechart.Points.AddXY(x * tracedata.StepDistance / 1000, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound / 1000;
                        ChartArea1.AxisX.Title = Resources.Distance + " (km)";
                    }
                    else
                    {
                        // Miles are metres / 1000 / 1.609, and the axis maximum gets the same
                        // conversion.
                        linechart.Points.AddXY(x * tracedata.StepDistance / 1000 / 1.609, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = (TotalLengthRound / 1000) / 1.609;
                        ChartArea1.AxisX.Title = Resources.Distance + " (mile)";
                    }

                }

                // With "#.#" the origin label is blank and 0.5 prints as ".5".
                ChartArea1.AxisX.LabelStyle.Format = "#.#";
                
            }
            else
            {
                // Reset here so a previous wavelength's km setting does not carry into this one's
                // tables.
                isKm = false;
                for (int x = 0; x < tracedata.TraceDataValues.Count; x++)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        linechart.Points.AddXY(x * tracedata.StepDistance, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound;
                        ChartArea1.AxisX.Title = Resources.Distance + " (m)";
                    }
                    else
                    {
                        // Feet use 3.281 per metre for both the points and the axis maximum.
                        linechart.Points.AddXY(x * tracedata.StepDistance * 3.281, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound * 3.281;
                        ChartArea1.AxisX.Title = Resources.Distance + " (ft)";
                    }
                    ChartArea1.AxisX.LabelStyle.Format = "#";
                }
            }

            chart.Series.Add(linechart);
            // The Y flip is done by reversing the axis; the MigraDoc charts negate the samples
            // instead.
            ChartArea1.AxisX.Minimum = 0;
            if (_appSetting.IsFlipYaxis)
            {
                ChartArea1.AxisY.IsReversed = true;
            }
            // Written as JPEG to the temp path. The returned Image only holds that path.
            chart.SaveImage(filepath, System.Drawing.Imaging.ImageFormat.Jpeg);

            var base64string = filepath;
            MigraDocCore.DocumentObjectModel.Shapes.Image image = new MigraDocCore.DocumentObjectModel.Shapes.Image { Source = ImageSource.FromFile(base64string) };

            return image;
        }

        /// <summary>
        /// Builds a native MigraDoc line chart, 8 x 5 cm, and sets isKm. Unlike the image
        /// overloads, it applies the Y flip by negating values and relabelling the ticks, and it
        /// drops samples at or beyond the rounded span.
        /// </summary>
        private Chart AddLineChart(TraceData1 tracedata, List<EventData1> eventData, bool isDualEnded)
        {

            var chart = new Chart();
            chart.Left = 0;
            chart.Width = Unit.FromCentimeter(8);
            chart.Height = Unit.FromCentimeter(5);


            var series = chart.SeriesCollection.AddSeries();
            // MigraDoc series hold Y values only; each distance goes to the chart's X values.
            var xSeries = chart.XValues.AddXSeries();
            void AddPoint(double x, double y) { xSeries.Add(x.ToString()); series.Add(y); }
            // Plain line with no markers, matching the FastLine look of the image charts.
            series.ChartType = ChartType.Line;
            series.MarkerStyle = MarkerStyle.None;
            chart.XAxis.Title.Caption = Resources.Distance + " (m)";
            chart.YAxis.Title.Caption = Resources.Power + " (dB)";

            List<float> tracedataValues = tracedata.TraceDataValues;
            float tracemaxValue = tracedata.TraceDataValues.Max();
            tracemaxValue += tracemaxValue * 0.1f;
            // An all-zero trace would give a zero maximum. Using 1 instead makes the rounding
            // below give an axis from 0 to 5 dB.
            if (tracemaxValue == 0f)
                tracemaxValue = 1f;
            // Rounds up to a multiple of 5: a 32 dB peak gives 35.2 and then 40.
            if (tracemaxValue % 5 != 0)
            {
                chart.YAxis.MaximumScale = Math.Ceiling(tracemaxValue / 5) * 5;
            }
            else
            {
                chart.YAxis.MaximumScale = tracemaxValue;
            }

            double TotalLengthAnalysisMeter;
            double TotalLengthRound = 0;
            // This overload sizes the axis from the trace itself, with a 10% margin. The image
            // overloads and the wavelength-2 chart instead size it from each event's trace, with
            // the same margin.
            TotalLengthAnalysisMeter = tracedata.TraceDataValues.Count * tracedata.StepDistance;
            TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;
            #region X축
            if (TotalLengthAnalysisMeter % 5 != 0)
            {
                chart.XAxis.MaximumScale = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;

                TotalLengthRound = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
            }
            else
            {
                chart.XAxis.MaximumScale = TotalLengthAnalysisMeter;
                TotalLengthRound = TotalLengthAnalysisMeter;
            }
            #endregion

            // km or miles above a rounded span of 5000 m, otherwise metres or feet.
            if (TotalLengthRound > 5000)
            {
                isKm = true;

                if (!_appSetting.IsLengthFeet)
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        // Samples are kept only below the rounded span in metres, tested before
                        // any unit conversion. Here the span is the trace length plus at least
                        // 10%, so every sample passes when the step is positive.
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                // With IsFlipYaxis the values are negated; the tick format set at
                                // the end prints them without the sign.
                                AddPoint((i * tracedata.StepDistance / 1000), tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint((i * tracedata.StepDistance / 1000), tracedataValues[i]);
                            }
                        }
                    }
                    // Converted after the loop so the comparison above stays in metres.
                    TotalLengthRound /= 1000;
                }
                else
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint((i * tracedata.StepDistance / 1000) / 1.609, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint((i * tracedata.StepDistance / 1000) / 1.609, tracedataValues[i]);
                            }
                        }
                    }
                    TotalLengthRound = (TotalLengthRound / 1000) / 1.609;
                }
                // Replaces the metre maximum set earlier with the km or mile value.
                chart.XAxis.MaximumScale = TotalLengthRound;
                chart.XAxis.Title.Caption = (!_appSetting.IsLengthFeet) ? Resources.Distance + " (km)" : Resources.Distance + " (mile)";
                chart.XAxis.TickLabels.Format = "0.0";
            }

            else
            {
                isKm = false;
                // In metres the maximum set before the branch already holds, so only the feet
                // branch reassigns it.
                if (!_appSetting.IsLengthFeet)
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint(i * tracedata.StepDistance, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint(i * tracedata.StepDistance, tracedataValues[i]);
                            }
                        }
                    }
                }
                else
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint(i * tracedata.StepDistance * 3.281, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint(i * tracedata.StepDistance * 3.281, tracedataValues[i]);
                            }
                        }
                    }
                    // Converted after the loop so the filter compared metres; 4500 m becomes
                    // 14764.5 ft.
                    TotalLengthRound *= 3.281;
                    chart.XAxis.MaximumScale = TotalLengthRound;
                }
                chart.XAxis.Title.Caption = (!_appSetting.IsLengthFeet) ? Resources.Distance + " (m)" : Resources.Distance + " (ft)";
            }

            chart.XAxis.MajorTickMark = TickMarkType.None;
            // Five X divisions: a 4500 m span gets a tick every 900 m, a 5.5 km span one every 1.1
            // km.
            chart.XAxis.MajorTick = chart.XAxis.MaximumScale / 5;
            chart.XAxis.Title.Alignment = HorizontalAlignment.Right;

            chart.YAxis.MajorTickMark = TickMarkType.Outside;
            // Y grid every 20 dB, regardless of the Y maximum.
            chart.YAxis.MajorTick = 20;
            chart.YAxis.TickLabels.Format = "0";
            chart.YAxis.HasMajorGridlines = true;
            chart.YAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.YAxis.MajorGridlines.LineFormat.DashStyle = MigraDocCore.DocumentObjectModel.Shapes.DashStyle.Dash;
            chart.YAxis.Title.VerticalAlignment = VerticalAlignment.Center;
            chart.YAxis.Title.Orientation = 90;

            chart.XAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.XAxis.MajorGridlines.LineFormat.DashStyle = MigraDocCore.DocumentObjectModel.Shapes.DashStyle.Dash;

            chart.PlotArea.LineFormat.Color = Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;
            if (_appSetting.IsFlipYaxis)
            {
                // Three-section custom format: positive values get a minus sign, negative values
                // print without one and zero prints 0, so a negated sample of -20 is labelled 20.
                chart.YAxis.TickLabels.Format = "-#;#;0";
            }

            return chart;
        }

        /// <summary>
        /// Wavelength-2 counterpart of the image overload, reading the X span from each event's
        /// Wavelength2 trace; as there, the last event's span is kept.
        /// </summary>
        private Image AddLineChartImage(TraceData2 tracedata, List<EventData2> eventData, bool isDualEnded)
        {
            string filepath = Path.GetTempFileName();
            var chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ChartArea ChartArea1 = chart.ChartAreas.Add("area");
            chart.Height = 200;
            chart.Width = 350;
            List<float> tracedataValues = tracedata.TraceDataValues;

            ChartArea1.AxisX.Title = Resources.Distance + " (m)";
            ChartArea1.AxisY.Title = Resources.Power + " (dB)";


            var linechart = new Series { ChartType = SeriesChartType.FastLine };
            float tracemaxValue = tracedata.TraceDataValues.Max();
            tracemaxValue += tracemaxValue * 0.1f;
            if (tracemaxValue % 5 != 0)
            {
                ChartArea1.AxisY.Maximum = Math.Ceiling(tracemaxValue / 5) * 5;
            }
            else
            {
                ChartArea1.AxisY.Maximum = tracemaxValue;
            }
            double TotalLengthAnalysisMeter;
            double TotalLengthRound = 0;
            // Same X sizing as the wavelength-1 image chart, using the owning result's Wavelength2
            // trace plus 10%.
            foreach (var data in eventData)
            {
                TotalLengthAnalysisMeter = data.OTDRTestResult.Wavelength2TraceData.TraceDataValues.Count * data.OTDRTestResult.Wavelength2TraceData.StepDistance;
                TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;
                #region X축
                if (TotalLengthAnalysisMeter % 5 != 0)
                {
                    ChartArea1.AxisX.Maximum = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;

                    TotalLengthRound = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
                }
                else
                {
                    ChartArea1.AxisX.Maximum = TotalLengthAnalysisMeter;
                    TotalLengthRound = TotalLengthAnalysisMeter;
                }
                #endregion
            }

            // Same 5000 m test on the rounded span: 4600 m of trace rounds to 5500 and switches to
            // km.
            if (TotalLengthRound > 5000)
            {
                isKm = true;
                for (int x = 0; x < tracedata.TraceDataValues.Count; x++)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        linechart.Points.AddXY(x * tracedata.StepDistance / 1000, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound / 1000;
                        ChartArea1.AxisX.Title = Resources.Distance + " (km)";
                    }
                    else
                    {
                        linechart.Points.AddXY(x * tracedata.StepDistance / 1000 / 1.609, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = (TotalLengthRound / 1000) / 1.609;
                        ChartArea1.AxisX.Title = Resources.Distance + " (mile)";
                    }

                }

                // "#.#" leaves the origin label blank and prints 0.5 as ".5".
                ChartArea1.AxisX.LabelStyle.Format = "#.#";

            }
            else
            {
                // Reset so an earlier km setting does not leak into this wavelength's tables.
                isKm = false;

                for (int x = 0; x < tracedata.TraceDataValues.Count; x++)
                {
                    if (!_appSetting.IsLengthFeet)
                    {
                        linechart.Points.AddXY(x * tracedata.StepDistance, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound;
                        ChartArea1.AxisX.Title = Resources.Distance + " (m)";
                    }
                    else
                    {
                        linechart.Points.AddXY(x * tracedata.StepDistance * 3.281, tracedataValues[x]);
                        ChartArea1.AxisX.Maximum = TotalLengthRound * 3.281;
                        ChartArea1.AxisX.Title = Resources.Distance + " (ft)";
                    }
                }
                // Set once after the loop here; "#" also prints the origin label blank.
                ChartArea1.AxisX.LabelStyle.Format = "#";
            }

            chart.Series.Add(linechart);
            ChartArea1.AxisX.Minimum = 0;
            if (_appSetting.IsFlipYaxis)
            {
                ChartArea1.AxisY.IsReversed = true;
            }
            // Written as JPEG to the temp path, which the returned Image references.
            chart.SaveImage(filepath, System.Drawing.Imaging.ImageFormat.Jpeg);

            var base64string = filepath;
            MigraDocCore.DocumentObjectModel.Shapes.Image image = new MigraDocCore.DocumentObjectModel.Shapes.Image { Source = ImageSource.FromFile(base64string) };
            return image;
        }

        /// <summary>
        /// The axis length comes from the event list, with a 10% margin, and the last event wins.
        /// If the list is empty, TotalLengthRound stays 0, the "&lt; TotalLengthRound" test rejects
        /// every sample, and the series ends up empty.
        /// </summary>
        private Chart AddLineChart(TraceData2 tracedata, List<EventData2> eventData, bool isDualEnded)
        {
            var chart = new Chart();
            chart.Left = 0;
            chart.Width = Unit.FromCentimeter(8);
            chart.Height = Unit.FromCentimeter(5);

            var series = chart.SeriesCollection.AddSeries();
            // MigraDoc series hold Y values only; each distance goes to the chart's X values.
            var xSeries = chart.XValues.AddXSeries();
            void AddPoint(double x, double y) { xSeries.Add(x.ToString()); series.Add(y); }
            series.ChartType = ChartType.Line;
            series.MarkerStyle = MarkerStyle.None;
            chart.XAxis.Title.Caption = Resources.Distance + " (m)";
            chart.YAxis.Title.Caption = Resources.Power + " (dB)";
            List<float> tracedataValues = tracedata.TraceDataValues;


            double TotalLengthAnalysisMeter;
            double TotalLengthRound = 0;
            // Each event overwrites MaximumScale and TotalLengthRound, so the last event's trace
            // decides the range.
            foreach (var data in eventData)
            {
                TotalLengthAnalysisMeter = data.OTDRTestResult.Wavelength2TraceData.TraceDataValues.Count * data.OTDRTestResult.Wavelength2TraceData.StepDistance;
                TotalLengthAnalysisMeter += TotalLengthAnalysisMeter * 0.1f;

                if (TotalLengthAnalysisMeter % 5 != 0)
                {
                    chart.XAxis.MaximumScale = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;

                    TotalLengthRound = Math.Ceiling(TotalLengthAnalysisMeter / 500) * 500;
                }
                else
                {
                    chart.XAxis.MaximumScale = TotalLengthAnalysisMeter;
                    TotalLengthRound = TotalLengthAnalysisMeter;
                }

            }


            // The Y range is computed after X here; the two are independent, so the order does not
            // matter.
            float tracemaxValue = tracedata.TraceDataValues.Max();
            tracemaxValue += tracemaxValue * 0.1f;
            // The zero guard gives an all-zero trace a 0 to 5 dB axis.
            if (tracemaxValue == 0f)
                tracemaxValue = 1f;
            if (tracemaxValue % 5 != 0)
            {
                chart.YAxis.MaximumScale = Math.Ceiling(tracemaxValue / 5) * 5;
            }
            else
            {
                chart.YAxis.MaximumScale = tracemaxValue;
            }

            if (TotalLengthRound > 5000)
            {
                isKm = true;

                if (!_appSetting.IsLengthFeet)
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        // The span comes from the events' traces, so samples lying beyond it are
                        // left out when that trace is shorter than this one.
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint((i * tracedata.StepDistance / 1000), tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint((i * tracedata.StepDistance / 1000), tracedataValues[i]);
                            }
                        }
                    }
                    // Converted after the loop so the filter above compared metres.
                    TotalLengthRound /= 1000;
                }
                else
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint((i * tracedata.StepDistance / 1000) / 1.609, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint((i * tracedata.StepDistance / 1000) / 1.609, tracedataValues[i]);
                            }
                        }
                    }
                    // Miles: the km span divided by 1.609 km per mile.
                    TotalLengthRound = (TotalLengthRound / 1000) / 1.609;
                }
                chart.XAxis.MaximumScale = TotalLengthRound;
                chart.XAxis.Title.Caption = (!_appSetting.IsLengthFeet) ? Resources.Distance + " (km)" : Resources.Distance + " (mile)";
                chart.XAxis.TickLabels.Format = "0.0";
            }

            else
            {
                isKm = false;

                if (!_appSetting.IsLengthFeet)
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint(i * tracedata.StepDistance, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint(i * tracedata.StepDistance, tracedataValues[i]);
                            }
                        }
                    }
                }
                else
                {
                    for (var i = 0; i < tracedata.TraceDataValues.Count; i++)
                    {
                        if (i * tracedata.StepDistance < TotalLengthRound)
                        {
                            if (_appSetting.IsFlipYaxis)
                            {
                                AddPoint(i * tracedata.StepDistance * 3.281, tracedataValues[i] * -1);
                            }

                            else
                            {
                                AddPoint(i * tracedata.StepDistance * 3.281, tracedataValues[i]);
                            }
                        }
                    }
                    // Feet: a 4500 m span becomes 14764.5.
                    TotalLengthRound *= 3.281;
                }
                // Set after both unit branches, since the loop above did not change the metre
                // maximum.
                chart.XAxis.MaximumScale = TotalLengthRound;
                chart.XAxis.Title.Caption = (!_appSetting.IsLengthFeet) ? Resources.Distance + " (m)" : Resources.Distance + " (ft)";
            }

            chart.XAxis.MajorTickMark = TickMarkType.None;
            // Five X divisions of the final span, in the unit chosen above.
            chart.XAxis.MajorTick = chart.XAxis.MaximumScale / 5;
            chart.XAxis.Title.Alignment = HorizontalAlignment.Right;

            chart.YAxis.MajorTickMark = TickMarkType.Outside;
            chart.YAxis.MajorTick = 20;
            chart.YAxis.TickLabels.Format = "0";
            chart.YAxis.HasMajorGridlines = true;
            chart.YAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.YAxis.MajorGridlines.LineFormat.DashStyle = MigraDocCore.DocumentObjectModel.Shapes.DashStyle.Dash;
            chart.YAxis.Title.VerticalAlignment = VerticalAlignment.Center;
            chart.YAxis.Title.Orientation = 90;

            chart.XAxis.MajorGridlines.LineFormat.Color = Colors.LightGray;
            chart.XAxis.MajorGridlines.LineFormat.DashStyle = MigraDocCore.DocumentObjectModel.Shapes.DashStyle.Dash;

            chart.PlotArea.LineFormat.Color = Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;
            if (_appSetting.IsFlipYaxis)
            {
                // Prints negated samples without their sign and positive ones with a minus, so the
                // labels show the stored dB values.
                chart.YAxis.TickLabels.Format = "-#;#;0";
            }

            return chart;
        }
    }
}
