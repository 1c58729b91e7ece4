/*
 * Prepares and applies upgrades to the unit. A WebClient set up in the constructor downloads the
 * package URL from app settings into OSUpgrade.zip under the Personal folder, reporting progress,
 * completion and errors through the three events. A package file can be copied to a FAT32 USB
 * drive or pushed to the unit through ICommunicator. UpgradeTestPro connects, backs up the unit's
 * /root/TSData into a dated local folder, uploads the unzip script and the package, then runs the
 * script. ExtractZipFile unpacks an archive locally, and Dispose releases the WebClient.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Twilight.Infrastructure.Services;

namespace Twilight.Module.Core.TestPro
{
    public class TestProUpgradeService : ITestProUpgradeService, IDisposable
    {
        private readonly string UPGRADE_PACKAGE_FILE;
        private readonly string SHELL_FILE;
        private readonly string TESTPRO_PACKAGE_URL;

        /// <summary>
        /// Local backups go under TestDataPro\Backup in the Personal folder, with one subfolder per
        /// day.
        /// </summary>
        private readonly string BACKUP_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TestDataPro\Backup");
        private readonly string TS_FOLDER = "/root/TSData";

        private readonly ICommunicator _communicator;
        private WebClient _client;
        private bool disposedValue;

        public event EventHandler<DownloadEventArgs> DownloadProgress;
        public event EventHandler<EventArgs> DownloadCompleted;
        public event EventHandler<EventArgs> DownloadError;

        public TestProUpgradeService(ICommunicator communicator, IAppSettingService appSettingService)
        {
            TESTPRO_PACKAGE_URL = appSettingService.TestProPackageUrl;
            UPGRADE_PACKAGE_FILE = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TestDataPro\OSUpgrade.zip");
            // The script is read from the folder of the entry assembly.
            SHELL_FILE = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "unzipUpgrade.sh");
            _client = new WebClient();
            // The handlers are attached once here, so every download through this instance reports
            // through the same events.
            _client.DownloadProgressChanged += Client_DownloadProgressChanged;
            _client.DownloadFileCompleted += Client_DownloadFileCompleted;
            _communicator = communicator;
        }

        public void CreateUSBUpgrade(string upgradeFile, DriveInfo drive)
        {
            // Only FAT32 drives receive the package; any other format returns without copying and
            // without an error.
            if (drive.DriveFormat == "FAT32")
            {
                File.Copy(upgradeFile, Path.Combine(drive.Name, "OSUpgrade.zip"), true);
            }
        }

        public void DownloadPackage()
        {
            // Returns at once, and the outcome arrives later through DownloadCompleted or
            // DownloadError, with the file saved at UPGRADE_PACKAGE_FILE.
            _client.DownloadFileAsync(new Uri(TESTPRO_PACKAGE_URL), UPGRADE_PACKAGE_FILE);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                DownloadCompleted.Invoke(this, EventArgs.Empty);
            }
            else
            {
                DownloadError.Invoke(this, EventArgs.Empty);
            }
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The byte counts are turned into doubles so the division keeps its fraction: 512000
            // of 2048000 bytes gives 25.
            double current = double.Parse(e.BytesReceived.ToString());
            double total = double.Parse(e.TotalBytesToReceive.ToString());
            double percentage = current / total * 100;
            DownloadProgress.Invoke(this, new DownloadEventArgs { Progress = percentage });
        }

        public List<DriveInfo> GetUSBDrives()
        {
            // IsReady is tested before DriveFormat because reading the format of a drive that is
            // not ready throws.
            return DriveInfo.GetDrives().Where(drive => drive.DriveType == DriveType.Removable && drive.IsReady && drive.DriveFormat == "FAT32").ToList();
        }

        public bool UpgradeTestPro(string upgradeFile)
        {
            if(_communicator.Connect())
            {
                try
                {
                    // The backup runs before anything is uploaded. If the backup or either upload
                    // throws, the method returns false and the script never runs.
                    BackupTestProTestResults();
                    _communicator.UploadFile(new FileInfo(SHELL_FILE), "/unzipUpgrade.sh");
                    _communicator.UploadFile(new FileInfo(upgradeFile), "/root/OSUpgrade.zip");
                }
                catch (Exception ex)
                {
                    return false;
                }

                try
                {
                    string result;
                    // dos2unix converts the script's line endings on the unit before sh runs it
                    // from the root directory.
                    _communicator.ExecuteCommand("cd /; busybox dos2unix /unzipUpgrade.sh; sh /unzipUpgrade.sh", out result);
                }
                catch(Exception ex)
                {
                    // A failure while running the script is swallowed and still reported as true,
                    // so the return value reflects only the connection, backup and uploads.
                    return true;
                }
                return true;
            }
            return false;
        }

        private void BackupTestProTestResults()
        {
            // The folder name comes from the current date in the local short-date format, so
            // repeated upgrades on the same day share one backup folder.
            string backupFolder = Path.Combine(BACKUP_FOLDER, DateTime.Now.ToShortDateString());

            if(!Directory.Exists(BACKUP_FOLDER))
            {
                Directory.CreateDirectory(BACKUP_FOLDER);
            }

            if (!Directory.Exists(backupFolder))
            {
                Directory.CreateDirectory(backupFolder);
            }

            _communicator.DownloadFolder(TS_FOLDER, new DirectoryInfo(backupFolder));
        }

        /// <summary>
        /// Unpacks every file entry of an archive into outFolder, using the password when one is
        /// given, and creates subfolders as needed. Directory entries are skipped, and so is any
        /// entry whose path resolves outside the output folder.
        /// </summary>
        public void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;     // AES encrypted entries are handled automatically
                }
                // The trailing separator makes the prefix test exact: with a base of C:\out\, a
                // path in C:\out2\ no longer matches.
                string baseFolder = Path.GetFullPath(String.IsNullOrEmpty(outFolder) ? "." : outFolder);
                if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseFolder += Path.DirectorySeparatorChar;
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }

                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // Manipulate the output filename here as desired.
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    if (!Path.GetFullPath(fullZipToPath).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;           // Ignore entries that resolve outside the output folder
                    }
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeat calls do nothing, and since there is no finalizer,
            // disposing is always true here.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _client.Dispose(); 
                }

                disposedValue = true;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
    }
}
