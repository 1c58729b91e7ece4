/*
 * Copies chosen files into a CustomLabel folder at the root of a given drive, creating the folder
 * first if it is missing.
 */
using System.IO;
using Twilight.Module.Core.Recertification;

namespace Twilight.Module.Core
{
    public class CustomLabelService : ICustomLabelService
    {
        private const string CUSTOM_LABEL_PATH = "CustomLabel";

        public void CreateUSBCustomLabel(string[] filenames, DriveInfo drive)
        {
            string folderPath = Path.Combine(drive.Name, CUSTOM_LABEL_PATH);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            foreach (var file in filenames)
            {
                // Overwrite is on, so a file already there, or a later source with the same file
                // name, replaces the earlier copy.
                File.Copy(file, Path.Combine(folderPath, Path.GetFileName(file)), true);
            }
        }
    }
}
