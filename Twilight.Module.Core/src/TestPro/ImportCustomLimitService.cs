/*
 * Copies a local folder of custom copper limits onto the device through the communicator.
 */
using System.IO;

namespace Twilight.Module.Core.TestPro
{
    public class ImportCustomLimitService : IImportCustomLimitService
    {
        private readonly ICommunicator _communicator;
        private const string CUSTOM_LIMIT_FOLDER = "/root/App/AppDB/LimitsDB/Copper/14 Vendor";

        public ImportCustomLimitService(ICommunicator communicator)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Returns false without copying when Connect fails. Otherwise the folder goes under
        /// CUSTOM_LIMIT_FOLDER in a subfolder with the same name, e.g. local "C:\Limits\MyLimits"
        /// lands in ".../14 Vendor/MyLimits".
        /// </summary>
        public bool ImportCustomLimit(string folder)
        {
            if (_communicator.Connect())
            {
                var directory = new DirectoryInfo(folder);
                _communicator.UploadFolder(directory, CUSTOM_LIMIT_FOLDER + "/" + directory.Name);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
