/*
 * Declares parsing one file, given by name, into a TestResult.
 */
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core
{
    public interface IOTDRService
    {
        TestResult ParseTestResults(string filename);
    }
}
