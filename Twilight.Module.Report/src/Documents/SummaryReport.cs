/*
 * Builds the summary pages of a PDF report with MigraDocCore: a header and footer, then up to five
 * tables of test results grouped by test type (copper certification, fiber certification,
 * validation, network test and OTDR), each followed by a totals block. CreateContent drives the
 * flow. For each group, a Get*TestResults method filters TestResults, a Set*SummaryTable method
 * adds the bordered table and its header row, an Insert*TestResult method fills one or two rows
 * per result, and SetRecordsAndLength or SetRecords appends the counts. The copper, fiber and
 * validation filters also sum lengths into the shared _totalLength field, and the totals call for
 * that group reads it, so each filter must run just before its own group's totals. App settings
 * choose the length units, the optional copper margin columns, dual-fiber rows and the validation
 * length column, and the header writers and row writers must follow the same choices so cells stay
 * aligned.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using Twilight.Module.Core.Models;
using Twilight.Module.Report.Models;
using Twilight.Module.Report.Services;
using Twilight.Infrastructure;
using System.Reflection;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using System.IO;
using MigraDocCore.DocumentObjectModel.Shapes;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models.Copper;
using static Twilight.Infrastructure.Globalization.Resources;
using Unit = MigraDocCore.DocumentObjectModel.Unit;
using DateTime = System.DateTime;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core.Models.NetworkTest;
using Twilight.Infrastructure.Converters;
using Twilight.Module.Core.Models.Fiber;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    /// <summary>
    /// Implements IPDFPage. The caller sets TestResults and then calls CreateContent with a
    /// document that already has at least one section, because all output is written into
    /// document.LastSection.
    /// </summary>
    public class SummaryReport : IPDFPage
    {
        /// <summary>
        /// Turns the bundled default logo resource into a temporary file path that the header image
        /// can load.
        /// </summary>
        private readonly IImageConverter _image;
        /// <summary>
        /// Supplies every display flag read while building tables and rows: units, optional margin
        /// columns, dual-fiber mode, the validation length column and the company logo path.
        /// </summary>
        private readonly IAppSettingService _appSetting;
        /// <summary>
        /// Running length sum shared between a Get*TestResults filter and the totals block that
        /// follows its table. Each filter that resets it discards the previous group's value, so it
        /// only holds the sum for the group filtered most recently.
        /// </summary>
        private double _totalLength;
        /// <summary>
        /// Converts a FiberLimitType value into its description text. It is used for the limit cell
        /// of fiber results whose Version is below 240.
        /// </summary>
        private readonly EnumDescriptionTypeConverter<FiberLimitType> _fiberLimitTypeConverter = new EnumDescriptionTypeConverter<FiberLimitType>();
        #region Constructor
        /// <summary>
        /// Only stores the two services. TestResults stays null until the caller assigns it, and
        /// CreateContent needs it to be set.
        /// </summary>
        public SummaryReport(IImageConverter image,
            IAppSettingService appSetting)
        {
            _image = image;
            _appSetting = appSetting;
        }

        #endregion

        /// <summary>
        /// All results to summarize. Each filter keeps their order, so rows appear in the same
        /// order as this list. The filters enumerate it directly, so it must be set before
        /// CreateContent.
        /// </summary>
        public List<TestResult> TestResults { get; set; }

        /// <summary>
        /// Writes the header, footer and each non-empty result group into the last section in a
        /// fixed order: copper, fiber, validation, network, then OTDR. It returns this. A group
        /// with no matching results adds nothing at all, neither a title nor a totals block.
        /// </summary>
        public IPDFPage CreateContent(Document document)
        {
            // The header and footer are attached to this section's primary header and footer, so
            // they repeat on each page of the section, including pages started by the page breaks
            // below.
            Section section = document.LastSection;

            DefineHeader(section.Headers.Primary);
            DefineFooter(section.Footers.Primary);

            // Besides filtering, this sets _totalLength to the sum of copper overall lengths, and
            // the totals call at the end of this block reads that value.
            List<TestResult> cuTestResults = GetCuTestResults();

            if (cuTestResults.Count > 0)
            {
                AddTitle(section, Resources.CableCertification);

                Table cuSummaryTable = SetCuSummaryTable(section);

                foreach (TestResult testResult in cuTestResults)
                {
                    // One table row per copper result, vertically centered. InsertCuTestResult
                    // fills its cells in the same column order the header used.
                    Row row = cuSummaryTable.AddRow();
                    row.VerticalAlignment = VerticalAlignment.Center;
                    InsertCuTestResult(row, testResult);
                }

                // The empty paragraph separates the bordered results table from the borderless
                // totals table that follows.
                section.AddParagraph();

                 // Copper totals: one record per result, and the length taken from the sum
                 // GetCuTestResults just left in _totalLength.
                 SetRecordsAndLength(section, cuTestResults, cuTestResults.Count, _totalLength);
            }


            // Overwrites _totalLength with the fiber length sum, one Length per result.
            List<TestResult> fxTestResults = GetFxTestResults();

            if (fxTestResults.Count > 0)
            {
                // The fiber group always starts on a new page, whether or not a copper group was
                // written before it.
                section.AddPageBreak();
                AddTitle(section, Resources.FiberCertification);

                Table summaryTable = SetSummaryTable(section);

                foreach (TestResult testResult in fxTestResults)
                {
                    // Dual-fiber mode writes two rows per result, one for each fiber. Otherwise
                    // each result gets a single row.
                    if (_appSetting.IsDualFiber)
                    {
                        InsertDualFxTestResult(summaryTable, testResult);
                    }
                    else
                    {
                        InsertFxTestResult(summaryTable, testResult);
                    }                     
                }

                section.AddParagraph();
                // In dual-fiber mode each result stands for two fibers sharing the same Length, so
                // the record count and total length passed in are doubled. For example, 3 results
                // summing 120 m report 6 records and 240 m. The pass/fail counts are still taken
                // from the 3 results themselves.
                if (_appSetting.IsDualFiber)
                {
                    SetRecordsAndLength(section, fxTestResults, fxTestResults.Count * 2, _totalLength * 2);
                }
                else
                {
                    SetRecordsAndLength(section, fxTestResults, fxTestResults.Count, _totalLength);
                }                
            }

            // Overwrites _totalLength with the summed AQ and MV lengths. Results of any other type
            // are left out of this group.
            List<TestResult> validationTestResults = GetValidationTestResults();

            if (validationTestResults.Count > 0)
            {
                section.AddPageBreak();

                AddTitle(section, Resources.Validation);

                Table validationSummaryTable = SetValidationSummaryTable(section);

                foreach (TestResult testResult in validationTestResults)
                {
                    Row row = validationSummaryTable.AddRow();
                    row.VerticalAlignment = VerticalAlignment.Center;
                    // The row writer is picked by TestType. The validation filter only admits
                    // these two types, so every row added here gets filled.
                    if (testResult.TestType == TestType.NBaseT)
                    {
                        InsertAQTestResult(row, testResult);
                    }
                    else if (testResult.TestType == TestType.BaseT)
                    {
                        InsertMVTestResult(row, testResult);
                    }
                }

                section.AddParagraph();

                // Total length is shown only when IsNetworkTestLength is set. This is the same
                // flag SetValidationSummaryTable uses to add the length column.
                if (_appSetting.IsNetworkTestLength)
                {
                    SetRecordsAndLength(section, validationTestResults, validationTestResults.Count, _totalLength);
                }else
                {
                    SetRecords(section, validationTestResults.Count);
                }                
            }


            // There is no page break before this group, so it continues on the same page as the
            // validation group. GetNetworkTestResults does not touch _totalLength, and only a
            // record count follows the table, so no length is shown here.
            List<TestResult> networkTestResults = GetNetworkTestResults();

            if (networkTestResults.Count > 0)
            {
                AddTitle(section, Resources.NetworkTest);

                Table networkSummaryTable = SetNetworkSummaryTable(section);

                foreach (TestResult testResult in networkTestResults)
                {
                    Row row = networkSummaryTable.AddRow();
                    row.VerticalAlignment = VerticalAlignment.Center;

                    InsertNetworkTestResult(row, testResult);
                }

                section.AddParagraph();
                // Network results get a count only, because there is no length or pass/fail
                // breakdown for this group.
                SetRecords(section, networkTestResults.Count);
            }

            // GetOTDRTestResults resets _totalLength to 0 without summing anything. The OTDR
            // totals show only the record count.
            List<TestResult> otdrTestResults = GetOTDRTestResults();

            if (otdrTestResults.Count > 0)
            {
                AddTitle(section, Resources.OTDRTest);

                Table otdrSummaryTable = SetOTDRSummaryTable(section);

                foreach (TestResult testResult in otdrTestResults)
                {
                    Row row = otdrSummaryTable.AddRow();
                    row.VerticalAlignment = VerticalAlignment.Center;

                    InsertOTDRTestResult(row, testResult);
                }

                section.AddParagraph();
                SetRecords(section, otdrTestResults.Count);
            }

            return this;
        }


        /// <summary>
        /// Collects NBaseT and BaseT results, adding AQTestResult.Length or MVTestResult.Length
        /// respectively. For example, lengths 30.5 and 12 give a _totalLength of 42.5. The reset to
        /// 0 comes first so a previous group's sum does not carry over.
        /// </summary>
        private List<TestResult> GetValidationTestResults()
        {
             List<TestResult> testResults = new List<TestResult>();

            _totalLength = 0;
            foreach(TestResult testResult in TestResults)
            {
                if(testResult.TestType == TestType.NBaseT)
                {
                    _totalLength += testResult.AQTestResult.Length;
                    testResults.Add(testResult);
                }else if(testResult.TestType == TestType.BaseT)
                {
                    _totalLength += testResult.MVTestResult.Length;
                    testResults.Add(testResult);
                }
            }

            return testResults;
        }

        /// <summary>
        /// Fiber filter. It adds FxTestResult.Length once per result even in dual-fiber mode, and
        /// CreateContent does the doubling.
        /// </summary>
        private List<TestResult> GetFxTestResults()
        {
            List<TestResult> testResults = new List<TestResult>();

            _totalLength = 0;
            foreach (TestResult testResult in TestResults)
            {
                if (testResult.TestType == TestType.FiberCertifier)
                {
                    _totalLength += testResult.FxTestResult.Length;
                    testResults.Add(testResult);
                }
            }

            return testResults;
        }

        /// <summary>
        /// Copper filter. Its length comes from CuTestResult.LengthResult.OverallLength, the same
        /// value the copper rows display.
        /// </summary>
        private List<TestResult> GetCuTestResults()
        {
            List<TestResult> testResults = new List<TestResult>();

            _totalLength = 0;
            foreach (TestResult testResult in TestResults)
            {
                if (testResult.TestType == TestType.CopperCertifier)
                {
                    _totalLength += testResult.CuTestResult.LengthResult.OverallLength;
                    testResults.Add(testResult);
                }
            }

            return testResults;
        }

        /// <summary>
        /// OTDR filter. It clears _totalLength but never adds to it, since the OTDR totals show no
        /// length.
        /// </summary>
        private List<TestResult> GetOTDRTestResults()
        {
            List<TestResult> testResults = new List<TestResult>();

            _totalLength = 0;
            foreach (TestResult testResult in TestResults)
            {
                if (testResult.TestType == TestType.OTDR)
                {
                    testResults.Add(testResult);
                }
            }

            return testResults;
        }

        /// <summary>
        /// Network filter. Unlike the other filters, it leaves _totalLength unchanged.
        /// </summary>
        private List<TestResult> GetNetworkTestResults()
        {
            List<TestResult> testResults = new List<TestResult>();

            foreach (TestResult testResult in TestResults)
            {
                if (testResult.TestType == TestType.NetworkTestCertifier)
                {                   
                    testResults.Add(testResult);
                }
            }

            return testResults;
        }

        /// <summary>
        /// Copper table with seven columns of 5, 1, 4, 2, 2, 2 and 3 cm. The header writes four
        /// fixed cells, then one margin column per enabled flag in the order RL, NEXT, IL, Delay,
        /// DelaySkew and Resistance, then date/time at the next index. InsertCuTestResult walks the
        /// same flags in the same order, so both methods must change together. Example: with only
        /// RL and NEXT enabled, the margins go in cells 4 and 5 and date/time in cell 6.
        /// </summary>
        private Table SetCuSummaryTable(Section section)
        {
            Table table = section.AddTable();
            table.Borders.Visible = true;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;


            Row row = table.AddRow();            
            row.Cells[0].AddParagraph(Resources.CableID);
            row.Cells[0].Style = "CenterBold";

            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = "CenterBold";

            row.Cells[2].AddParagraph(Resources.Limit);
            row.Cells[2].Style = "CenterBold";
            
            // The unit suffix matches the conversion the rows apply: "ft" when IsLengthFeet is
            // set, otherwise "m".
            row.Cells[3].AddParagraph(Resources.Length + string.Format("({0})", (_appSetting.IsLengthFeet ? "ft" : "m")));
            row.Cells[3].Style = "CenterBold";

            // idx is the next free column. It grows by one for each optional margin heading
            // written.
            int idx = 4;
            if (_appSetting.IsRLPdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " (" + Resources.RL + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }

            if (_appSetting.IsNextPdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " (" + Resources.NEXT + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }

            if (_appSetting.IsILPdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " (" + Resources.IL + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }
            
            if (_appSetting.IsDelayPdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " (" + Resources.Delay + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }
            
            if (_appSetting.IsDelaySkewPdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " (" + Resources.DelaySkew + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }
            
            if (_appSetting.IsResistancePdf)
            {
                row.Cells[idx].AddParagraph(Resources.Margin + " ("  + Resources.DCResistance + ")");
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }
            
            row.Cells[idx].AddParagraph(Resources.DateTime);
            row.Cells[idx].Style = "CenterBold";

            return table;
        }

        /// <summary>
        /// Network table with six columns. The header order matches InsertNetworkTestResult: label,
        /// result, limit, discovered device count, LAN speed and time.
        /// </summary>
        private Table SetNetworkSummaryTable(Section section)
        {
            Table table = section.AddTable();
            table.Borders.Visible = true;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;


            Row row = table.AddRow();
            row.Cells[0].AddParagraph(Resources.CableID);
            row.Cells[0].Style = "CenterBold";

            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = "CenterBold";

            row.Cells[2].AddParagraph(Resources.Limit);
            row.Cells[2].Style = "CenterBold";

            row.Cells[3].AddParagraph(Resources.DiscoveredDevices);
            row.Cells[3].Style = "CenterBold";

            row.Cells[4].AddParagraph(Resources.LANSpeed + " (Mbps)");
            row.Cells[4].Style = "CenterBold";

            row.Cells[5].AddParagraph(Resources.DateTime);
            row.Cells[5].Style = "CenterBold";

            return table;
        }

        /// <summary>
        /// Fiber table with six fixed columns. It serves both single-fiber and dual-fiber rows,
        /// since both writers fill cells 0 to 5 the same way.
        /// </summary>
        private Table SetSummaryTable(Section section)
        {
            Table table = section.AddTable();
            table.Borders.Visible = true;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;

            Row row = table.AddRow();
            row.Cells[0].AddParagraph(Resources.CableID);
            row.Cells[0].Style = "CenterBold";

            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = "CenterBold";

            row.Cells[2].AddParagraph(Resources.Limit);
            row.Cells[2].Style = "CenterBold";

            row.Cells[3].AddParagraph(Resources.Length + string.Format("({0})", (_appSetting.IsLengthFeet ? "ft" : "m")));
            row.Cells[3].Style = "CenterBold";

            row.Cells[4].AddParagraph(Resources.Margin );
            row.Cells[4].Style = "CenterBold";

            row.Cells[5].AddParagraph(Resources.DateTime);
            row.Cells[5].Style = "CenterBold";

            return table;
        }

        /// <summary>
        /// Validation table with five columns, or six when IsNetworkTestLength adds a 2 cm length
        /// column after Limit. Example: with length shown, Margin is at index 4 and DateTime at 5;
        /// without it, they are at 3 and 4. InsertAQTestResult and InsertMVTestResult shift their
        /// indexes under the same flag.
        /// </summary>
        private Table SetValidationSummaryTable(Section section)
        {
            Table table = section.AddTable();
            table.Borders.Visible = true;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(1)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            if (_appSetting.IsNetworkTestLength)
                table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;

            Row row = table.AddRow();
            int idx = 0;
            row.Cells[idx].AddParagraph(Resources.CableID);
            row.Cells[idx].Style = "CenterBold";

            idx++;
            row.Cells[idx].AddParagraph(Resources.Result);
            row.Cells[idx].Style = "CenterBold";

            idx++;
            row.Cells[idx].AddParagraph(Resources.Limit);
            row.Cells[idx].Style = "CenterBold";

            idx++;
            if (_appSetting.IsNetworkTestLength)
            {               
                row.Cells[idx].AddParagraph(Resources.Length + string.Format("({0})", (_appSetting.IsLengthFeet ? "ft" : "m")));
                row.Cells[idx].Style = "CenterBold";
                idx++;
            }
            row.Cells[idx].AddParagraph(Resources.Margin);
            row.Cells[idx].Style = "CenterBold";

            idx++;
            row.Cells[idx].AddParagraph(Resources.DateTime);
            row.Cells[idx].Style = "CenterBold";

            return table;
        }

        /// <summary>
        /// Counts results into pass, fail, marginal pass and marginal fail, then writes a
        /// borderless three-column block of label, colon and value. Any other ResultType, such as
        /// Info, falls into none of the counters, so the four counts can add up to less than
        /// totalTestResults. The record total and length come in as parameters so that dual-fiber
        /// mode can double them.
        /// </summary>
        private void SetRecordsAndLength(Section section, List<TestResult> testResults, int totalTestResults, double totalLength)
        {
            int passCnt = 0;
            int failCnt = 0;
            int starPassCnt = 0;
            int starFailCnt = 0;
            foreach (TestResult testResult in testResults)
            {
                // Matching is done on the enum member's name as text, so renaming a ResultType
                // member would silently stop it being counted here.
                if(testResult.ResultType.ToString() == "Pass")
                {
                    passCnt++;
                }else if(testResult.ResultType.ToString() == "Fail")
                {
                    failCnt++;
                }else if(testResult.ResultType.ToString() == "MarginalPass")
                {
                    starPassCnt++;
                }else if(testResult.ResultType.ToString() == "MarginalFail")
                {
                    starFailCnt++;
                }
            }
            Table table = section.AddTable();
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(0.2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;


            // Everything goes into a single row. Each AddParagraph adds a new line inside a cell,
            // so labels stack in cell 0, colons in cell 1 and values in cell 2, and they line up
            // line by line. The Bold style on cell 0 applies to the whole cell, including the
            // total length label.
            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(TotalRecords);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(totalTestResults.ToString());

            row.Cells[0].AddParagraph(Resources.Pass);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(passCnt.ToString());

            row.Cells[0].AddParagraph(Resources.Fail);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(failCnt.ToString());

            row.Cells[0].AddParagraph(Resources.StarPass);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(starPassCnt.ToString());

            row.Cells[0].AddParagraph(Resources.StarFail);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(starFailCnt.ToString());

            // In feet mode the length is multiplied by GlobalConstants.M2FT_CONSTANT before
            // rounding to one decimal. The unit is appended with no space, so in metre mode 42.46
            // becomes "42.5m".
            string length = string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(totalLength * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(totalLength, 1)))
                                      + string.Format("{0}", (_appSetting.IsLengthFeet ? "ft" : "m"));

            row.Cells[0].AddParagraph(Resources.TotalLength);
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(length);

        }

        /// <summary>
        /// Same layout as SetRecordsAndLength, but with only the total record count line.
        /// </summary>
        private void SetRecords (Section section, int totalTestResults)
        {
            Table table = section.AddTable();
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(0.2)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;


            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            row.Cells[0].AddParagraph(TotalRecords);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(":");
            row.Cells[2].AddParagraph(totalTestResults.ToString());       
        }

        /// <summary>
        /// Fills label, overall result (red for Fail or MarginalFail, otherwise black), limit name
        /// and overall length rounded to one decimal in the chosen unit. It then fills the optional
        /// margin columns in the same flag order the header used, and finally date/time.
        /// </summary>
        private void InsertCuTestResult(Row row, TestResult testResult)
        {                   
                row.Cells[0].AddParagraph(testResult.Label);
                row.Cells[1].AddParagraph(GetResultTypeString(testResult.CuTestResult.OverallResult)).Format.Font.Color = testResult.CuTestResult.OverallResult == ResultType.Fail || testResult.CuTestResult.OverallResult == ResultType.MarginalFail ? Colors.Red : Colors.Black;
                row.Cells[2].AddParagraph(testResult.CuTestResult.CopperLimit.Name);
                row.Cells[3].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.CuTestResult.LengthResult.OverallLength * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.CuTestResult.LengthResult.OverallLength, 1))));

            int idx = 4;
            if (_appSetting.IsRLPdf)
            {
                // Every RL entry adds a paragraph to the same cell, so several entries stack there
                // and none leaves the cell empty. idx advances either way, which keeps the later
                // columns aligned with the header.
                foreach (var rfResult in testResult.CuTestResult.RFResults)
                {

                    if (rfResult.RFType == RFType.RL)
                    {
                        var par = row.Cells[idx].AddParagraph(rfResult.WorstMargin.ToString("0.0") + " dB");
                        // Coloring is decided per entry, so one failing entry turns only its own
                        // line red.
                        if (rfResult.Result == ResultType.Fail || rfResult.Result == ResultType.MarginalFail) { par.Format.Font.Color = Colors.Red; }
                    }

                }
                idx++;
            }


            if (_appSetting.IsNextPdf)
            {
                foreach (var rfResult in testResult.CuTestResult.RFResults)
                {

                    if (rfResult.RFType == RFType.NEXT)
                    {
                        var par = row.Cells[idx].AddParagraph(rfResult.WorstMargin.ToString("0.0") + " dB");
                        if (rfResult.Result == ResultType.Fail || rfResult.Result == ResultType.MarginalFail) { par.Format.Font.Color = Colors.Red; }
                    }

                }
                idx++;
            }

            if (_appSetting.IsILPdf)
            {
                foreach (var rfResult in testResult.CuTestResult.RFResults)
                {

                    if (rfResult.RFType == RFType.IL)
                    {
                        var par = row.Cells[idx].AddParagraph(rfResult.WorstMargin.ToString("0.0") + " dB");
                        if (rfResult.Result == ResultType.Fail || rfResult.Result == ResultType.MarginalFail) { par.Format.Font.Color = Colors.Red; }
                    }

                }
                idx++;
            }



            if (_appSetting.IsDelayPdf)
            {
                
                // The margin for each pair is its limit minus its measured value, and the smallest
                // is shown as the worst case. For example, margins of 80, 90, 75 and 100 display
                // as "75.0 ns".
                double Data12 = testResult.CuTestResult.DelayResult.Limit12 - testResult.CuTestResult.DelayResult.Data12;
                double Data36 = testResult.CuTestResult.DelayResult.Limit36 - testResult.CuTestResult.DelayResult.Data36;
                double Data45 = testResult.CuTestResult.DelayResult.Limit45 - testResult.CuTestResult.DelayResult.Data45;
                double Data78 = testResult.CuTestResult.DelayResult.Limit78 - testResult.CuTestResult.DelayResult.Data78;

                List<double> dataLst = new List<double>() { Data12, Data36, Data45, Data78 };
                var par = row.Cells[idx].AddParagraph(dataLst.Min().ToString("0.0") + " ns");
                DelayResult delayResult = testResult.CuTestResult.DelayResult;
                // The cell turns red if any pair's result failed or marginally failed, whichever
                // pair happens to have the smallest margin.
                if ( delayResult.ResultData12 == ResultType.Fail ||
                     delayResult.ResultData36 == ResultType.Fail ||
                    delayResult.ResultData45 == ResultType.Fail ||
                   delayResult.ResultData78 == ResultType.Fail ||
                    delayResult.ResultData12 == ResultType.MarginalFail ||
                     delayResult.ResultData36 == ResultType.MarginalFail ||
                    delayResult.ResultData45 == ResultType.MarginalFail ||
                   delayResult.ResultData78 == ResultType.MarginalFail)
                { par.Format.Font.Color = Colors.Red; }

                idx++;
            }
            

            if(_appSetting.IsDelaySkewPdf)
            {               

                // Skew margins use one shared LimitDelaySkew for all four pairs, rather than a
                // separate limit per pair as delay does.
                double Data12 = testResult.CuTestResult.DelayResult.LimitDelaySkew - testResult.CuTestResult.DelayResult.DelaySkew12;
                double Data36 = testResult.CuTestResult.DelayResult.LimitDelaySkew - testResult.CuTestResult.DelayResult.DelaySkew36;
                double Data45 = testResult.CuTestResult.DelayResult.LimitDelaySkew - testResult.CuTestResult.DelayResult.DelaySkew45;
                double Data78 = testResult.CuTestResult.DelayResult.LimitDelaySkew - testResult.CuTestResult.DelayResult.DelaySkew78;

                List<double> dataLst = new List<double>() { Data12, Data36, Data45, Data78 };
                var par = row.Cells[idx].AddParagraph(dataLst.Min().ToString("0.0") + " ns");
                DelayResult delayResult = testResult.CuTestResult.DelayResult;
                if (delayResult.ResultDelaySkew12 == ResultType.Fail ||
                    delayResult.ResultDelaySkew36 == ResultType.Fail ||
                   delayResult.ResultDelaySkew45 == ResultType.Fail ||
                  delayResult.ResultDelaySkew78 == ResultType.Fail ||
                   delayResult.ResultDelaySkew12 == ResultType.MarginalFail ||
                    delayResult.ResultDelaySkew36 == ResultType.MarginalFail ||
                   delayResult.ResultDelaySkew45 == ResultType.MarginalFail ||
                  delayResult.ResultDelaySkew78 == ResultType.MarginalFail)
                { par.Format.Font.Color = Colors.Red; }
                idx++;
            }
           

            if (_appSetting.IsResistancePdf)
            {
                
                // Resistance margin is each pair's limit minus its measured loop resistance. The
                // minimum is shown in ohms, and red marks any failing or marginally failing pair.
                double Data12 = testResult.CuTestResult.DCResistanceResult.LimitLR12 - testResult.CuTestResult.DCResistanceResult.LR12; 
                double Data36 = testResult.CuTestResult.DCResistanceResult.LimitLR36 - testResult.CuTestResult.DCResistanceResult.LR36; 
                double Data45 = testResult.CuTestResult.DCResistanceResult.LimitLR45 - testResult.CuTestResult.DCResistanceResult.LR45; 
                double Data78 = testResult.CuTestResult.DCResistanceResult.LimitLR78 - testResult.CuTestResult.DCResistanceResult.LR78; 

                List<double> dataLst = new List<double>() { Data12, Data36, Data45, Data78 };
                var par = row.Cells[idx].AddParagraph(dataLst.Min().ToString("0.0") + " Ω");

                DCResistanceResult dcResistanceResult = testResult.CuTestResult.DCResistanceResult;
                if (dcResistanceResult.ResultLR12 == ResultType.Fail ||
                    dcResistanceResult.ResultLR36 == ResultType.Fail ||
                   dcResistanceResult.ResultLR45 == ResultType.Fail ||
                  dcResistanceResult.ResultLR78 == ResultType.Fail ||
                   dcResistanceResult.ResultLR12 == ResultType.MarginalFail ||
                    dcResistanceResult.ResultLR36 == ResultType.MarginalFail ||
                   dcResistanceResult.ResultLR45 == ResultType.MarginalFail ||
                  dcResistanceResult.ResultLR78 == ResultType.MarginalFail)
                { par.Format.Font.Color = Colors.Red; }
                idx++;
            }
              


            // Date/time always goes in the last used column, whose index depends on how many
            // margin columns were enabled.
            row.Cells[idx].AddParagraph(testResult.TestTime.ToString());

            
        }

        /// <summary>
        /// Single-fiber row. The worst margin comes from GetWorstMargin with no fiber argument.
        /// </summary>
        private void InsertFxTestResult(Table table, TestResult testResult)
        {            

            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;
                row.Cells[0].AddParagraph(testResult.Label);
                // The result text comes from GetResultTypeString and turns red for Fail or
                // MarginalFail, otherwise black.
                row.Cells[1].AddParagraph(GetResultTypeString(testResult.FxTestResult.OverallResult)).Format.Font.Color = testResult.FxTestResult.OverallResult == ResultType.Fail || testResult.FxTestResult.OverallResult == ResultType.MarginalFail ? Colors.Red : Colors.Black;
            // For a Version of at least 240 the limit cell shows FiberLimit.Name. Otherwise it
            // shows the description of FiberLimit.LimitType from the converter.
            row.Cells[2].AddParagraph(testResult.Version >= 240 ? testResult.FxTestResult.FiberLimit.Name : _fiberLimitTypeConverter.GetDescription(testResult.FxTestResult.FiberLimit.LimitType));
            row.Cells[3].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.FxTestResult.Length * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.FxTestResult.Length, 1))));
                // The margin is formatted to one decimal with a " dB" suffix.
                row.Cells[4].AddParagraph(testResult.FxTestResult.GetWorstMargin().ToString("0.0") + " dB");
                row.Cells[5].AddParagraph(testResult.TestTime.ToString());
        }

        /// <summary>
        /// Writes two rows for one result, labelled with " - 1" and " - 2", so "A" becomes "A - 1"
        /// and "A - 2". Both rows repeat the overall result, limit, length and time. Only the
        /// margin differs, taken per fiber through GetWorstMargin(Fiber1) and
        /// GetWorstMargin(Fiber2).
        /// </summary>
        private void InsertDualFxTestResult(Table table, TestResult testResult)
        {

            Row row1 = table.AddRow();
            row1.VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[0].AddParagraph(testResult.Label + " - 1");
            row1.Cells[1].AddParagraph(GetResultTypeString(testResult.FxTestResult.OverallResult)).Format.Font.Color = testResult.FxTestResult.OverallResult == ResultType.Fail || testResult.FxTestResult.OverallResult == ResultType.MarginalFail ? Colors.Red : Colors.Black;
            row1.Cells[2].AddParagraph(testResult.Version >= 240 ? testResult.FxTestResult.FiberLimit.Name : _fiberLimitTypeConverter.GetDescription(testResult.FxTestResult.FiberLimit.LimitType));
            row1.Cells[3].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.FxTestResult.Length * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.FxTestResult.Length, 1))));
            row1.Cells[4].AddParagraph(testResult.FxTestResult.GetWorstMargin(FiberWire.Fiber1).ToString("0.0") + " dB");
            row1.Cells[5].AddParagraph(testResult.TestTime.ToString());

            Row row2 = table.AddRow();
            row2.VerticalAlignment = VerticalAlignment.Center;
            row2.Cells[0].AddParagraph(testResult.Label + " - 2");
            row2.Cells[1].AddParagraph(GetResultTypeString(testResult.FxTestResult.OverallResult)).Format.Font.Color = testResult.FxTestResult.OverallResult == ResultType.Fail || testResult.FxTestResult.OverallResult == ResultType.MarginalFail ? Colors.Red : Colors.Black;
            row2.Cells[2].AddParagraph(testResult.Version >= 240 ? testResult.FxTestResult.FiberLimit.Name : _fiberLimitTypeConverter.GetDescription(testResult.FxTestResult.FiberLimit.LimitType));
            row2.Cells[3].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.FxTestResult.Length * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.FxTestResult.Length, 1))));
            row2.Cells[4].AddParagraph(testResult.FxTestResult.GetWorstMargin(FiberWire.Fiber2).ToString("0.0") + " dB");
            row2.Cells[5].AddParagraph(testResult.TestTime.ToString());
        }

        /// <summary>
        /// NBaseT row. Cell 1 is written by a fixed index, so idx is stepped twice, from 0 to 2, to
        /// reach the limit cell.
        /// </summary>
        private void InsertAQTestResult(Row row, TestResult testResult)
        {
            int idx = 0;
            row.Cells[idx].AddParagraph(testResult.Label);
            row.Cells[1].AddParagraph(testResult.AQTestResult.OverallPass ? Resources.Pass : Resources.Fail).Format.Font.Color = testResult.AQTestResult.OverallPass ? Colors.Black : Colors.Red;
            idx++;
            idx++;
            // The limit cell always shows the same fixed standard text for this row type.
            row.Cells[idx].AddParagraph("IEEE 802.3");            
            idx++;
            // This must use the same flag as SetValidationSummaryTable, or the margin and time
            // cells would land under the wrong headers.
            if (_appSetting.IsNetworkTestLength)
            {
                row.Cells[idx].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.AQTestResult.Length * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.AQTestResult.Length, 1))));
                idx++;
            }
            // The margin uses only SNR results at 2.5G, 5G or 10G, each computed as WorstSNR minus
            // Limit. 10M, 100M and any other speed are skipped.
            List<double?> SNRs = new List<double?>();
            foreach (SNRResult snrResult in testResult.AQTestResult.SNRResults)
            {
                switch(snrResult.ConnectionSpeed)
                {
                    case NetworkConnectionSpeed.Speed_10M:
                    case NetworkConnectionSpeed.Speed_100M:
                        break;
                    case NetworkConnectionSpeed.Speed_2_5G:
                    case NetworkConnectionSpeed.Speed_5G:
                    case NetworkConnectionSpeed.Speed_10G:
                        SNRs.Add(snrResult.WorstSNR - snrResult.Limit);
                        break;
                    default:
                        continue;
                }           
                
            }

            SNRs.Sort();
            if (SNRs.Count > 0)
            {
                if (testResult.AQTestResult.OverallPass)
                    row.Cells[idx].AddParagraph(Convert.ToDouble(SNRs[0]).ToString("0.0") + "dB");
                else
                    row.Cells[idx].AddParagraph("-");
            }
            idx++;
            row.Cells[idx].AddParagraph(testResult.TestTime.ToString());
        }

        /// <summary>
        /// BaseT row with the same layout as InsertAQTestResult. Its margin uses only 10M and 100M
        /// SNR results, and it is shown whether the result passed or failed.
        /// </summary>
        private void InsertMVTestResult(Row row, TestResult testResult)
        {
            int idx = 0;
            row.Cells[idx].AddParagraph(testResult.Label);
            row.Cells[1].AddParagraph(testResult.MVTestResult.OverallPass ? Resources.Pass : Resources.Fail).Format.Font.Color = testResult.MVTestResult.OverallPass ? Colors.Black : Colors.Red;
            idx++;
            idx++;
            row.Cells[idx].AddParagraph("IEEE 802.3");
            idx++;
            if (_appSetting.IsNetworkTestLength)
            {
                row.Cells[idx].AddParagraph(string.Format("{0}", (_appSetting.IsLengthFeet ? Math.Round(testResult.MVTestResult.Length * GlobalConstants.M2FT_CONSTANT, 1) : Math.Round(testResult.MVTestResult.Length, 1))));
                idx++;
            }
            List<double?> SNRs = new List<double?>();
            foreach (SNRResult snrResult in testResult.MVTestResult.SNRResults)
            {
                if (snrResult.ConnectionSpeed == NetworkConnectionSpeed.Speed_10M || snrResult.ConnectionSpeed == NetworkConnectionSpeed.Speed_100M )
                    SNRs.Add(snrResult.WorstSNR - snrResult.Limit);
            }

            SNRs.Sort();
            if (SNRs.Count > 0)
                row.Cells[idx].AddParagraph(Convert.ToDouble(SNRs[0]).ToString("0.0") + "dB");
            idx++;
            row.Cells[idx].AddParagraph(testResult.TestTime.ToString());
        }

        /// <summary>
        /// Network row. The result is always Info in black, and the device cell shows DeviceCount
        /// plus TestProCount. For example, 7 and 2 show as "9".
        /// </summary>
        private void InsertNetworkTestResult(Row row, TestResult testResult)
        {
            row.Cells[0].AddParagraph(testResult.Label);
            row.Cells[1].AddParagraph(GetResultTypeString(ResultType.Info)).Format.Font.Color = Colors.Black;

            row.Cells[2].AddParagraph(Resources.NetworkTest);

            // The two counts are added together before formatting, so the cell shows a single
            // total.
            row.Cells[3].AddParagraph((testResult.NwTestResult.NetDiscInfo.DeviceCount + testResult.NwTestResult.NetDiscInfo.TestProCount).ToString());

            row.Cells[4].AddParagraph(testResult.NwTestResult.NetworkSpeed);

            row.Cells[5].AddParagraph(testResult.TestTime.ToString());
        }

        /// <summary>
        /// OTDR row: label, pass/fail (red on fail), project name and test time, one per column of
        /// SetOTDRSummaryTable.
        /// </summary>
        private void InsertOTDRTestResult(Row row, TestResult testResult)
        {
            row.Cells[0].AddParagraph(testResult.Label);
            row.Cells[1].AddParagraph(testResult.OTDRTestResult.OverallPass ? Resources.Pass : Resources.Fail)
                .Format.Font.Color = testResult.OTDRTestResult.OverallPass ? Colors.Black : Colors.Red;
            row.Cells[2].AddParagraph(testResult.Project);
            row.Cells[3].AddParagraph(testResult.TestTime.ToString());
        }
        /// <summary>
        /// OTDR table with four 5 cm columns. The header order matches InsertOTDRTestResult.
        /// </summary>
        private Table SetOTDRSummaryTable(Section section)
        {
            Table table = section.AddTable();
            table.Borders.Visible = true;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Center;

            Row row = table.AddRow();
            row.Cells[0].AddParagraph(Resources.CableID);
            row.Cells[0].Style = "CenterBold";

            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = "CenterBold";

            row.Cells[2].AddParagraph(Resources.Project);
            row.Cells[2].Style = "CenterBold";

            row.Cells[3].AddParagraph(Resources.DateTime);
            row.Cells[3].Style = "CenterBold";


            return table;
        }
        /// <summary>
        /// Adds the group heading as a paragraph in the Title style. The returned paragraph is not
        /// used further.
        /// </summary>
        private void AddTitle(Section section, string title)
        {
            Paragraph paragraph = section.AddParagraph(title, "Title");
        }

        /// <summary>
        /// Header of two 6.5 cm columns: the logo on the left and the report name on the right, in
        /// 20 pt bold within the Title style.
        /// </summary>
        private void DefineHeader(HeaderFooter primary)
        {
            Table table = primary.AddTable();
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Center;

            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;

            // With no custom logo path, or a path whose file is missing, the bundled default image
            // is written to a temporary file by _image and inserted at its natural size. An
            // existing custom logo is instead scaled to 1.7 cm high with its aspect ratio kept.
            if (string.IsNullOrEmpty(_appSetting.CompanyLogo))
            {
                row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI("pack://application:,,,/Twilight.Infrastructure;component/Resources/aemlogo.png")));
            }
            else
            {
                if (File.Exists(_appSetting.CompanyLogo))
                {
                    Image img  = row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_appSetting.CompanyLogo));
                    img.Height = Unit.FromCentimeter(1.7);
                    img.LockAspectRatio = true;
                }
                else
                {
                    row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI("pack://application:,,,/Twilight.Infrastructure;component/Resources/aemlogo.png")));
                }
                   
            }
            row.Cells[0].Style = "Normal";

            Paragraph paragraph = row.Cells[1].AddParagraph(Resources.SummaryReport);
            paragraph.Format.Font.Size = 20;
            paragraph.Format.Font.Bold = true;
            row.Cells[1].Style = "Title";
        }

        /// <summary>
        /// Footer of three 6.5 cm columns: the entry assembly's version, the application name, and
        /// the print time taken from DateTime.Now when the page is built. A second row puts a fixed
        /// site text in the left cell.
        /// </summary>
        private void DefineFooter(HeaderFooter primary)
        {
            Table table = primary.AddTable();
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.Cells[0].AddParagraph(Resources.Version + ": " + Assembly.GetEntryAssembly().GetName().Version.ToString());
            row.Cells[0].Style = "Normal";

            row.Cells[1].AddParagraph(Resources.AppName);
            row.Cells[1].Style = "CenterNormal";

            row.Cells[2].AddParagraph(Resources.ReportPrinted + ": " + DateTime.Now.ToString());
            row.Cells[2].Style = "RightNormal";


            Row row1 = table.AddRow();
            row1.Cells[0].AddParagraph("GALRILOR-Test.com");
            row1.Cells[0].Style = "Normal";
        }        

        /// <summary>
        /// Maps a ResultType to its display label. Marginal results get a "*" prefix, so
        /// MarginalFail shows as "*" followed by the Fail label. Any value not listed returns an
        /// empty string, which leaves the cell blank.
        /// </summary>
        private string GetResultTypeString(ResultType result)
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
            }

            return string.Empty;
        }
    }

}
