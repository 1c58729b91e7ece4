/*
 * Pulls diagnostic logs from the device into a local Debug\Logs folder under the user's Personal
 * folder and reports where they went. DownloadDebug connects first. It then copies /upgrade.log
 * when present and the top-level files of /root/Log and /root/UserConfig, all into that one
 * folder.
 */
using Twilight.Infrastructure.Globalization;
using System;
using System.IO;

namespace Twilight.Module.Core.TestPro
{
    public class TestProDebug
    {
        public bool Result { get; set; }
        public string ResultFileLocation { get; set; }
    }

    public class TestProDebugService : ITestProDebugService
    {
        private readonly ICommunicator _communicator;

        private const string SHEEP_APP_FILE = "/root/App/AppExe/SheepApp";
        /// <summary>
        /// Created by the constructor if missing, so the folder exists before any download.
        /// </summary>
        private readonly string DEBUG_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TestDataPro\Debug");
        public TestProDebugService(ICommunicator communicator)
        {
            _communicator = communicator;

            if (!Directory.Exists(DEBUG_FOLDER))
                Directory.CreateDirectory(DEBUG_FOLDER);
        }

        /// <summary>
        /// ResultFileLocation holds the log folder on success. Otherwise it holds the connection
        /// error message or the text of the exception that stopped the copy. Files copied before an
        /// exception stay in the folder.
        /// </summary>
        public TestProDebug DownloadDebug()
        {
            var result = new TestProDebug();

            result.Result = false;
            result.ResultFileLocation = Resources.DeviceConnectionErrorMsg;

            if (_communicator.Connect())
            {
                try
                {
                    var logDirectory = Path.Combine(DEBUG_FOLDER, "Logs");
                    if (!Directory.Exists(logDirectory)) Directory.CreateDirectory(logDirectory);

                    if (_communicator.Exist("/upgrade.log")) _communicator.DownloadFile("/upgrade.log", new DirectoryInfo(logDirectory));
                    _communicator.DownloadFolder("/root/Log", new DirectoryInfo(logDirectory));
                    _communicator.DownloadFolder("/root/UserConfig", new DirectoryInfo(logDirectory));
                    result.Result = true;
                    result.ResultFileLocation = logDirectory;
                }
                catch (Exception e)
                {
                    result.Result = false;
                    result.ResultFileLocation = e.ToString();
                    return result;
                }

                return result;
            }

            return result;
        }

        /// <summary>
        /// Splits on newlines and '=' and returns the tenth piece, trimmed; output that yields
        /// fewer than ten pieces throws IndexOutOfRangeException.
        /// </summary>
        private string ParseSerialNo(string eeprom_output)
        {
            return eeprom_output.Split(new char[] { '\n', '=' })[9].Trim();
        }
    }
}
