/*
 * Groups one copper test's overall ResultType, the cable, connector and settings used, and the
 * wiremap outcome. It also holds lists of DC, RF and locator results, and
 * ITestResult.ICuTestResult points to it.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface ICuTestResult
    {
        ResultType OverallResult { get; set; }

        ICuCable ICopperCable { get; set; }
        ICuConnector ICopperConnector { get; set; }
        ICuTestSettings ICopperTestSettings { get; set; }

        ICuWiremapResult IWiremapResult { get; set; }
        List<ICuDCResult> IDCResults { get; set; }
        List<ICuRFResult> IRFResults { get; set; }
        List<ICuLocatorResult> ILocatorResults { get; set; }
    }
}
