/*
 * Copies test data from a connected device into a local folder under the user's Personal folder
 * and lists the result files found there. Each download first empties and recreates that folder,
 * then connects through the injected communicator and copies a remote folder into it. The listing
 * methods read whatever the last download left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.TestPro;

namespace Twilight.Module.Core
{
    public class DataImportService : IDataImportService
    {
        private const string TEST_DATA_FOLDER = "/root/TSData/";

        private const string RECYCBLE_BIN_FOLDER = "/root/RecycleBin/";

        private readonly string DESTINATION_FOLDER;

        private readonly ICommunicator _communicator;
        public DataImportService(ICommunicator communicator)
        {
            DESTINATION_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TestDataPro\\Data");

            _communicator = communicator;
        }

        /// <summary>
        /// Deletes the local folder with all its contents and creates it anew; any exception is
        /// swallowed, so callers carry on even if the reset did not happen.
        /// </summary>
        public void ClearDataFolder()
        {
            try
            {
                if (Directory.Exists(DESTINATION_FOLDER))
                    Directory.Delete(DESTINATION_FOLDER, true);

                Thread.Sleep(1);
                Directory.CreateDirectory(DESTINATION_FOLDER);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns false only when the connection fails, and by then the local folder has already
        /// been cleared.
        /// </summary>
        public bool Download()
        {
            ClearDataFolder();
            if (_communicator.Connect())
            {
                _communicator.DownloadFile(TEST_DATA_FOLDER, new DirectoryInfo(DESTINATION_FOLDER));
                return true;
            }
            return false;
        }

        public bool DownloadRecycleBin()
        {
            // Returns true after connecting even when the remote recycle bin is absent, which
            // leaves the local folder empty.
            ClearDataFolder();
            if (_communicator.Connect())
            {
                if (_communicator.Exist(RECYCBLE_BIN_FOLDER))
                    _communicator.DownloadFile(RECYCBLE_BIN_FOLDER, new DirectoryInfo(DESTINATION_FOLDER));

                return true;
            }
            return false;
        }

        public bool RemoveRecycleBin()
        {
            if (_communicator.Connect())
            {
                if (_communicator.Exist(RECYCBLE_BIN_FOLDER))
                    _communicator.DeleteFolder(RECYCBLE_BIN_FOLDER);

                return true;

            }

            return false;
        }

        public List<string> GetTPDFiles()
        {
            // Searches subfolders too. The ".tpd" suffix test does not match ".tpdx" files, so the
            // two lists stay separate. Throws if the folder is missing.
            return Directory.EnumerateFiles(DESTINATION_FOLDER, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".tpd")).ToList();
        }

        public List<string> GetTPDXFiles()
        {
            return Directory.EnumerateFiles(DESTINATION_FOLDER, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".tpdx")).ToList();
        }
    }
}
