/*
 * Declares download and removal operations that report success as a bool, two queries returning
 * file-name lists, and a folder clear.
 */
using System.Collections.Generic;
using Twilight.Infrastructure.Models;

namespace Twilight.Module.Core
{
    public interface IDataImportService
    {
        bool Download();

        bool DownloadRecycleBin();

        bool RemoveRecycleBin();

        List<string> GetTPDFiles();

        List<string> GetTPDXFiles();

        void ClearDataFolder();
    }
}
