using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GALRILOR.TestPro.DatabaseManagement.SOR;
using PdfSharpCore.Pdf.IO;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Fiber;
using Twilight.Module.Core.Database;
using Twilight.Module.Report;
using Twilight.Module.Report.Services;
using Twilight.Tests.Core;
using OtdrResult = Twilight.Tests.DatabaseManagement.OtdrResult;
using Unity;
using Xunit;
using TestResult = Twilight.Module.Core.Models.TestResult;

namespace Twilight.Tests.Report
{
    /// <summary>
    /// The CSV and summary PDF report jobs, each run by publishing its event with ReportModule
    /// joined as the program's start joins it.
    /// </summary>
    [Collection(nameof(ReportJobTests))]
    public class ReportJobTests
    {
        private readonly IUnityContainer _c = CoreHost.Create();
        private readonly string _dir = CoreHost.TempDir();

        public ReportJobTests()
        {
            _c.RegisterSingleton<IRegionManager, RegionManager>();
            var module = _c.Resolve<ReportModule>();
            var registry = new UnityContainerExtension(_c);
            module.RegisterTypes(registry);
            module.OnInitialized(registry);
        }

        /// <summary>
        /// Each job ends by opening its file or folder with Process.Start. Mono has no working
        /// opener (it throws Win32Exception) once the file is written; Windows opens it.
        /// </summary>
        private void Publish<TEvent, TArgs>(TArgs args) where TEvent : PubSubEvent<TArgs>, new()
        {
            try { _c.Resolve<IEventAggregator>().GetEvent<TEvent>().Publish(args); }
            catch (Win32Exception) when (Type.GetType("Mono.Runtime") != null) { }
        }

        /// <summary>Copper results imported from .tpd files into a project and read back in full,
        /// as the result table hands them to the report commands.</summary>
        private TestResult[] Copper(params string[] labels)
        {
            var db = _c.Resolve<IDatabaseService>();
            Assert.True(db.CreateNew(Path.Combine(_dir, "project.tpp")));
            db.InsertTestResults(labels.Select(l => TpdFile.Copper(l, "P", next: 70f).Save(Path.Combine(_dir, l + ".tpd"))).ToArray(), out _);
            var results = db.Database.Table<TestResult>().ToList();
            results.ForEach(r => db.FetchFullTestResult(r));
            return results.OrderBy(r => r.Label).ToArray();
        }

        private static TestResult Fiber()
        {
            // Loss i + 1 for the i-th (direction, wavelength, fiber) in the order the columns name them.
            var losses = new List<FiberLossResult>();
            foreach (var direction in new[] { FiberDirection.Direction1, FiberDirection.Direction2 })
                foreach (var wire in new[] { FiberWire.Fiber1, FiberWire.Fiber2 })
                    foreach (var lambda in new[] { Wavelength.LowerLambda, Wavelength.HigherLambda })
                        losses.Add(new FiberLossResult { FiberDirection = direction, FiberWire = wire, Wavelength = lambda, Loss = losses.Count + 1, Margin = 9 - losses.Count });
            return new TestResult
            {
                TestType = TestType.FiberCertifier, Label = "FX1", TestTime = new DateTime(2024, 5, 6),
                FxTestResult = new FxTestResult { Length = 12.5, LossResults = losses, FiberLimit = new FiberLimit { LimitType = FiberLimitType.LossBudget, TotalLoss1 = 2, TotalLoss2 = 3 } },
            };
        }

        /// <summary>Runs the action in de-DE, whose decimal separator is a comma, also on pool threads
        /// (Parallel.For builds the plot rows). Its collection runs alone, as the pool's default is
        /// process-wide.</summary>
        private static void InGerman(Action action)
        {
            var (current, pool) = (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture);
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try { action(); }
            finally { CultureInfo.CurrentCulture = current; CultureInfo.DefaultThreadCurrentCulture = pool; }
        }

        /// <summary>Fields of a CSV row, a quoted field counting once.</summary>
        private static int Fields(string line) => Regex.Replace(line, "\"([^\"]|\"\")*\"", "").Split(',').Length;

        private ReportSaveArgs Args(string destination, params TestResult[] results) =>
            new ReportSaveArgs { Destination = destination, Content = results.ToList() };

