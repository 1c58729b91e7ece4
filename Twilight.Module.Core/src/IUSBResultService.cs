/*
 * Declares listing USBMenuItem entries and collecting TPD or TPDX file paths from a given list of
 * them.
 */
using System.Collections.Generic;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core
{
    public interface IUSBResultService
    {
        List<USBMenuItem> GetUSBDirectories();

        List<string> GetTPDFiles(List<USBMenuItem> items);

        List<string> GetTPDXFiles(List<USBMenuItem> items);
    }
}
