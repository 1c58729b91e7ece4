/*
 * Holds a settable ILimitProvider, rechecks a TestResult with a bool result, and applies an NVP
 * value to a TestResult.
 */
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Recertification
{
    public interface IRecertificationService 
    {
        ILimitProvider Limit { get; set; }

        bool RecertifyTestResult(TestResult testResult);

        void RecertifyNVP(int nvp, TestResult testResult);
    }
}