        /// <summary>The text of each page, its runs joined by spaces. MigraDoc writes each run as
        /// glyph ids of its font, which the font's ToUnicode map turns back into characters.</summary>
        private static string[] PdfText(string file) => PdfReader.Open(file, PdfDocumentOpenMode.ReadOnly).Pages.Cast<PdfSharpCore.Pdf.PdfPage>().Select(page =>
        {
            var fonts = page.Resources.Elements.GetDictionary("/Font");
            var maps = fonts.Elements.Keys.ToDictionary(name => name, name => Regex.Matches(
                    Encoding.ASCII.GetString(fonts.Elements.GetDictionary(name).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue), @"<(\w+)><\w+><(\w+)>")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => (char)Convert.ToInt32(m.Groups[2].Value, 16)));
            string font = null;
            var runs = new List<string>();
            foreach (Match m in Regex.Matches(Encoding.ASCII.GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue), @"(/\w+) [\d.]+ Tf|<(\w*)> Tj"))
            {
                if (m.Groups[1].Success)
                    font = m.Groups[1].Value;
                else
                    runs.Add(string.Concat(Enumerable.Range(0, m.Groups[2].Length / 4).Select(i => maps[font][m.Groups[2].Value.Substring(i * 4, 4)])));
            }
            return string.Join(" ", runs);
        }).ToArray();

        [Fact]
        public void PlotCsvWritesOneSweepTablePerCopperResult()
        {
            Publish<SavePlotCSVReportEvent, ReportSaveArgs>(Args(_dir, Copper("CU1").Append(Fiber()).ToArray()));

            Assert.Single(Directory.GetFiles(_dir, "*.csv"));
            var lines = File.ReadAllLines(Path.Combine(_dir, "CU1.csv"));
            Assert.Equal(1 + TpdFile.Points, lines.Length);
            Assert.StartsWith("Frequency(MHz),IL Limit (dB),IL-12,IL-36,IL-45,IL-78,RL Limit (dB),RL-L-12,", lines[0]);
            // 1 MHz, the IL limit is absent, IL 1 dB on four pairs, then RL 40 dB (limit absent).
            Assert.StartsWith("1,-,1,1,1,1,-,40,40,40,40,40,40,40,40,-,70,70,", lines[1]);
            Assert.Equal(lines[0].Split(',').Length, lines[1].Split(',').Length);
        }

        [Fact]
        public void PlotCsvWritesInvariantNumbersInACommaDecimalCulture()
        {
            var copper = Copper("CU1");
            InGerman(() => Publish<SavePlotCSVReportEvent, ReportSaveArgs>(Args(_dir, copper)));

            var lines = File.ReadAllLines(Path.Combine(_dir, "CU1.csv"));
            // The second sweep point, 1 MHz + 487 kHz.
            Assert.StartsWith("1.487,", lines[2]);
            Assert.Equal(lines[0].Split(',').Length, lines[2].Split(',').Length);
        }

        [Fact]
        public void DetailCsvWritesTheSummaryThenTheSweepTable()
        {
            var copper = Copper("CU2");
            // Margins 4 and 2.5 dB on two results with a limit; the others, locators and
            // impedance among them, have no limit and keep margin 0.
            foreach (var (type, margin) in new[] { (RFType.IL, 4.0), (RFType.NEXT, 2.5) })
            {
                var rf = copper[0].CuTestResult.RFResults.Single(r => r.RFType == type);
                rf.LimitTotalPts = TpdFile.Points;
                rf.LimitDataCompressed = new HBCompression().Encode(new float[TpdFile.Points]);
                rf.WorstMargin = margin;
            }
            InGerman(() => Publish<SaveDetailCSVReportEvent, ReportSaveArgs>(Args(_dir, copper)));

            var lines = File.ReadAllLines(Path.Combine(_dir, "CU2.csv"));
            Assert.Equal("Cable ID,CU2", lines[0]);
            Assert.Equal("Worst Margin,2.5dB", lines[2]);
            Assert.Contains("Length,0,,0,0,0,0", lines);
            Assert.Contains("Delay,100,,100,100,100,100", lines);
            var plotHeader = Array.FindIndex(lines, l => l.StartsWith("Frequency(MHz),"));
            Assert.Equal(lines.Length - TpdFile.Points - 1, plotHeader);
        }

        [Fact]
        public void SummaryCsvWritesCopperRowsThenFiberRowsUnderTheirHeaders()
        {
            var file = Path.Combine(_dir, "summary.csv");
            var copper = Copper("CU3", "CU4");
            // Worst margins (the file marks none): main 1, 2, ... and remote 11, 12, ... per pair.
            foreach (var (type, pairs) in new[] { (RFType.IL, 4), (RFType.RL, 4), (RFType.NEXT, 6) })
            {
                var rf = copper[1].CuTestResult.RFResults.Single(r => r.RFType == type);
                rf.LocalMarginDetail = Enumerable.Range(1, pairs).Select(i => (float)i).ToList();
                rf.RemoteMarginDetail = Enumerable.Range(11, pairs).Select(i => (float)i).ToList();
                rf.LocalMarginFreq = rf.RemoteMarginFreq = new int[pairs].ToList();
            }
            Publish<SaveSummaryCSVReportEvent, ReportSaveArgs>(Args(file, new[] { Fiber() }.Concat(copper).ToArray()));

            var lines = File.ReadAllLines(file);
            // One blank line starts the copper block (not two: the byte-order mark is not data).
            Assert.Equal("", lines[0]);
            Assert.StartsWith("Label,Main Adapter,Remote Adapter,Tester,Length Pair 12,", lines[1]);
            Assert.Equal(48, lines[1].Split(',').Length);
            Assert.StartsWith("CU3,", lines[2]);
            Assert.StartsWith("CU4,", lines[3]);
            Assert.EndsWith(",1,2,3,4,1,11,2,12,3,13,4,14,1,11,2,12,3,13,4,14,5,15,6,16", lines[3]);
            Assert.Equal(48, lines[3].Split(',').Length);
            Assert.Equal("", lines[4]);
            Assert.StartsWith("Label,Date/Time,Length,Loss Limit W1,", lines[5]);
            // Fiber 1/2 at both wavelengths, direction 1 then direction 2.
            Assert.Equal($"FX1,{new DateTime(2024, 5, 6)},12.5,2,3,3,2,1,2,3,4,5,6,7,8", lines[6]);
            Assert.Equal(7, lines.Length);
        }

        [Fact]
        public void SummaryCsvQuotesALabelHoldingACommaOrAQuote()
        {
            var file = Path.Combine(_dir, "summary.csv");
            var fiber = Fiber();
            fiber.Label = "FX,\"1\"";
            var copper = Copper("CU,\"3\"");
            // Every worst margin marked, so the row fills all columns; in de-DE these 0.5 dB
            // margins and the fiber length 12.5 would also split their cells.
            foreach (var (type, pairs) in new[] { (RFType.IL, 4), (RFType.RL, 4), (RFType.NEXT, 6) })
            {
                var rf = copper[0].CuTestResult.RFResults.Single(r => r.RFType == type);
                rf.LocalMarginDetail = rf.RemoteMarginDetail = Enumerable.Repeat(0.5f, pairs).ToList();
                rf.LocalMarginFreq = rf.RemoteMarginFreq = new int[pairs].ToList();
            }
            var results = copper.Append(fiber).ToArray();
            InGerman(() => Publish<SaveSummaryCSVReportEvent, ReportSaveArgs>(Args(file, results)));

            var lines = File.ReadAllLines(file);
            Assert.StartsWith("\"CU,\"\"3\"\"\",", lines[2]);
            Assert.Equal(Fields(lines[1]), Fields(lines[2]));
            Assert.StartsWith("\"FX,\"\"1\"\"\",", lines[5]);
            Assert.Equal(Fields(lines[4]), Fields(lines[5]));
        }

        [Fact]
        public void SummaryPdfWritesARowForEachResultUnderItsKind()
        {
            // ImageConverter's members carry WPF's BitmapImage, so Mono cannot load it; with a
            // company logo set, the summary page never calls it.
            _c.RegisterInstance<IImageConverter>(null);
            var settings = _c.Resolve<IAppSettingService>();
            settings.CompanyLogo = Path.Combine(_dir, "logo.png");
            using (var logo = new System.Drawing.Bitmap(4, 4)) logo.Save(settings.CompanyLogo, System.Drawing.Imaging.ImageFormat.Png);
            var copper = Copper("CU5")[0];
            var db = _c.Resolve<IDatabaseService>();
            db.InsertTestResults(new[] { TpdFile.Plain(_dir, "AQ5", TestType.NBaseT, "P") }, out _);
            var aq = db.Database.Table<TestResult>().Single(r => r.TestType == TestType.NBaseT);
            db.FetchFullTestResult(aq);
            var file = Path.Combine(_dir, "summary.pdf");

            Publish<SaveSummaryPDFReportEvent, ReportSaveArgs>(Args(file, copper, Fiber(), aq));

            // A page per kind; copper shows the two margin columns of the default settings.
            var pages = PdfText(file);
            Assert.Equal(3, pages.Length);
            Assert.Contains($"Cable Certification Cable ID Result Limit Length(m) Margin (RL) Margin (NEXT) Date/Time CU5 Pass 0 0.0 dB 0.0 dB {copper.TestTime} Total Records", pages[0]);
            Assert.Contains($"Fiber Certification Cable ID Result Limit Length(m) Margin Date/Time FX1 Pass Loss Budget 12.5 2.0 dB {new DateTime(2024, 5, 6)} Total Records", pages[1]);
            Assert.Contains($"Validation Cable ID Result Limit Margin Date/Time AQ5 Pass IEEE 802.3 {aq.TestTime} Total Records", pages[2]);
        }

        [Fact]
        public void SorCsvWritesDistanceAndLevelOfEachTracePoint()
        {
            var sor = Path.Combine(_dir, "trace.sor");
            Assert.Equal(SORError.NoError, SORTestResult.ExportToSOR(sor, OtdrResult.Create(), true));
            var file = Path.Combine(_dir, "trace.csv");

            InGerman(() => Publish<SaveSORCSVReportEvent, SaveArgs<SORTestResult>>(new SaveArgs<SORTestResult> { Destination = file, Content = new SORTestResult(sor) }));

            // Samples -10, -10.5 and -11.25 dB, 0.5 m apart, as levels above the lowest one.
            Assert.Equal(new[] { "Distance (m),Trace (dB)", "0,1.25", "0.5,0.75", "1,0" }, File.ReadAllLines(file));
        }
    }

    [CollectionDefinition(nameof(ReportJobTests), DisableParallelization = true)]
    public class ReportJobCollection { }
}
