/*
 * Contract for reading a test result from either a file path or raw bytes, reporting a TPDError
 * and returning the result through an out parameter.
 */
using GALRILOR.TestPro.DatabaseManagement.TPD;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement
{
    public interface ITPDFileParser
    {
        /// <summary>
        /// onlySummary defaults to false, and that default is compiled into each caller.
        /// </summary>
        TPDError Parse(string filename, out Interface.ITestResult testResult, bool onlySummary = false);

        TPDError Parse(byte[] rawData, out Interface.ITestResult testResult, bool onlySummary = false);
    }
}
