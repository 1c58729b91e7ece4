/*
 * Drives the core services end to end through the container from CoreHost, checking results in the
 * project database, on disk and in the objects the services fill. Most tests open a project with
 * NewProject, import files built by TpdFile or TPDXTestResult, and then read rows back with
 * FetchFullTestResult before asserting on nested results. Recertification, auto hierarchy, USB,
 * custom label, upgrade and wiremap services are resolved from the same container. The fields _c
 * and _dir hold each instance's container and working folder, and xUnit builds a new instance for
 * every test, so tests share neither.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using Prism.Events;
using SQLite;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core;
using Twilight.Module.Core.AutoHierarchy;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Recertification;
using Twilight.Module.Core.TestPro;
using Unity;
using Xunit;
using Dto = GALRILOR.TestPro.DatabaseManagement.DTOs;
using Enums = GALRILOR.TestPro.DatabaseManagement.Enums;
using TestResult = Twilight.Module.Core.Models.TestResult;
using Connection = Twilight.Infrastructure.Models.WireData.Connection;

namespace Twilight.Tests.Core
{
    public class CoreServiceTests
    {
        private readonly IUnityContainer _c = CoreHost.Create();
        private readonly string _dir = CoreHost.TempDir();

        /// <summary>
        /// Creates project.tpp in the working folder and fails the calling test at once if creation
        /// is refused, so later steps always have an open database.
        /// </summary>
        private IDatabaseService NewProject()
        {
            var db = _c.Resolve<IDatabaseService>();
            Assert.True(db.CreateNew(Path.Combine(_dir, "project.tpp")));
            return db;
        }

        /// <summary>
        /// Opens its own SQLite connection to the file, so the count shows what was written to disk
        /// rather than what the service still holds in memory.
        /// </summary>
        private static int Count<T>(string file) where T : new()
        {
            using (var con = new SQLiteConnection(file)) return con.Table<T>().Count();
        }

        [Fact]
        public void DatabaseCreateSaveRollbackSaveAsClose()
        {
            var db = _c.Resolve<IDatabaseService>();
            int loaded = 0, closed = 0;
            db.DatabaseLoaded += (s, e) => loaded++;
            db.DatabaseClosed += (s, e) => closed++;
            string file = Path.Combine(_dir, "a.tpp"), copy = Path.Combine(_dir, "b.tpp");

            // A second CreateNew on the same path must return false and must not raise
            // DatabaseLoaded again, so loaded stays at 1.
            Assert.True(db.CreateNew(file));
            Assert.False(db.CreateNew(file));
            Assert.Equal(1, loaded);
            Assert.False(db.IsModified);

            db.Database.Insert(new Hierarchy { Name = "X", Level = HierarchyLevel.Project });
            Assert.True(db.IsModified);
            // After the rollback one Hierarchy row remains, so a new project starts with one row
            // of its own and the unsaved "X" is dropped.
            db.Rollback();
            Assert.Equal(1, db.Database.Table<Hierarchy>().Count());

            db.Database.Insert(new Hierarchy { Name = "Y", Level = HierarchyLevel.Project });
            // Save raises DatabaseLoaded again, which takes loaded to 2.
            db.Save();
            Assert.False(db.IsModified);
            Assert.Equal(2, loaded);

            db.Database.Insert(new Hierarchy { Name = "Z", Level = HierarchyLevel.Project });
            db.SaveAs(copy);
            Assert.Equal(copy, db.Filename);
            // The original file keeps its two rows (the initial one plus "Y"), while the copy also
            // holds the unsaved "Z" and so has three.
            db.CloseDatabase();
            Assert.Null(db.Database);
            Assert.Equal(1, closed);
            Assert.Equal(2, Count<Hierarchy>(file));
            Assert.Equal(3, Count<Hierarchy>(copy));

            Assert.True(db.Load(file));
            // The project row with id 1 takes its name from the file name, so "a.tpp" gives "a".
            Assert.Equal("a", db.Database.Get<TestProProject>(1).Name);
            db.CloseDatabase();
        }

        [Fact]
        public void ClosingAChangedProjectLeavesNothingModified()
        {
            var db = NewProject();
            db.Database.Insert(new Hierarchy { Name = "X", Level = HierarchyLevel.Project });
            // Closing with an unsaved insert must clear IsModified and must not block creating a
            // further project.
            db.CloseDatabase();
            Assert.False(db.IsModified);
            Assert.True(db.CreateNew(Path.Combine(_dir, "next.tpp")));
            db.CloseDatabase();
        }

        [Fact]
        public void ImportsTpdFilesUnderTheirProjectNodes()
        {
            var db = NewProject();
            List<TestResult> published = null;
            // The event hands over the list of imported results, and the test keeps the last one
            // published so it can count them.
            _c.Resolve<IEventAggregator>().GetEvent<ImportedTestResultsEvent>().Subscribe(r => published = r);
            var files = new[]
            {
                TpdFile.Copper("CU1", "Alpha").Save(Path.Combine(_dir, "cu1.tpd")),
                TpdFile.Plain(_dir, "fx1", TestType.FiberCertifier, "Alpha"),
                TpdFile.Plain(_dir, "aq1", TestType.NBaseT, "Beta"),
                TpdFile.Plain(_dir, "mv1", TestType.BaseT, "Beta"),
                TpdFile.Network("nw1", "Beta").Save(Path.Combine(_dir, "nw1.tpd")),
            };

            // Five files of five different test types are all accepted, and an empty incompatible
            // string means no version was rejected.
            Assert.Equal(5, db.InsertTestResults(files, out string incompatible));
            Assert.Equal(string.Empty, incompatible);
            Assert.Equal(5, published.Count);

            var projects = db.Database.Table<Hierarchy>().Where(h => h.Level == HierarchyLevel.Project).ToList();
            Assert.Equal(new[] { "Alpha", "Beta" }, projects.Select(p => p.Name).OrderBy(n => n));
            var results = db.Database.Table<TestResult>().ToList();
            foreach (var result in results)
            {
                // Each result's Project text must equal the name of the project node it was filed
                // under, and the nodes come from the distinct names "Alpha" and "Beta".
                Assert.Equal(result.Project, projects.Single(p => p.Id == result.HierarchyId).Name);
                db.FetchFullTestResult(result);
            }
            // These counts hold only after FetchFullTestResult has loaded the nested copper data.
            var cu = results.Single(r => r.TestType == TestType.CopperCertifier).CuTestResult;
            Assert.Equal(14, cu.RFResults.Count);
            Assert.Equal(TpdFile.Points, cu.SweepFreq.Count);
            Assert.Equal(9, cu.WiremapResult.WireResults.Count);
            Assert.NotNull(results.Single(r => r.TestType == TestType.FiberCertifier).FxTestResult.FiberLimit);
            Assert.Equal(ResultType.Pass, results.Single(r => r.TestType == TestType.NBaseT).ResultType);
            var nw = results.Single(r => r.TestType == TestType.NetworkTestCertifier).NwTestResult;
            Assert.Equal(2, nw.PingInfos.Count);
            // Names and values come back paired by index, as "Download" with "95 Mbps".
            Assert.Equal(new[] { "Download 95 Mbps", "Upload 40 Mbps" }, nw.IspeedData.InternetSpeedDataParams.Select(p => p.InternetSpeedDataParamName + " " + p.InternetSpeedDataValueName));

            // Already imported, an OTDR record and an unknown version are reported, not inserted.
            var rejected = files.Concat(new[]
            {
                TpdFile.Plain(_dir, "ot1", TestType.OTDR, "Alpha"),
                TpdFile.Plain(_dir, "old", TestType.BaseT, "Alpha", 999),
            }).ToArray();
            // The incompatible string holds only the unknown version "999". Duplicates and the
            // OTDR record are refused without being listed.
            Assert.Equal(0, db.InsertTestResults(rejected, out incompatible));
            Assert.Equal("999", incompatible);
            // A file that breaks off is reported by the version in its header.
            var truncated = new TpdFile(410, TestType.CopperCertifier, "bad", "Alpha").Z(100).Save(Path.Combine(_dir, "bad.tpd"));
            Assert.Equal(0, db.InsertTestResults(new[] { truncated }, out incompatible));
            Assert.Equal("V_0_4_1_0", incompatible);
            // The table still holds five rows, so none of the rejected or truncated files left a
            // partial row behind.
            Assert.Equal(5, db.Database.Table<TestResult>().Count());
        }

        /// <summary>
        /// Builds event data for one wavelength, each event with the given type, start position and
        /// result and a fixed reflectance of -40.
        /// </summary>
        private static Dto.OTDREventData Events(params (Enums.EventType type, int start, Enums.ResultType result)[] events)
        {
            var data = new Dto.OTDREventData();
            foreach (var e in events)
                data.IEvents.Add(new Dto.OTDREvent { EventType = e.type, StartPosition = e.start, ResultType = e.result, Reflectance = -40 });
            return data;
        }

        [Fact]
        public void ImportsOtdrTpdxFiles()
        {
            var tpdx = new TPDXTestResult();
            tpdx.SetBlock<ITestResult>(TPDXTag.TestResultInformationTag, new Dto.TestResult { Label = "F1", SiteName = "Site", Operator = "Op", TestTime = new DateTime(2024, 5, 6, 7, 8, 9) });
            tpdx.SetBlock<IAdapterInformation>(TPDXTag.LocalAdapterInformationTag, new Dto.AdapterInformation { AdapterID = Enums.AdapterID.PROBE_OTDR_SM, SerialNo = 7, CalibrationDate = new DateTime(2024, 1, 1) });
            tpdx.SetBlock<IDeviceInformation>(TPDXTag.LocalDeviceInformationTag, new Dto.DeviceInformation { DeviceType = "8", SerialNo = "D1", SWVersion = "2.0", HwRevisionNo = "B", SerialNoCoupledUnit = "", FactoryCalibrationDate = new DateTime(2024, 1, 1) });
            tpdx.SetBlock<IFxCable>(TPDXTag.FiberCableTag, new Dto.FiberCable { Name = "SMF", Manufacturer = "" });
            tpdx.SetBlock<IFxConnector>(TPDXTag.FiberConnectorTag, new Dto.FiberConnector { Name = "LC", Manufacturer = "" });
            tpdx.SetBlock<IOTDRTraceData>(TPDXTag.OTDRWavelength1TestResultTag, new Dto.OTDRTraceData { StepDistance = 2.5, Data = new[] { 1.0, 2.0, 3.0 } });
            tpdx.SetBlock<IOTDREventData>(TPDXTag.OTDRWavelength1EventDataTag, Events((Enums.EventType.StartOfFiber, 0, Enums.ResultType.PASS), (Enums.EventType.EndOfFiber, 400, Enums.ResultType.PASS)));
            tpdx.SetBlock<IOTDRTraceData>(TPDXTag.OTDRWavelength2TestResultTag, new Dto.OTDRTraceData { StepDistance = 2.5, Data = new[] { 4.0 } });
            tpdx.SetBlock<IOTDREventData>(TPDXTag.OTDRWavelength2EventDataTag, Events((Enums.EventType.StartOfFiber, 0, Enums.ResultType.PASS), (Enums.EventType.GenericReflectance, 200, Enums.ResultType.FAIL), (Enums.EventType.EndOfFiber, 404, Enums.ResultType.PASS)));
            string file = Path.Combine(_dir, "otdr1.tpdx"), broken = Path.Combine(_dir, "broken.tpdx");
            tpdx.Save(file);
            File.WriteAllText(broken, "not a tpdx file");
            var db = NewProject();

            // The unreadable file is skipped and noted in incompatible, while the valid file is
            // imported and counted.
            Assert.Equal(1, db.InsertOTDRTestResults(new[] { file, broken }, out string incompatible));
            Assert.NotEmpty(incompatible);
            var result = db.Database.Table<TestResult>().Single();
            db.FetchFullTestResult(result);
            Assert.Equal(TestType.OTDR, result.TestType);
            // The only FAIL event in the input is the reflectance event at 200 on wavelength 2, so
            // the overall result comes out Fail.
            Assert.Equal(ResultType.Fail, result.ResultType);
            // OTDR results are filed under a node named after the site, not after a project name
            // field.
            Assert.Equal("Site", db.Database.Get<Hierarchy>(result.HierarchyId).Name);
            Assert.Equal(1010, result.OTDRTestResult.Length);
            Assert.Equal(3, result.OTDRTestResult.Wavelength2EventDatas.Count);
            // The double trace values are stored as floats.
            Assert.Equal(new[] { 1f, 2f, 3f }, result.OTDRTestResult.Wavelength1TraceData.TraceDataValues);
            // The device type given as "8" is stored as "OTDR".
            Assert.Equal("OTDR", db.Database.Get<DeviceInfo>(result.LocalDeviceInfoId).DeviceType);

            // Importing the same file a second time inserts nothing.
            Assert.Equal(0, db.InsertOTDRTestResults(new[] { file }, out incompatible));
        }

        [Fact]
        public void RecertifiesCopperWithTheFourLimitsAndNvp()
        {
            var db = NewProject();
            db.InsertTestResults(new[] { TpdFile.Copper("CU1", "P", ub12: 0.5f).Save(Path.Combine(_dir, "cu1.tpd")) }, out _);
            var service = _c.Resolve<IRecertificationService>();
            // Reads the single stored result afresh, sets up the limit with that result's sweep
            // frequencies, and installs the limit on the service before recertifying it.
            TestResult Recertify(ILimitProvider limit)
            {
                var result = db.Database.Table<TestResult>().Single();
                db.FetchFullTestResult(result);
                limit.InitLimit(result.CuTestResult.SweepFreq.ToArray());
                service.Limit = limit;
                Assert.True(service.RecertifyTestResult(result));
                return result;
            }
            ResultType Rf(TestResult r, RFType type) => r.CuTestResult.RFResults.Single(rf => rf.RFType == type).Result;

            // With ub12 at 0.5, the channel limit only reports UB12 and TCL as Info, so the
            // overall result stays Pass.
            var channel = Recertify(new CAT6ACHLimitProvider());
            Assert.Equal("TIA - CAT 6A Channel", channel.CuTestResult.CopperLimit.Name);
            Assert.Equal(ResultType.Pass, channel.ResultType);
            Assert.Equal(ResultType.Info, Rf(channel, RFType.TCL));
            Assert.Equal(ResultType.Info, channel.CuTestResult.DCResistanceResult.ResultUB12);

            var plus = Recertify(new CAT6ACHPlusLimitProvider());
            // The Plus channel limit judges UB12, and that one failure turns the overall result
            // into Fail.
            Assert.Equal(ResultType.Fail, plus.CuTestResult.DCResistanceResult.ResultUB12);
            Assert.Equal(ResultType.Fail, plus.ResultType);

            var plusPlus = Recertify(new CAT6ACHPlusPlusLimitProvider());
            Assert.Equal(ResultType.Pass, Rf(plusPlus, RFType.TCL));

            var link = Recertify(new CAT6APLLimitProvider());
            Assert.Equal("TIA - CAT 6A Permanent Link", link.CuTestResult.CopperLimit.Name);
            Assert.Equal(ResultType.Pass, Rf(link, RFType.NEXT));

            // Length scales with NVP: 100 × 70 × 0.01 × 0.29979 gives 20.985 to three decimals,
            // which is the value checked for pair 12.
            service.RecertifyNVP(70, link);
            Assert.Equal(100 * 70 * 0.01 * 0.29979, link.CuTestResult.LengthResult.Data12, 3);
            Assert.Equal(70, link.CuTestResult.CopperCable.NVP);
        }

        // NEXT stays at 80 dB but for its worst point at 1 MHz: 63.6 dB is 1.4 dB below the channel
        // limit (65 dB), 65.3 dB is a marginal pass that a failed wiremap turns into a fail. The
        // worst RL value of each trace (flat at 40 dB) is looked for from the 3 dB frequency on.
        [Theory]
        [InlineData(63.6f, ResultType.Pass, ResultType.Fail)]
        [InlineData(65.3f, ResultType.Fail, ResultType.MarginalPass)]
        public void RecertificationFailsNextWorstPointBelowNewLimitOrAFailedWiremap(float nextWorst, ResultType wiremap, ResultType next)
        {
            var db = NewProject();
            db.InsertTestResults(new[] { TpdFile.Copper("CU1", "P", nextWorst: nextWorst).Save(Path.Combine(_dir, "cu1.tpd")) }, out _);
            var result = db.Database.Table<TestResult>().Single();
            db.FetchFullTestResult(result);
            // The wiremap result is set before recertifying, because the recertification reads it
            // when it forms the overall result.
            result.CuTestResult.WiremapResult.Result = wiremap;
            // With the 3 dB frequency at 500, the RL assertions below expect the worst point of
            // each of the four pairs at 500.
            result.CuTestResult.IL3dBFreq = 500;
            var service = _c.Resolve<IRecertificationService>();
            service.Limit = new CAT6ACHLimitProvider();
            service.Limit.InitLimit(result.CuTestResult.SweepFreq.ToArray());

            Assert.True(service.RecertifyTestResult(result));
            Assert.Equal(next, result.CuTestResult.RFResults.Single(rf => rf.RFType == RFType.NEXT).Result);
            Assert.Equal(ResultType.Fail, result.ResultType);
            var rl = result.CuTestResult.RFResults.Single(rf => rf.RFType == RFType.RL);
            Assert.Equal(new[] { 40f, 40f, 40f, 40f }, rl.LocalValueDetail);
            Assert.Equal(new[] { 500, 500, 500, 500 }, rl.LocalValueFreq);
        }

        [Fact]
        public void AutoHierarchyFilesResultsByLabelScheme()
        {
            var db = NewProject();
            var files = new[] { "B3", "B1F1-01", "B1F2-02", "B2F1-03", "B1F1-1" }.Select(l => TpdFile.Plain(_dir, l, TestType.NBaseT, "P")).ToArray();
            db.InsertTestResults(files, out _);
            // Each format takes its number of characters from the label in order: "B1F1-01" gives
            // building "B1", floor "F1" and label "-01".
            var building = new LabelHierarchy { Format = "BB", Level = HierarchyLevel.Building };
            var floor = new LabelHierarchy { Format = "FF", Level = HierarchyLevel.Floor, Parent = building };
            var label = new LabelHierarchy { Format = "-LL", Level = HierarchyLevel.Label, Parent = floor };

            // This is run over every stored result, so results whose labels fit are moved under
            // new building and floor nodes.
            _c.Resolve<IAutoHierarchyService>().AutoHierarchy(new[] { building, floor, label }, db.Database.Table<TestResult>().ToList());

            var nodes = db.Database.Table<Hierarchy>().ToList();
            // This local function hides System.IO.Path for the rest of the method. It climbs the
            // parent ids up to the root and joins the node names with "/".
            string Path(int id) { var h = nodes.Single(n => n.Id == id); return h.Level == HierarchyLevel.Root ? "" : Path(h.ParentId) + "/" + h.Name; }
            // A label too short for the building and floor stays under its project; the label segment
            // need not fit.
            Assert.Equal(new[] { "/P/B1/F1", "/P/B1/F1", "/P/B1/F2", "/P/B2/F1", "/P" }, db.Database.Table<TestResult>().ToList().OrderBy(r => r.Label).Select(r => Path(r.HierarchyId)));
            // Only B1 and B2 become buildings, because "B3" is too short to hold a floor.
            Assert.Equal(2, nodes.Count(n => n.Level == HierarchyLevel.Building));
        }

        /// <summary>A USB drive stand-in: Mono's DriveInfo over a folder, with a file system name.</summary>
        private static DriveInfo Drive(string folder, string format)
        {
            Directory.CreateDirectory(folder);
            // Calls the non-public constructor through reflection, passing the folder as the drive
            // and the format as its file system name.
            return (DriveInfo)Activator.CreateInstance(typeof(DriveInfo), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { folder, format }, null);
        }

        [Fact]
        public void UsbFilesLabelsAndUpgradePackage()
        {
            string project = Path.Combine(_dir, "usb", "TestData", "TP1", "P1"), other = Path.Combine(_dir, "usb", "TestData", "TP1", "P2");
            Directory.CreateDirectory(Path.Combine(project, "sub"));
            Directory.CreateDirectory(other);
            foreach (var f in new[] { "a.tpd", "sub/b.tpd", "c.tpdx", "d.TPD" }) File.WriteAllText(Path.Combine(project, f), "");
            File.WriteAllText(Path.Combine(other, "e.tpd"), "");
            var device = new USBMenuItem { FilePath = Path.GetDirectoryName(project) };
            device.Items.Add(new USBMenuItem { FilePath = project, IsChecked = true });
            device.Items.Add(new USBMenuItem { FilePath = other });
            var usb = _c.Resolve<IUSBResultService>();

            // Only the checked item is searched, including its subfolder. The match is
            // case-sensitive, so "d.TPD" is left out, and "e.tpd" under the unchecked item is left
            // out too.
            Assert.Equal(new[] { "a.tpd", "b.tpd" }, usb.GetTPDFiles(new List<USBMenuItem> { device }).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "c.tpdx" }, usb.GetTPDXFiles(new List<USBMenuItem> { device }).Select(Path.GetFileName));

            string label = Path.Combine(_dir, "label.lbl"), package = Path.Combine(_dir, "package.zip");
            File.WriteAllText(label, "L");
            File.WriteAllText(package, "P");
            var fat = Drive(Path.Combine(_dir, "fat"), "FAT32");
            var ntfs = Drive(Path.Combine(_dir, "ntfs"), "NTFS");
            _c.Resolve<ICustomLabelService>().CreateUSBCustomLabel(new[] { label }, fat);
            // The label file is copied by its own name into a CustomLabel folder at the drive
            // root.
            Assert.Equal("L", File.ReadAllText(Path.Combine(_dir, "fat", "CustomLabel", "label.lbl")));

            var upgrade = _c.Resolve<ITestProUpgradeService>();
            // The package is written only to the FAT32 drive, and the NTFS drive gets no
            // OSUpgrade.zip.
            upgrade.CreateUSBUpgrade(package, fat);
            upgrade.CreateUSBUpgrade(package, ntfs);
            Assert.Equal("P", File.ReadAllText(Path.Combine(_dir, "fat", "OSUpgrade.zip")));
            Assert.False(File.Exists(Path.Combine(_dir, "ntfs", "OSUpgrade.zip")));
        }

        [Fact]
        public void WiremapInterpreterReadsOpensShortsAndSplits()
        {
            // Sets bit p and bit p + 9, so Pair(0) is 1 | 512 = 513.
            int Pair(int p) => (1 << p) | (1 << (p + 9));
            // Entry 0 holds only its own pair and shows no connection. Entry 1 has bit 1 without
            // bit 10 and reads as open. Entries 2 and 3 each carry the other's low bit and read as
            // shorts. Entries 4 and 5 carry bits 23 and 22 and read as splits.
            var raw = new decimal[] { Pair(0), 1 << 1, Pair(2) | (1 << 3), Pair(3) | (1 << 2), Pair(4) | (1 << 23), Pair(5) | (1 << 22), Pair(6), Pair(7), Pair(8) };
            var wiremap = new WiremapData { WireDatas = new WireDatas() };
            for (int i = 0; i < 9; i++) wiremap.WireDatas.Add(new WireData { Label = i.ToString() });

            _c.Resolve<IWiremapInterpreter>().Interpret(wiremap, raw);

            var wires = wiremap.WireDatas.ToList();
            Assert.Empty(wires[0].WireConnections);
            Assert.Equal(new[] { Connection.OpenConnection }, wires[1].WireConnections.ToArray());
            Assert.Equal(new[] { Connection.ShortOfP4 }, wires[2].WireConnections.ToArray());
            Assert.Equal(new[] { Connection.ShortOfP3 }, wires[3].WireConnections.ToArray());
            Assert.Equal(new[] { Connection.Split6 }, wires[4].WireConnections.ToArray());
            Assert.Equal(new[] { Connection.Split5 }, wires[5].WireConnections.ToArray());

            // A fiber result's wiremap holds only DC+ and DC-, read as pairs 1 and 2.
            var fiber = new WiremapData { WireDatas = new WireDatas { new WireData { Label = "DC+" }, new WireData { Label = "DC-" } } };
            // Pair(0) and Pair(1) are each a wire's own pair, so neither DC wire gets a
            // connection.
            _c.Resolve<IWiremapInterpreter>().Interpret(fiber, Pair(0), Pair(1));
            Assert.All(fiber.WireDatas, wire => Assert.Empty(wire.WireConnections));
        }
    }
}
