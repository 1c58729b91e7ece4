/*
 * Stores test results in a SQLite file as summary rows plus their raw TPDX bytes, grouped under a
 * tree of hierarchy rows: one root, with project rows named after each result's site name. The
 * constructor opens or creates the file and then leaves one transaction open for the object's
 * whole life. Save commits and opens a fresh transaction, while SaveAs commits, copies the file
 * and carries on in the copy. Every InsertTestResults overload reads the project rows and the root
 * once, then sends each result through NewTestResultSummary before inserting all summaries
 * together. Reads turn stored TPDX bytes back into full results through the same parser.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using GALRILOR.TestPro.DatabaseManagement.TPP.Models;
using MoreLinq;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALRILOR.TestPro.DatabaseManagement.TPP
{
    public partial class TPPDatabase : ITPPDatabase, IDisposable
    {
        /// <summary>
        /// Shared by every method and replaced by SaveAs; after construction it always has a
        /// transaction open, so writes stay pending until Save or SaveAs commits them.
        /// </summary>
        private SQLiteConnection _db;
        /// <summary>
        /// One parser serves both directions: inserts call Parse with true, while reads of stored
        /// bytes call it with false.
        /// </summary>
        private readonly ITPDFileParser _tpdParser = new TPDFileParser();

        /// <summary>
        /// Whether the file exists picks the path: an existing file is opened as it is, and a
        /// missing one gets a version mark, both tables and a root hierarchy.
        /// </summary>
        public TPPDatabase(string filename)
        {
            //Create new or load database
            if (File.Exists(filename))
            {
                Load(filename);
            }
            else
            {
                CreateNew(filename);
            }

            // Started only after setup, so the tables and root row written by CreateNew are not
            // part of this transaction, while every later write is.
            _db.BeginTransaction();
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~TPPDatabase()
        {
            this.Dispose();
        }

        /// <summary>
        /// Uses its own short-lived connection and reads SQLite's user_version, which is 0 unless
        /// set. CreateNew sets it to 1, so files created by this class return true.
        /// </summary>
        public static bool IsCoreLibTPP(string filename)
        {
            // The connection is built from the path alone, so the file is opened with the
            // library's default flags.
            var db = new SQLiteConnection(filename);
            var version = db.ExecuteScalar<long>("PRAGMA user_version");
            db.Close();
            db.Dispose();
            return version > 0L;
        }

        /// <summary>
        /// Each model type maps to its own table; CreateNew calls this only for a fresh file.
        /// </summary>
        private void CreateTables()
        {
            //Create Necessary tables
            _db.CreateTable<Hierarchy>();
            _db.CreateTable<TestResultSummary>();
        }

        public void Dispose()
        {
            // Changes made since the last Save or SaveAs are still inside the open transaction.
            // Closing here does not commit them. A constructor that failed to open the file
            // leaves no connection.
            _db?.Close();
            _db?.Dispose();
            // An explicit Dispose stops the finalizer from running Dispose a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Opens the file without checking its version or tables; callers learn of a wrong file
        /// only when a later query fails.
        /// </summary>
        private TPPError Load(string filepath)
        {
            _db = new SQLiteConnection(filepath);
            return TPPError.NoError;
        }

        /// <summary>
        /// The root must exist before any insert, because each insert path looks it up with
        /// GetRootHierarchy, and Get fails when no row matches.
        /// </summary>
        private TPPError CreateNew(string filepath)
        {
            _db = new SQLiteConnection(filepath);
            _db.Execute("PRAGMA user_version = 1");
            CreateTables();

            //Create 1 root hierarchy
            IHierarchy hierarchy = new Hierarchy()
            {
                Name = System.IO.Path.GetFileNameWithoutExtension(filepath),
                Level = HierarchyLevel.Root
            };
            // The root is named after the file without its extension, so "site.tpp" gives a root
            // called "site".
            this.InsertHierarchy(hierarchy);
            return TPPError.NoError;
        }

        /// <summary>
        /// Parses each file and keeps the file's bytes unchanged as TPDX. Project rows are loaded
        /// once and shared across the loop, so two files from a new site "A" create one project
        /// "A": the first file adds it and the second finds it.
        /// </summary>
        public TPPError InsertTestResults(params string[] filenames)
        {
            List<TestResultSummary> testResults = new List<TestResultSummary>();
            List<Hierarchy> projects = _db.Table<Hierarchy>().Where(hierarchy => hierarchy.Level == HierarchyLevel.Project).ToList();
            IHierarchy rootHierarchy;
            GetRootHierarchy(out rootHierarchy);

            foreach (var file in filenames)
            {
                ITestResult testResult;
                _tpdParser.Parse(file, out testResult, true);
                TestResultSummary testResultSummary = NewTestResultSummary(ref projects, rootHierarchy, testResult);
                testResultSummary.TPDX = File.ReadAllBytes(file);
                testResults.Add(testResultSummary);
            }
            // Summaries are written only after every input has parsed. If one fails midway, none
            // are inserted, but project rows already added by NewTestResultSummary stay in the
            // open transaction.
            _db.InsertAll(testResults, true);
            return TPPError.NoError;
        }

        /// <summary>
        /// Copies the common fields and takes Project from SiteName. Copper results then need
        /// exactly one DC entry and one RF entry of each type used, or Single throws. Length is the
        /// largest length value, and each DC worst margin is the smallest margin, so loop
        /// resistance margins {1.2, -0.3, 0.8} give -0.3. Fiber results take the fiber limit name
        /// and length, NBASE-T and BASE-T results use a fixed name with their own length, and
        /// network tests get a name only. Any other type leaves both fields at their defaults.
        /// </summary>
        private TestResultSummary NewTestResultSummary(ref List<Hierarchy> projects, IHierarchy rootHierarchy, ITestResult testResult)
        {
            TestResultSummary testResultSummary = new TestResultSummary()
            {
                Label = testResult.Label,
                ResultType = testResult.ResultType,
                Project = testResult.SiteName,
                TestTime = testResult.TestTime,
                Operator = testResult.Operator
            };

            switch (testResult.TestType)
            {
                case TestType.CopperCertifier:
                    testResultSummary.LimitName = testResult.ICuTestResult.ICopperTestSettings.LimitName;
                    ICuDCResult copper_length = testResult.ICuTestResult.IDCResults.Single(dc => dc.DCType == DCType.Length);
                    ICuDCResult copper_loop_res = testResult.ICuTestResult.IDCResults.Single(dc => dc.DCType == DCType.LoopResistance);
                    ICuDCResult copper_delay = testResult.ICuTestResult.IDCResults.Single(dc => dc.DCType == DCType.Delay);
                    ICuDCResult copper_delay_skew = testResult.ICuTestResult.IDCResults.Single(dc => dc.DCType == DCType.DelaySkew);
                    ICuRFResult il = testResult.ICuTestResult.IRFResults.Single(rf => rf.RFType == RFType.IL);
                    ICuRFResult rl = testResult.ICuTestResult.IRFResults.Single(rf => rf.RFType == RFType.RL);
                    ICuRFResult nx = testResult.ICuTestResult.IRFResults.Single(rf => rf.RFType == RFType.NEXT);
                    testResultSummary.Length = copper_length.Data.Max();
                    testResultSummary.WorstMargin1 = il.WorstMargin;
                    testResultSummary.WorstMargin2 = rl.WorstMargin;
                    testResultSummary.WorstMargin3 = nx.WorstMargin;
                    testResultSummary.WorstMarginResistance = copper_loop_res.Margin.Min();
                    testResultSummary.WorstMarginDelay = copper_delay.Margin.Min();
                    testResultSummary.WorstMarginDelaySkew = copper_delay_skew.Margin.Min();
                    break;
                case TestType.FiberCertifier:
                    testResultSummary.LimitName = testResult.IFxTestResult.IFiberLimit.Name;
                    testResultSummary.Length = testResult.IFxTestResult.Length;
                    break;
                case TestType.NBaseT:
                    testResultSummary.LimitName = "NBASE-T";
                    testResultSummary.Length = testResult.IAQTestResult.Length;
                    break;
                case TestType.BaseT:
                    testResultSummary.LimitName = "BASE-T";
                    testResultSummary.Length = testResult.IMVTestResult.Length;
                    break;
                case TestType.NetworkTestCertifier:
                    testResultSummary.LimitName = "Network Test";
                    break;
            }

            // Matches on exact name. Two project rows with the same name make SingleOrDefault
            // throw.
            Hierarchy projectHierarchy = projects.SingleOrDefault(p => p.Name == testResultSummary.Project);
            if (projectHierarchy == null)
            {
                projectHierarchy = new Hierarchy()
                {
                    Name = testResultSummary.Project,
                    Level = HierarchyLevel.Project,
                    ParentId = rootHierarchy.Id
                };
                // The new row is also added to the shared list, so later results in the same call
                // reuse it instead of inserting a duplicate.
                _db.Insert(projectHierarchy);
                projects.Add(projectHierarchy);
            }
            // Read after Insert, so it relies on Insert having filled in the new project's Id.
            testResultSummary.HierarchyId = projectHierarchy.Id;
            return testResultSummary;
        }

        /// <summary>
        /// Same flow as the file overload, but the caller's bytes are stored as TPDX without
        /// reading any file.
        /// </summary>
        public TPPError InsertTestResults(params byte[][] rawDatas)
        {
            List<TestResultSummary> testResults = new List<TestResultSummary>();
            List<Hierarchy> projects = _db.Table<Hierarchy>().Where(hierarchy => hierarchy.Level == HierarchyLevel.Project).ToList();
            IHierarchy rootHierarchy;
            GetRootHierarchy(out rootHierarchy);

            foreach (var rawData in rawDatas)
            {
                ITestResult testResult;
                _tpdParser.Parse(rawData, out testResult, true);
                TestResultSummary testResultSummary = NewTestResultSummary(ref projects, rootHierarchy, testResult);
                testResultSummary.TPDX = rawData;
                testResults.Add(testResultSummary);
            }
            _db.InsertAll(testResults, true);
            return TPPError.NoError;
        }

        /// <summary>
        /// These results exist only in memory, so their TPDX bytes are built here block by block.
        /// Copper results need exactly one each of six DC types, eleven RF types and three locator
        /// types. The summary, and any new project row, is created before the blocks, so a missing
        /// block throws after that row is already inserted.
        /// </summary>
        public TPPError InsertTestResults(in List<ITestResult> testResults)
        {
            List<TestResultSummary> testResultSummaries = new List<TestResultSummary>();
            List<Hierarchy> projects = _db.Table<Hierarchy>().Where(hierarchy => hierarchy.Level == HierarchyLevel.Project).ToList();
            IHierarchy rootHierarchy;
            GetRootHierarchy(out rootHierarchy);

            foreach (var testResult in testResults)
            {
                TestResultSummary resultSummary = NewTestResultSummary(ref projects, rootHierarchy, testResult);
                TPDXTestResult tpdxResult = new TPDXTestResult();
                byte[] tpdx;
                // Every test type gets the information, device and adapter blocks; only copper
                // results get result blocks.
                tpdxResult.SetBlock(TPDXTag.TestResultInformationTag, testResult);
                var localDev = testResult.ILocalDevice;
                tpdxResult.SetBlock(TPDXTag.LocalDeviceInformationTag, localDev);
                var remoteDev = testResult.IRemoteDevice;
                tpdxResult.SetBlock(TPDXTag.RemoteDeviceInformationTag, remoteDev);
                var localAdapter = testResult.ILocalAdapter;
                tpdxResult.SetBlock(TPDXTag.LocalAdapterInformationTag, localAdapter);
                var remoteAdapter = testResult.IRemoteAdapter;
                tpdxResult.SetBlock(TPDXTag.RemoteAdapterInformationTag, remoteAdapter);
                if (testResult.TestType == TestType.CopperCertifier)
                {
                    var settings = testResult.ICuTestResult.ICopperTestSettings;
                    tpdxResult.SetBlock(TPDXTag.CopperTestSettingsTag, settings);
                    var cable = testResult.ICuTestResult.ICopperCable;
                    tpdxResult.SetBlock(TPDXTag.CopperCableTag, cable);
                    var cpConn = testResult.ICuTestResult.ICopperConnector;
                    tpdxResult.SetBlock(TPDXTag.CopperConnectorTag, cpConn);
                    var wiremap = testResult.ICuTestResult.IWiremapResult;
                    tpdxResult.SetBlock(TPDXTag.CopperWiremapResultTag, wiremap);
                    var dcs = testResult.ICuTestResult.IDCResults;
                    var length = dcs.Single(result => result.DCType == DCType.Length);
                    tpdxResult.SetBlock(TPDXTag.CopperLengthResultTag, length);
                    var delay = dcs.Single(result => result.DCType == DCType.Delay);
                    tpdxResult.SetBlock(TPDXTag.CopperDelayResultTag, delay);
                    var delaySkew = dcs.Single(result => result.DCType == DCType.DelaySkew);
                    tpdxResult.SetBlock(TPDXTag.CopperDelaySkewResultTag, delaySkew);
                    var loopRes = dcs.Single(result => result.DCType == DCType.LoopResistance);
                    tpdxResult.SetBlock(TPDXTag.CopperLoopResistanceResultTag, loopRes);
                    var unbalance = dcs.Single(result => result.DCType == DCType.UnbalancedResistance);
                    tpdxResult.SetBlock(TPDXTag.CopperUnbalanceDCResistanceResultTag, unbalance);
                    var unbalanceP2P = dcs.Single(result => result.DCType == DCType.UnbalancedResistanceP2P);
                    tpdxResult.SetBlock(TPDXTag.CopperUnbalanceP2PDCResistanceResultTag, unbalanceP2P);

                    var rfs = testResult.ICuTestResult.IRFResults;
                    var il = rfs.Single(result => result.RFType == RFType.IL);
                    tpdxResult.SetBlock(TPDXTag.InsertionLossResultTag, il);
                    var rl = rfs.Single(result => result.RFType == RFType.RL);
                    tpdxResult.SetBlock(TPDXTag.ReturnLossResultTag, rl);
                    var nx = rfs.Single(result => result.RFType == RFType.NEXT);
                    tpdxResult.SetBlock(TPDXTag.NEXTResultTag, nx);
                    var acr = rfs.Single(result => result.RFType == RFType.ACRF);
                    tpdxResult.SetBlock(TPDXTag.ACRFResultTag, acr);
                    var acrn = rfs.Single(result => result.RFType == RFType.ACRN);
                    tpdxResult.SetBlock(TPDXTag.ACRNResultTag, acrn);
                    var psnx = rfs.Single(result => result.RFType == RFType.PSNEXT);
                    tpdxResult.SetBlock(TPDXTag.PSNEXTResultTag, psnx);
                    var psacr = rfs.Single(result => result.RFType == RFType.PSACRF);
                    tpdxResult.SetBlock(TPDXTag.PSACRFResultTag, psacr);
                    var psacrn = rfs.Single(result => result.RFType == RFType.PSACRN);
                    tpdxResult.SetBlock(TPDXTag.PSACRNResultTag, psacrn);
                    var tcl = rfs.Single(result => result.RFType == RFType.TCL);
                    tpdxResult.SetBlock(TPDXTag.TCLResultTag, tcl);
                    var eltctl = rfs.Single(result => result.RFType == RFType.ELTCTL);
                    tpdxResult.SetBlock(TPDXTag.ELTCTLResultTag, eltctl);
                    var impedances = rfs.Single(result => result.RFType == RFType.Impedance);
                    tpdxResult.SetBlock(TPDXTag.ImpedanceResultTag, impedances);

                    var locators = testResult.ICuTestResult.ILocatorResults;
                    var rlLocator = locators.Single(result => result.LocatorType == LocatorType.RLLocator);
                    tpdxResult.SetBlock(TPDXTag.ReturnLossLocatorTag, rlLocator);
                    var nxLocator = locators.Single(result => result.LocatorType == LocatorType.NEXTLocator);
                    tpdxResult.SetBlock(TPDXTag.NEXTLocatorTag, nxLocator);
                    var shieldLocator = locators.Single(result => result.LocatorType == LocatorType.ShieldLocator);
                    tpdxResult.SetBlock(TPDXTag.ShieldLocatorTag, shieldLocator);
                }
                // Serializes every block set above into the bytes stored with the summary.
                tpdxResult.Save(out tpdx);
                resultSummary.TPDX = tpdx;
                testResultSummaries.Add(resultSummary);
            }
            _db.InsertAll(testResultSummaries, true);
            return TPPError.NoError;
        }

        /// <summary>
        /// Deletes by primary key one row at a time and returns NoError without checking how many
        /// rows went.
        /// </summary>
        public TPPError DeleteTestResults(params int[] ids)
        {
            foreach (var id in ids)
            {
                _db.Delete<TestResultSummary>(id);
            }
            return TPPError.NoError;
        }

        /// <summary>
        /// Inserts the object as given. The in modifier only stops this method from replacing the
        /// caller's reference.
        /// </summary>
        public TPPError InsertHierarchy(in IHierarchy hierarchy)
        {
            this._db.Insert(hierarchy);
            return TPPError.NoError;
        }

        /// <summary>
        /// Removes only this row; child hierarchies and summaries that point to it are left in
        /// place.
        /// </summary>
        public TPPError DeleteHierarchy(int id)
        {
            this._db.Delete<Hierarchy>(id);
            return TPPError.NoError;
        }

        /// <summary>
        /// Collects the id of the given node and of every node below it. For root 1 with projects 2
        /// and 3, that is {1, 2, 3}. The query then reads every summary row with a column list that
        /// leaves out TPDX, so no blobs are loaded, and filters by those ids in memory.
        /// </summary>
        public TPPError GetSummaryTestResults(in IHierarchy hierarchy, out List<ITestResultSummary> testResultSummary)
        {
            List<int> chilrenIds = GetHierarchyChilrenIds(hierarchy);
            string command = @"SELECT Id, HierarchyId, LimitName, ResultType, Label, Profile, Project, TestTime, Operator, Length, WorstMargin1, WorstMargin2, WorstMargin3, WorstMarginDelay, WorstMarginDelaySkew, WorstMarginResistance FROM TestResultSummary";
            testResultSummary = this._db.Query<TestResultSummary>(command)
                .Where(testResult => chilrenIds.Contains(testResult.HierarchyId))
                .ToList()
                .ConvertAll(t => t as ITestResultSummary);

            return TPPError.NoError;
        }

        /// <summary>
        /// Recursive, with one child query per node. The node must be a Hierarchy instance, because
        /// GetHierarchyChildren casts it before setting IChildren.
        /// </summary>
        private List<int> GetHierarchyChilrenIds(IHierarchy hierarchy)
        {
            List<int> ids = new List<int>() { hierarchy.Id };
            GetHierarchyChildren(ref hierarchy);
            foreach (var item in hierarchy.IChildren)
            {
                ids.AddRange(GetHierarchyChilrenIds(item));
            }
            return ids;
        }

        /// <summary>
        /// Commits pending writes and opens a new transaction at once, keeping the rule that a
        /// transaction is always open.
        /// </summary>
        public TPPError Save()
        {
            _db.Commit();
            _db.BeginTransaction();
            return TPPError.NoError;
        }

        /// <summary>
        /// Get takes the first row at Root level and fails if there is none.
        /// </summary>
        public TPPError GetRootHierarchy(out IHierarchy root)
        {
            root = _db.Get<Hierarchy>(hierarchy => hierarchy.Level == HierarchyLevel.Root);
            return TPPError.NoError;
        }

        /// <summary>
        /// Loads only direct children, one level deep, and stores them on the same object as well
        /// as handing it back through the ref.
        /// </summary>
        public TPPError GetHierarchyChildren(ref IHierarchy hierarchy)
        {
            Hierarchy h = hierarchy as Hierarchy;
            int parentId = hierarchy.Id;
            h.IChildren = _db.Table<Hierarchy>()
                .Where(item => item.ParentId == parentId)
                .Cast<IHierarchy>()
                .ToList();
            hierarchy = h;
            return TPPError.NoError;
        }

        /// <summary>
        /// Fails only when the result is missing. The target hierarchy id is written without
        /// checking that it exists.
        /// </summary>
        public TPPError MoveTestResultToHierarchy(int testResultId, int hierarchyId)
        {
            TestResultSummary testResult = _db.Find<TestResultSummary>(testResultId);
            if (testResult == null)
            {
                return TPPError.TestResultNotExist;
            }
            testResult.HierarchyId = hierarchyId;
            _db.Update(testResult);
            return TPPError.NoError;
        }

        /// <summary>
        /// Get by primary key fails on a missing id, unlike the Find calls elsewhere that return
        /// TestResultNotExist. The full result is rebuilt by parsing the stored bytes.
        /// </summary>
        public TPPError GetFullTestResult(in ITestResultSummary testResultSummary, out ITestResult testResult)
        {
            TestResultSummary t = _db.Get<TestResultSummary>(testResultSummary.Id);
            _tpdParser.Parse(t.TPDX, out ITestResult result, false);
            testResult = result;
            return TPPError.NoError;
        }

        public TPPError GetFullTestResult(in List<ITestResultSummary> testResultSummary, out List<ITestResult> testResults)
        {
            testResults = new List<ITestResult>();
            List<int> ids = testResultSummary.ConvertAll(t => t.Id);
            List<TestResultSummary> summaryList = new List<TestResultSummary>();
            // Contains becomes an SQL IN list with one parameter per id, and SQLite's usual limit
            // is 999 parameters per statement, so 2500 ids run as batches of 999, 999 and 502. The
            // results follow query order, not input order, and ids with no row are dropped.
            foreach (var splitted in ids.Batch(999))
            {
                summaryList.AddRange(_db.Table<TestResultSummary>().Where(testResult => splitted.Contains(testResult.Id)));
            }
            foreach (var summary in summaryList)
            {
                _tpdParser.Parse(summary.TPDX, out ITestResult result, false);
                testResults.Add(result);
            }

            return TPPError.NoError;
        }

        /// <summary>
        /// The explicit interface members below only forward to the public methods of the same
        /// signature.
        /// </summary>
        TPPError ITPPDatabase.InsertTestResults(in List<ITestResult> testResults)
        {
            return this.InsertTestResults(in testResults);
        }

        TPPError ITPPDatabase.ReplaceTestResult(in int id, ref ITestResult testResults)
        {
            return this.ReplaceTestResult(in id, ref testResults);
        }

        TPPError ITPPDatabase.RenameLabel(in int id, String name)
        {
            return this.RenameLabel(in id, name);
        }

        TPPError ITPPDatabase.RenameOperator(in int id, String name)
        {
            return this.RenameOperator(in id, name);
        }

        TPPError ITPPDatabase.InsertHierarchy(in IHierarchy hierarchy)
        {
            return this.InsertHierarchy(in hierarchy);
        }

        TPPError ITPPDatabase.GetSummaryTestResults(in IHierarchy hierarchy, out List<ITestResultSummary> testResultSummary)
        {
            return this.GetSummaryTestResults(in hierarchy, out testResultSummary);
        }

        TPPError ITPPDatabase.GetFullTestResult(in ITestResultSummary testResultSummary, out ITestResult testResult)
        {
            return this.GetFullTestResult(in testResultSummary, out testResult);
        }

        TPPError ITPPDatabase.GetFullTestResult(in List<ITestResultSummary> testResultSummary, out List<ITestResult> testResults)
        {
            return this.GetFullTestResult(in testResultSummary, out testResults);
        }

        public TPPError ReplaceTestResult(in int id, ref ITestResult testResults)
        {
            TestResultSummary old = _db.Find<TestResultSummary>(id);
            if (old == null)
            {
                return TPPError.TestResultNotExist;
            }
            // The replacement is stored like a new result, then moved onto the old row, which
            // keeps its id and its place in the hierarchy.
            InsertTestResults(new List<ITestResult> { testResults });
            // The row with the highest Id is taken as the one just inserted. If old id 5 is
            // replaced and the insert got id 42, row 42 is deleted and its values are written over
            // row 5. If the new result's site had no project yet, that project row is still
            // created, even though the result stays in the old hierarchy.
            TestResultSummary replacement = _db.Table<TestResultSummary>().OrderByDescending(t => t.Id).First();
            _db.Delete(replacement);
            replacement.Id = old.Id;
            replacement.HierarchyId = old.HierarchyId;
            _db.Update(replacement);
            // The caller's reference is replaced with the result parsed back from the stored
            // bytes.
            _tpdParser.Parse(replacement.TPDX, out testResults, false);
            return TPPError.NoError;
        }

        /// <summary>
        /// Only the summary column changes; the stored TPDX bytes are left as they were.
        /// </summary>
        public TPPError RenameLabel(in int id, String name)
        {
            TestResultSummary testResult = _db.Find<TestResultSummary>(id);
            if (testResult == null)
            {
                return TPPError.TestResultNotExist;
            }
            testResult.Label = name;
            _db.Update(testResult);
            return TPPError.NoError;
        }

        /// <summary>
        /// Like RenameLabel, this changes only the summary column and not the stored TPDX bytes.
        /// </summary>
        public TPPError RenameOperator(in int id, String name)
        {
            TestResultSummary testResult = _db.Find<TestResultSummary>(id);
            if (testResult == null)
            {
                return TPPError.TestResultNotExist;
            }
            testResult.Operator = name;
            _db.Update(testResult);
            return TPPError.NoError;
        }

        /// <summary>
        /// Commits, then copies the current file over the target, replacing any existing file. The
        /// original keeps everything committed so far, and later writes go to the copy only.
        /// </summary>
        public TPPError SaveAs(string filename)
        {
            _db.Commit();
            _db.Close();
            File.Copy(_db.DatabasePath, filename, true);
            _db = new SQLiteConnection(filename);
            _db.BeginTransaction();
            return TPPError.NoError;
        }
    }
}
