using System;
using System.IO;

namespace Twilight.Infrastructure.Extensions
{
    public static class TempPath
    {
        /// <summary>
        /// A new, unused file name in the program's folder under the user's temp folder (the file
        /// itself is not created).
        /// </summary>
        public static string GetTempFileName()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Twilight");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
        }
    }
}
