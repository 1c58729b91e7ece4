/*
 * Kind of test in ITestResult.TestType: six codes from NBaseT at 0 to OTDR at 5.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum TestType
    {
        NBaseT = 0,
        BaseT = 1,
        CopperCertifier = 2,
        FiberCertifier = 3,
        NetworkTestCertifier = 4,
        OTDR = 5
    }
}
