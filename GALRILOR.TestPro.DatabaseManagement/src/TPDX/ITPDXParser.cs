using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.TPD;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
    /// <summary>
    /// Interface of tpdx parser
    /// </summary>
    internal interface ITPDXParser
    {
        /// <summary>
        /// Parse TPDX file
        /// </summary>
        /// <param name="filename">Name of the TPDX file</param>
        /// <param name="testResult">Output TestResult object</param>
        /// <param name="onlySummary">Parse only base info such as Operator, Label, GUID, ...</param>
        TPDError Parse(string filename, out ITestResult testResult, bool onlySummary = false);

        /// <summary>
        /// Parse TPDX file
        /// </summary>
        /// <param name="rawData">Raw data of TPDX file</param>
        /// <param name="testResult">Output TestResult object</param>
        /// <param name="onlySummary">Parse only base info such as Operator, Label, GUID, ...</param>
        TPDError Parse(byte[] rawData, out ITestResult testResult, bool onlySummary = false);
    }
}
