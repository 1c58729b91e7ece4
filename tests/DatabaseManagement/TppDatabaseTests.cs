/*
 * Exercises TPPDatabase, a project file of test results arranged in a hierarchy, through its
 * public calls on fresh temporary .tpp paths. The main test inserts a parsed TPD file and an OTDR
 * .tpdx file, then browses the root and its children and adds a hierarchy node. It then edits a
 * result, saves, saves a copy, deletes, saves again, and reopens both files to see what each kept.
 * Other tests insert results that were already parsed, read them back and replace one. They also
 * check that unknown ids give TestResultNotExist, and that disposing an instance whose constructor
 * never ran does not throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.TPP;
using GALRILOR.TestPro.DatabaseManagement.TPP.Models;
using Xunit;

namespace Twilight.Tests.DatabaseManagement
{
    public class TppDatabaseTests
    {
        /// <summary>
        /// A new GUID in "N" format makes each path unique across tests.
        /// </summary>
        private static string TempTpp() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tpp");

        /// <summary>
        /// Writes a freshly created OTDR result as a .tpdx file and returns its path for
        /// InsertTestResults.
        /// </summary>
        private static string OtdrTpdx()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tpdx");
            OtdrResult.ToTpdx(OtdrResult.Create()).Save(path);
            return path;
        }

        [Fact]
        public void CreateInsertBrowseEditSaveAndReopen()
        {
            var path = TempTpp();
            var copy = TempTpp();
            using (var db = new TPPDatabase(path))
            {
                // The new path is already recognised as a TPP file straight after construction.
                Assert.True(TPPDatabase.IsCoreLibTPP(path));
                db.InsertTestResults(TpdFile.Save(TpdFile.Build(TestType.CopperCertifier, TpdFile.Copper), ".tpd"), OtdrTpdx());
                db.GetRootHierarchy(out IHierarchy root);
                Assert.Equal(Path.GetFileNameWithoutExtension(path), root.Name);
                db.GetHierarchyChildren(ref root);
                // The two inserted files bring their own sites. Names are sorted because the test
                // does not rely on child order.
                Assert.Equal(new[] { "Site A", "Site B" }, root.IChildren.Select(h => h.Name).OrderBy(n => n));

                // floor.Id is used after InsertHierarchy, so the test relies on the insert filling
                // in the new id.
                IHierarchy floor = new Hierarchy { Name = "Floor 1", Level = HierarchyLevel.Project, ParentId = root.IChildren[0].Id };
                db.InsertHierarchy(floor);
                db.GetSummaryTestResults(root, out List<ITestResultSummary> all);
                Assert.Equal(2, all.Count);
                var copper = all.Single(s => s.Label == "Label 1");
                Assert.Equal(13, copper.Length);
                Assert.Equal(ResultType.FAIL, copper.ResultType);
                Assert.Equal(new[] { 12.0, 447.0, 41.0 }, new[] { copper.WorstMarginResistance, copper.WorstMarginDelay, copper.WorstMarginDelaySkew });
                Assert.Equal(TPPError.NoError, db.MoveTestResultToHierarchy(copper.Id, floor.Id));
                Assert.Equal(TPPError.NoError, db.RenameLabel(copper.Id, "Renamed"));
                Assert.Equal(TPPError.NoError, db.RenameOperator(copper.Id, "Someone"));
                db.GetSummaryTestResults(floor, out List<ITestResultSummary> inFloor);
                Assert.Equal("Renamed", inFloor.Single().Label);

                db.GetFullTestResult(all, out List<ITestResult> full);
                Assert.Equal(ResultType.FAIL, full.Single(r => r.TestType == TestType.CopperCertifier).ICuTestResult.OverallResult);
                Assert.Equal(-11.25, full.Single(r => r.TestType == TestType.OTDR).IOTDRTestResult.ITraceData1.Data[2]);
                // The reopen checks below show that the open database works on the copy after
                // SaveAs. The delete and second Save therefore leave the original with both
                // results and the copy with one.
                db.Save();
                db.SaveAs(copy);
                db.DeleteTestResults(copper.Id);
                db.Save();
            }
            using (var db = new TPPDatabase(path))
            {
                db.GetRootHierarchy(out IHierarchy root);
                db.GetSummaryTestResults(root, out List<ITestResultSummary> all);
                Assert.Equal(2, all.Count);
            }
            using (var db = new TPPDatabase(copy))
            {
                db.GetRootHierarchy(out IHierarchy root);
                db.GetSummaryTestResults(root, out List<ITestResultSummary> all);
                Assert.Single(all);
            }
        }

        [Fact]
        public void StoredResultsReadBackAndReplace()
        {
            var parser = new TPDFileParser();
            parser.Parse(TpdFile.Build(TestType.CopperCertifier, TpdFile.Copper), out ITestResult copper, false);
            parser.Parse(TpdFile.Build(TestType.FiberCertifier, TpdFile.Fiber, "Fiber 1"), out ITestResult fiber, false);
            // The results are parsed once and inserted together as a list.
            using (var db = new TPPDatabase(TempTpp()))
            {
                db.InsertTestResults(new List<ITestResult> { copper, fiber });
                db.GetRootHierarchy(out IHierarchy root);
                db.GetSummaryTestResults(root, out List<ITestResultSummary> all);
                db.GetFullTestResult(all.Single(s => s.Label == "Fiber 1"), out ITestResult fiberBack);
                Assert.Equal("Site A", fiberBack.SiteName);
                db.GetFullTestResult(all.Single(s => s.Label == "Label 1"), out ITestResult copperBack);
                Assert.Equal("REMOTE-SN", copperBack.IRemoteDevice.SerialNo);
                Assert.Equal(new[] { 1000, 1500 }, copperBack.ICuTestResult.ICopperTestSettings.SweepFreq);

                // The label is changed on the parsed object before the replace. The summary list
                // keeps the same count and id, and the stored label becomes "Replaced".
                copper.Label = "Replaced";
                int id = all.Single(s => s.Label == "Label 1").Id;
                Assert.Equal(TPPError.NoError, db.ReplaceTestResult(id, ref copper));
                Assert.Equal("Replaced", copper.Label);
                db.GetSummaryTestResults(root, out all);
                Assert.Equal(2, all.Count);
                Assert.Equal("Replaced", all.Single(s => s.Id == id).Label);
            }
        }

        // A database whose file could not be opened has no connection, and its finalizer calls
        // Dispose: that must not throw, as on the finalizer thread it ends the process. (The test
        // host swallows finalizer exceptions, so Dispose is called here on such an object.)
        [Fact]
        public void ADatabaseWhoseFileCouldNotBeOpenedDisposesQuietly()
        {
            Assert.ThrowsAny<Exception>(() => new TPPDatabase(Path.Combine(TempTpp(), "none.tpp")));
            // GetUninitializedObject skips the constructor, so every field holds its default value
            // and no connection exists.
            var unopened = (TPPDatabase)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TPPDatabase));
            unopened.Dispose();
        }

        [Fact]
        public void MissingIdGivesTestResultNotExist()
        {
            // A new database is empty, so id 99 matches nothing. Even ReplaceTestResult, given a
            // null result, returns the error code instead of throwing.
            using (var db = new TPPDatabase(TempTpp()))
            {
                ITestResult none = null;
                Assert.Equal(TPPError.TestResultNotExist, db.RenameLabel(99, "x"));
                Assert.Equal(TPPError.TestResultNotExist, db.RenameOperator(99, "x"));
                Assert.Equal(TPPError.TestResultNotExist, db.MoveTestResultToHierarchy(99, 1));
                Assert.Equal(TPPError.TestResultNotExist, db.ReplaceTestResult(99, ref none));
            }
        }
    }
}
