/*
 * Runs Core's device and web jobs against the DeviceFixture shared by the whole class: each test
 * first places files on the fixture's device or web folder, then resolves a Core service from a
 * container the fixture builds, runs one job and checks the files or logs it leaves. The tests
 * cover downloading results, archived results, a firmware upgrade, custom limits, remote screens
 * and power commands, debug logs, an unreachable device, and the web version check and package
 * download. The upgrade runs in a separate program through RunAsProgram, and the static Upgrade
 * method passes data to and from it through AppDomain data slots.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.TestPro;
using Unity;
using Xunit;

namespace Twilight.Tests.Device
{
    /// <summary>The device and web jobs of Core against the stand-in device and web server.</summary>
    public class DeviceJobTests : IClassFixture<DeviceFixture>
    {
        /// <summary>
        /// The user's Documents folder: the upgrade writes its result backup under
        /// TestDataPro\Backup there, and the package download saves OSUpgrade.zip under
        /// TestDataPro.
        /// </summary>
        private static readonly string Personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private readonly DeviceFixture _device;

        public DeviceJobTests(DeviceFixture device) => _device = device;

        [Fact]
        public void DownloadsTheResultsOnTheDevice()
        {
            // A plain .tpd built in a fresh folder is copied over the path that Put returns, so
            // the device holds a real result file and not the empty text given to Put.
            var tpd = Core.TpdFile.Plain(DeviceFixture.NewFolder(), "Cable 1", TestType.BaseT, "Site");
            File.Copy(tpd, _device.Put("root/TSData/Cable 1.tpd", ""), true);
            // A .tpdx in a site subfolder checks that the download reaches nested folders and
            // keeps each file's bytes.
            _device.Put("root/TSData/Site/Fiber 2.tpdx", "otdr");
            var container = _device.Container();
            var import = container.Resolve<IDataImportService>();

            Assert.True(import.Download());

            Assert.Contains("Cable 1.tpd", import.GetTPDFiles().Select(Path.GetFileName));
            Assert.Equal("otdr", File.ReadAllText(import.GetTPDXFiles().Single(f => f.EndsWith("Fiber 2.tpdx"))));
            // Then the Database ribbon's "import from device" inserts them into the open project.
            var database = container.Resolve<IDatabaseService>();
            // A project must be open before InsertTestResults; the count of 1 shows only the .tpd
            // is inserted, because the .tpdx is listed apart by GetTPDXFiles.
            Assert.True(database.CreateNew(Path.Combine(DeviceFixture.NewFolder(), "device.tpp")));
            Assert.Equal(1, database.InsertTestResults(import.GetTPDFiles().ToArray(), out _));
        }

        [Fact]
        public void DownloadsAndEmptiesTheArchivedResults()
        {
            _device.Put("root/RecycleBin/Old.tpd", "archived");
            var import = _device.Container().Resolve<IDataImportService>();

            Assert.True(import.DownloadRecycleBin());
            Assert.Equal("archived", File.ReadAllText(import.GetTPDFiles().Single()));

            // Emptying the archive removes the RecycleBin folder itself, not only its files.
            Assert.True(import.RemoveRecycleBin());
            Assert.False(Directory.Exists(Path.Combine(_device.Root, "root/RecycleBin")));
        }

        [Fact]
        public void UpgradesTheFirmwareAfterBackingUpTheResults()
        {
            _device.Put("root/TSData/Before upgrade.tpd", "kept");
            var package = Path.Combine(DeviceFixture.NewFolder(), "OSUpgrade.zip");
            // Zip64 is turned off so the entries use the plain zip format.
            using (var zip = new ZipOutputStream(File.Create(package)) { UseZip64 = UseZip64.Off })
            {
                zip.PutNextEntry(new ZipEntry("root/App/AppExe/version.txt"));
                // 19 is the byte length of the text: 12 for the name, 1 for the tab, 5 for the
                // version and 1 for the newline.
                zip.Write(Encoding.ASCII.GetBytes("ThunderStorm\t4.2.0\n"), 0, 19);
            }

            // Upgrade runs as a separate program, with the package path as its argument; the bool
            // it stores as "result" comes back here.
            Assert.True((bool)_device.RunAsProgram(Upgrade, package));

            // The backup folder is named by today's date in the current culture's short format, so
            // the result file placed before the upgrade must be found in it.
            var backup = Path.Combine(Personal, @"TestDataPro\Backup", DateTime.Now.ToShortDateString());
            Assert.Equal("kept", File.ReadAllText(Path.Combine(backup, "Before upgrade.tpd")));
            Assert.True(File.Exists(Path.Combine(_device.Root, "unzipUpgrade.sh")));
            Assert.Equal("ThunderStorm\t4.2.0\n", _device.Read("root/App/AppExe/version.txt"));
        }

        /// <summary>
        /// Reads the device port and the package path from the AppDomain data that RunAsProgram
        /// sets, builds a container for that port and stores UpgradeTestPro's result under
        /// "result".
        /// </summary>
        private static void Upgrade()
        {
            var domain = AppDomain.CurrentDomain;
            var upgrade = DeviceFixture.Container(DeviceFixture.Address, (int)domain.GetData("port")).Resolve<ITestProUpgradeService>();
            domain.SetData("result", upgrade.UpgradeTestPro((string)domain.GetData("argument")));
        }

        [Fact]
        public void InstallsACustomLimitFolder()
        {
            var folder = Directory.CreateDirectory(Path.Combine(DeviceFixture.NewFolder(), "My Limits")).FullName;
            File.WriteAllText(Path.Combine(folder, "Cat6A.lim"), "limit");
            Directory.CreateDirectory(Path.Combine(folder, "Channel"));
            File.WriteAllText(Path.Combine(folder, "Channel", "Cat6.lim"), "channel limit");

            Assert.True(_device.Container().Resolve<IImportCustomLimitService>().ImportCustomLimit(folder));

            // Custom limits are installed under the copper vendor limits folder, keeping the
            // chosen folder's name and its subfolders.
            var installed = "root/App/AppDB/LimitsDB/Copper/14 Vendor/My Limits/";
            Assert.Equal("limit", _device.Read(installed + "Cat6A.lim"));
            Assert.Equal("channel limit", _device.Read(installed + "Channel/Cat6.lim"));
        }

        [Fact]
        public void StartsTheRemoteScreensByVersionThenRebootsAndShutsDown()
        {
            var vnc = _device.Container().Resolve<ITestProVNCService>();

            // Each launch reads version.txt at that moment, so the file is rewritten between the
            // two launches; started.log must then hold one line per launch, in order.
            _device.Put("root/App/AppExe/version.txt", "ThunderStorm\t4.1.3\nbuild\t77\n");
            Assert.True(vnc.LaunchVNC());
            _device.Put("root/App/AppExe/version.txt", "ThunderStorm\t3.9.0\n");
            Assert.True(vnc.LaunchVNCOTDR());
            Assert.True(vnc.RebootMainAndRemote());
            Assert.True(vnc.Shutdown());

            Assert.Equal(new[] { "ThunderStorm -platform vnc:size=480x800:mmsize=180x300", "OTDR -qws -display VNC::size=480x800:depth=32:0" },
                File.ReadAllLines(Path.Combine(_device.Root, "standin/started.log")));
            // Lines are trimmed because only the command text matters here, not the spacing around
            // it.
            Assert.Equal(new[] { "reboot", "shutdown -h now" }, File.ReadAllLines(Path.Combine(_device.Root, "standin/power.log")).Select(l => l.Trim()));
        }

        [Fact]
        public void CollectsTheDebugLogs()
        {
            _device.Put("upgrade.log", "upgraded log");
            _device.Put("root/Log/app.log", "log");
            _device.Put("root/UserConfig/user.cfg", "config");

            var debug = _device.Container().Resolve<ITestProDebugService>().DownloadDebug();

            Assert.True(debug.Result);
            Assert.Equal("upgraded log", File.ReadAllText(Path.Combine(debug.ResultFileLocation, "upgrade.log")));
            Assert.Equal("log", File.ReadAllText(Path.Combine(debug.ResultFileLocation, "app.log")));
            Assert.Equal("config", File.ReadAllText(Path.Combine(debug.ResultFileLocation, "user.cfg")));
        }

        [Fact]
        public void ReportsTheConnectionErrorWhenNoDeviceAnswers()
        {
            // No device answers at this address, so DownloadDebug fails.
            var debug = _device.Container("127.0.0.3").Resolve<ITestProDebugService>().DownloadDebug();

            Assert.False(debug.Result);
            // On failure ResultFileLocation holds the connection error text instead of a folder.
            Assert.Equal(Resources.DeviceConnectionErrorMsg, debug.ResultFileLocation);
        }

        [Fact]
        public void ReadsTheLatestVersionAndDownloadsTheDevicePackage()
        {
            File.WriteAllText(Path.Combine(_device.Web, "SW Ver.txt"), "2.7.1");
            File.WriteAllText(Path.Combine(_device.Web, "OSUpgrade.zip"), "package");
            var container = _device.Container();

            Assert.Equal("2.7.1", container.Resolve<ISoftwareUpgradeService>().GetLatestSoftwareVersion());

            var upgrade = container.Resolve<ITestProUpgradeService>();
            var done = new ManualResetEventSlim();
            bool completed = false;
            // Both outcome events set the same signal; only DownloadCompleted sets completed, so a
            // download error fails the assertion instead of waiting out the timeout.
            upgrade.DownloadProgress += (s, e) => { };
            upgrade.DownloadCompleted += (s, e) => { completed = true; done.Set(); };
            upgrade.DownloadError += (s, e) => done.Set();
            // The TestDataPro folder is created first, because the package is saved into it.
            Directory.CreateDirectory(Path.Combine(Personal, "TestDataPro"));
            upgrade.DownloadPackage();

            // DownloadPackage returns before the transfer ends, so the test waits up to 30 seconds
            // for one of the events.
            Assert.True(done.Wait(30000) && completed);
            Assert.Equal("package", File.ReadAllText(Path.Combine(Personal, @"TestDataPro\OSUpgrade.zip")));
        }
    }
}
