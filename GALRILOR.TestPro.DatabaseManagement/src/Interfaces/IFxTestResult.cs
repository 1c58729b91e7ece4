/*
 * Fiber result with an overall ResultType and scalar length, delay, PoF and resistance values. It
 * holds cable, connector, limit and reference descriptions from the Fiber interfaces, lists of
 * network limits and loss results, and a wiremap result.
 */
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IFxTestResult
    {
        ResultType OverallResult { get; set; }
        double Length { get; set; }
        double Delay { get; set; }
        double PoF { get; set; }
        double Resistance { get; set; }
        IFxCable IFiberCable { get; set; }
        IFxConnector IFiberConnector { get; set; }
        IFxLimit IFiberLimit { get; set; }
        IFxReference IFiberReference { get; set; }
        List<IFxNetworkLimit> INetworkLimits { get; set; }
        List<IFxLossResult> ILossResults { get; set; }
        IFxWiremapResult IWiremapResult { get; set; }
    }
}
