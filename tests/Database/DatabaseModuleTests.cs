/*
 * Tests the Database module's side of the ribbon events against a real project database. The
 * constructor builds the container through CoreHost, lets DatabaseModule register its types,
 * creates an empty project file in a per-test temp directory and resolves the result table view
 * model. Each test imports .tpd or .tpdx files built in code, calls Select to fill the table and
 * pick rows the way the tree does, then publishes one event and checks the stored rows, the files
 * written or the events that come back. Select must run before any event that acts on the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALRILOR.TestPro.DatabaseManagement.SOR;
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core;
using Twilight.Module.Core.AutoHierarchy;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Recertification;
using Twilight.Module.Database;
using Twilight.Module.Database.Events;
using Twilight.Module.Database.Recertification;
using Twilight.Module.Database.ResultTable;
using Twilight.Module.Database.ResultTree;
using Twilight.Module.Report;
using Twilight.Tests.Core;
using Unity;
using Xunit;
using Dto = GALRILOR.TestPro.DatabaseManagement.DTOs;
using TestResult = Twilight.Module.Core.Models.TestResult;
using TpdFile = Twilight.Tests.Core.TpdFile;
using OtdrResult = Twilight.Tests.DatabaseManagement.OtdrResult;

namespace Twilight.Tests.Database
{
    /// <summary>
    /// The receiving side of the ribbon's events, with Core and DatabaseModule registered as the
    /// program's start does and the result table view model holding the selection.
    /// </summary>
    public class DatabaseModuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own container, temp
        /// directory and database file.
        /// </summary>
        private readonly IUnityContainer _c = CoreHost.Create();
        private readonly string _dir = CoreHost.TempDir();
        private readonly IEventAggregator _events;
        private readonly IDatabaseService _db;
        private readonly ResultTableViewModel _table;

        public DatabaseModuleTests()
        {
            // DatabaseModule is resolved from the same container that it registers into, and
            // IDatabaseService only exists after this call, so the lines below depend on this
            // order.
            _c.Resolve<DatabaseModule>().RegisterTypes(new UnityContainerExtension(_c));
            _events = _c.Resolve<IEventAggregator>();
            _db = _c.Resolve<IDatabaseService>();
            // Every later insert writes into this file, so the tests stop here if it cannot be
            // created.
            Assert.True(_db.CreateNew(Path.Combine(_dir, "project.tpp")));
            _table = _c.Resolve<ResultTableViewModel>();
        }

        /// <summary>Lists every stored result in the table, as selecting the root node does, and selects the given labels.</summary>
        private List<TestResult> Select(params string[] labels)
        {
            // The table fills SummaryTestResults from the published list, so every stored result
            // becomes a row before the selection is filtered by label.
            _events.GetEvent<SelectedHierarchyTestResultEvent>().Publish(_db.Database.Table<TestResult>().ToList());
            _table.SelectedSummaryTestResults = _table.SummaryTestResults.Where(row => labels.Contains(row.Label)).ToList();
            // Returns the view model's SelectedTestResults after the summary selection has been
            // set, which is the list later commands and events are compared against.
            return _table.SelectedTestResults;
        }

        /// <summary>
        /// Each label becomes a full copper certification in project "P", saved as label.tpd and
        /// imported in a single call. The import's out value is not used.
        /// </summary>
        private void ImportCopper(params string[] labels) =>
            _db.InsertTestResults(labels.Select(l => TpdFile.Copper(l, "P").Save(Path.Combine(_dir, l + ".tpd"))).ToArray(), out _);

        [Fact]
        public void SelectedHierarchyFillsTableAndOpensSelection()
        {
            ImportCopper("CU1", "CU2");
            var selected = Select("CU2");

            Assert.Equal(new[] { "CU1", "CU2" }, _table.SummaryTestResults.Select(row => row.Label).OrderBy(l => l));
            var row2 = _table.SummaryTestResults.Single(row => row.Label == "CU2");
            Assert.Equal("P", row2.Project);
            Assert.NotNull(row2.TestResult.CuTestResult.RFResults);
            // A non-null RF result and WorstMargin2 show that the import kept the RF traces and
            // margins, not just the summary.
            Assert.NotNull(row2.WorstMargin2);

            TestResult opened = null;
            List<TestResult> pdf = null;
            _events.GetEvent<OpenResultPresenterEvent>().Subscribe(r => opened = r);
            _events.GetEvent<OpenPDFReportEvent>().Subscribe(r => pdf = r);
            _table.OpenResultCommand.Execute();
            _table.OpenPDFCommand.Execute();
            // Opening passes on the first selected result itself, while the PDF event carries the
            // whole selection.
            Assert.Same(selected[0], opened);
            Assert.Equal(selected, pdf);
        }

        private void AssertPrinted<TPrint, TSave>(string destination, List<TestResult> selected)
            where TPrint : PubSubEvent<string>, new() where TSave : PubSubEvent<ReportSaveArgs>, new()
        {
            // TrySetResult keeps the first save event and ignores any repeat publish instead of
            // throwing.
            var saved = new TaskCompletionSource<ReportSaveArgs>();
            // The subscription is made before the print event is published so that a save raised
            // during the publish is not missed.
            _events.GetEvent<TSave>().Subscribe(args => saved.TrySetResult(args));
            _events.GetEvent<TPrint>().Publish(destination);
            // The handler may answer on another thread, so the wait allows up to 10 s and names
            // the print event if it times out.
            Assert.True(saved.Task.Wait(10000), typeof(TPrint).Name);
            Assert.Equal(destination, saved.Task.Result.Destination);
            Assert.Equal(selected, saved.Task.Result.Content);
        }

        [Fact]
        public void PrintEventsBecomeReportEventsWithTheSelection()
        {
            ImportCopper("CU1", "CU2", "CU3");
            var selected = Select("CU1", "CU3");

            // Multi-file PDF, plot CSV and detail CSV exports take a folder, while the single PDF
            // and the two summary exports take a file path.
            AssertPrinted<PrintSelectedMultiPDFEvent, SavePDFReportEvent>(_dir, selected);
            AssertPrinted<PrintSelectedPDFEvent, SaveSinglePDFReportEvent>(Path.Combine(_dir, "all.pdf"), selected);
            AssertPrinted<PrintSelectedSummaryPDFEvent, SaveSummaryPDFReportEvent>(Path.Combine(_dir, "summary.pdf"), selected);
            AssertPrinted<PrintSelectedPlotCSVEvent, SavePlotCSVReportEvent>(_dir, selected);
            AssertPrinted<PrintSelectedDetailCSVEvent, SaveDetailCSVReportEvent>(_dir, selected);
            AssertPrinted<PrintSelectedSummaryCSVEvent, SaveSummaryCSVReportEvent>(Path.Combine(_dir, "summary.csv"), selected);
        }

        [Fact]
        public void PrintSelectedSummaryCSVWritesTheReport()
        {
            // ReportModule needs an IRegionManager, which the core registration does not supply.
            _c.RegisterSingleton<IRegionManager, RegionManager>();
            var report = _c.Resolve<ReportModule>();
            report.RegisterTypes(new UnityContainerExtension(_c));
            // RegisterTypes runs before OnInitialized, so the module's handlers are subscribed
            // before the print event is published.
            report.OnInitialized(new UnityContainerExtension(_c));
            ImportCopper("CU1", "CU2");
            Select("CU2");
            var csv = Path.Combine(_dir, "summary.csv");

            _events.GetEvent<PrintSelectedSummaryCSVEvent>().Publish(csv);

            // The report runs off the publisher's thread; on Mono its closing Process.Start fails after the file is written.
            for (int i = 0; i < 100 && !(File.Exists(csv) && File.ReadAllText(csv).Contains("CU2")); i++)
                System.Threading.Thread.Sleep(100);
            // After at most 100 polls of 100 ms, this read fails the test if the file never
            // appeared.
            var text = File.ReadAllText(csv);
            Assert.Contains("CU2", text);
            // CU1 was imported but not selected, so it must not appear in the summary.
            Assert.DoesNotContain("CU1", text);
        }

        [Fact]
        public void DeleteRemovesSelectedRowsAndRefreshesTree()
        {
            ImportCopper("CU1", "CU2");
            Select("CU1");
            int refreshed = 0;
            _events.GetEvent<RefreshHierarchyEvent>().Subscribe(() => refreshed++);
            _events.GetEvent<RefreshTestResultsEvent>().Subscribe(() => refreshed++);

            _events.GetEvent<DeleteTestResultsEvent>().Publish();

            Assert.Equal("CU2", _db.Database.Table<TestResult>().Single().Label);
            // One copper row left means the deleted result's CuTestResult row went with it.
            Assert.Equal(1, _db.Database.Table<Twilight.Module.Core.Models.Copper.CuTestResult>().Count());
            // The count of 2 expects the tree refresh and the table refresh each to fire once.
            Assert.Equal(2, refreshed);
        }

        [Fact]
        public void CopyPutsTransferDataThatPasteInserts()
        {
            ImportCopper("CU1", "CU2");
            // The project is saved before copying, and the clipboard data is expected to name the
            // database's Filename as its source.
            _db.Save();
            Select("CU2");

            _events.GetEvent<CopyTestResultsEvent>().Publish();

            var transData = System.Windows.Forms.Clipboard.GetData(TransferTestResult.FORMAT) as TransferTestResult;
            Assert.Equal(_db.Filename, transData.DBSource);
            // Pasting needs an existing hierarchy node, so a project-level node "Q" is added as
            // the target.
            var target = new Hierarchy { Name = "Q", Level = HierarchyLevel.Project };
            _db.Database.Insert(target);
            Assert.Equal("CU2", _db.InsertTestResults(transData, target).Single().Label);
            // Two CU2 rows remain: the original and the pasted copy.
            Assert.Equal(2, _db.Database.Table<TestResult>().Count(r => r.Label == "CU2"));
        }

        [Fact]
        public void RecertifySavesNewLimitNvpAndLabel()
        {
            ImportCopper("CU1");
            // CU2 has fewer sweep points than the limit needs, and is left as it is.
            _db.InsertTestResults(new[] { TpdFile.Plain(_dir, "AQ1", TestType.NBaseT, "P"), TpdFile.Copper("CU2", "P", points: 801).Save(Path.Combine(_dir, "CU2.tpd")) }, out _);
            Select("CU1", "AQ1", "CU2");

            // The requested changes are a CAT 6A channel limit and an NVP of 70 %.
            _events.GetEvent<RecertifyTestResultsEvent>().Publish(new RecertificationViewModel { IsLimit = true, SelectedLimit = new CAT6ACHLimitProvider(), IsNVP = true, NVP = 70 });

            var stored = _db.Database.Table<TestResult>().ToList();
            // Only CU1 changes, and it is stored under a new label with no row left named "CU1".
            // AQ1, which is not copper, and CU2, with 801 points, keep their labels.
            Assert.Equal(new[] { "AQ1", "CU1_Recertified", "CU2" }, stored.Select(r => r.Label).OrderBy(l => l));
            var cu = stored.Single(r => r.Label == "CU1_Recertified");
            // The copper details are loaded into the summary row before its limit, cable and
            // length are read.
            _db.FetchFullTestResult(cu);
            Assert.Equal("TIA - CAT 6A Channel", cu.CuTestResult.CopperLimit.Name);
            Assert.Equal(70, cu.CuTestResult.CopperCable.NVP);
            // The length is recomputed from the 100 ns delay written by TpdFile.Copper at the new
            // NVP times the speed of light in m/ns: 100 × 0.70 × 0.29979 ≈ 20.985 m, checked to 3
            // decimals.
            Assert.Equal(100 * 70 * 0.01 * 0.29979, cu.CuTestResult.LengthResult.Data12, 3);
        }

        [Fact]
        public void AutoHierarchyFilesSelectionAndReloadsTree()
        {
            // All three results are imported under project "P", but only the first two are
            // selected for filing.
            _db.InsertTestResults(new[] { "B1F1-01", "B1F2-02", "B2F1-03" }.Select(l => TpdFile.Plain(_dir, l, TestType.NBaseT, "P")).ToArray(), out _);
            Select("B1F1-01", "B1F2-02");
            List<TestResult> reloaded = null;
            _events.GetEvent<ImportedTestResultsEvent>().Subscribe(r => reloaded = r);
            var building = new LabelHierarchy { Format = "BB", Level = HierarchyLevel.Building };
            // The floor level names building as its parent, giving a building-then-floor
            // hierarchy.
            var floor = new LabelHierarchy { Format = "FF", Level = HierarchyLevel.Floor, Parent = building };

            _events.GetEvent<AutoHierarchyEvent>().Publish(new List<LabelHierarchy> { building, floor });

            var nodes = _db.Database.Table<Hierarchy>().ToList();
            string NodeOf(string label) => nodes.Single(n => n.Id == _db.Database.Table<TestResult>().Single(r => r.Label == label).HierarchyId).Name;
            Assert.Equal("F1", NodeOf("B1F1-01"));
            Assert.Equal("F2", NodeOf("B1F2-02"));
            // B2F1-03 was not selected, so it stays on the project node it got at import.
            Assert.Equal("P", NodeOf("B2F1-03"));
            // The reloaded list holds just the two filed results.
            Assert.Equal(2, reloaded.Count);
        }

        [Fact]
        public void DeletingATreeNodeRemovesItsSubtreeAndTheirResults()
        {
            _db.InsertTestResults(new[] { "B1F1-01", "B2F1-03" }.Select(l => TpdFile.Plain(_dir, l, TestType.NBaseT, "P")).ToArray(), out _);
            var building = new LabelHierarchy { Format = "BB", Level = HierarchyLevel.Building };
            // The hierarchy is built straight through the service for both results, so the tree
            // under the root has nodes with results to delete.
            _c.Resolve<IAutoHierarchyService>().AutoHierarchy(new[] { building, new LabelHierarchy { Format = "FF", Level = HierarchyLevel.Floor, Parent = building } }, _db.Database.Table<TestResult>().ToList());
            var root = _c.Resolve<HierarchyViewModel>();
            // The view model is given the stored root node so its Children mirror the database
            // tree.
            root.Hierarchy = _db.Database.Get<Hierarchy>(h => h.Level == HierarchyLevel.Root);
            DialogContent confirmation = null;
            _events.GetEvent<ShowConfirmationDialogEvent>().Subscribe(content => confirmation = content);

            // The root node itself cannot be deleted.
            Assert.False(root.DeleteCommand.CanExecute());
            root.Children.Single().DeleteCommand.Execute();
            // Deletion waits for the confirmation dialog, so the test runs its OK action directly.
            confirmation.OkFunc();

            Assert.Empty(_db.Database.Table<TestResult>().ToList());
            // Only the root node is left, so the subtree and all results under it were removed.
            Assert.Equal(HierarchyLevel.Root, _db.Database.Table<Hierarchy>().Single().Level);
        }

        [Fact]
        public void ExportsOtdrResultToSorAndSorToCsv()
        {
            var otdr = OtdrResult.Create();
            otdr.ILocalDevice.DeviceType = "8";
            var tpdx = OtdrResult.ToTpdx(otdr);
            // Fiber cable and connector blocks are added to the converted result before it is
            // saved.
            tpdx.SetBlock<GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber.IFxCable>(TPDXTag.FiberCableTag, new Dto.FiberCable { Name = "SMF", Manufacturer = "" });
            tpdx.SetBlock<GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber.IFxConnector>(TPDXTag.FiberConnectorTag, new Dto.FiberConnector { Name = "LC", Manufacturer = "" });
            string file = Path.Combine(_dir, "otdr.tpdx"), sor = Path.Combine(_dir, "otdr.sor");
            tpdx.Save(file);
            ImportCopper("CU1");
            // The return value counts the imported OTDR results, one here.
            Assert.Equal(1, _db.InsertOTDRTestResults(new[] { file }, out _));
            // A copper result is selected next to the OTDR result "Fiber 7". The assertions below
            // expect the SOR to hold the fiber result's data.
            Select("CU1", "Fiber 7");

            _events.GetEvent<ExportToSOREvent>().Publish(sor);

            // The written file is read back with the SOR reader to check the cable ID, wavelength,
            // mainframe serial and point count.
            var written = new SORTestResult(sor);
            Assert.Equal("Fiber 7", written.GeneralParametersBlock.CableID);
            Assert.Equal(1310, written.GeneralParametersBlock.NominalWavelength);
            Assert.Equal("SN1", written.SupplierParametersBlock.OTDRMainframeSN);
            Assert.Equal(3, written.DataPointsBlock.NumberOfDataPoints);

            SaveArgs<SORTestResult> csv = null;
            _events.GetEvent<SaveSORCSVReportEvent>().Subscribe(args => csv = args);
            _events.GetEvent<ExportSORToCSVEvent>().Publish(sor);
            // The CSV destination is the SOR path with its extension changed to .csv.
            Assert.Equal(Path.Combine(_dir, "otdr.csv"), csv.Destination);
            Assert.Equal("Fiber 7", csv.Content.GeneralParametersBlock.CableID);
        }
    }
}
