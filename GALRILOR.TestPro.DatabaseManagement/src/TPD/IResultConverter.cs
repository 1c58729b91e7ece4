/*
 * Contract that fills a caller-supplied test result from a serializer for a given result version,
 * optionally reading only the summary.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public interface IResultConverter
    {
        TPDError Deserialize(ResultVersion version, IQtDataSerializer serializer, ref ITestResult testResult, bool onlySummary = false);
    }
}
