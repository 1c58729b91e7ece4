/*
 * Declares one operation that takes file names and a drive and returns nothing.
 */
using System.IO;

namespace Twilight.Module.Core
{
    public interface ICustomLabelService
    {
        void CreateUSBCustomLabel(string[] filenames, DriveInfo drive);
    }
}
