using GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    /// <summary>
    /// Interface for TPD parser
    /// </summary>
    internal interface ITPDParser
    {
        /// <summary>
        /// Parse TPD file
        /// </summary>
        /// <param name="filename">Name of the TPD file</param>
        /// <param name="testResult">Output TestResult object</param>
        /// <param name="onlySummary">Parse only base info such as Operator, Label, GUID, ...</param>
        TPDError Parse(string filename, out ITestResult testResult, bool onlySummary = false);

        /// <summary>
        /// Parse TPD file
        /// </summary>
        /// <param name="rawData">Raw data of TPD file</param>
        /// <param name="testResult">Output TestResult object</param>
        /// <param name="onlySummary">Parse only base info such as Operator, Label, GUID, ...</param>
        TPDError Parse(byte[] rawData, out ITestResult testResult, bool onlySummary = false);
    }
}
