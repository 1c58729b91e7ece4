/*
 * Reads a raw result file into a TestResult, optionally through a given serializer, or reads just
 * its ResultVersion.
 */
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.TPDFileParsers
{
    public interface IRawResultParser
    {
        TestResult ParseTestResult(string filename);
        TestResult ParseTestResult(string filename, IRawResultSerializer serializer);
        ResultVersion GetResultVersion(string filename);
    }
}
