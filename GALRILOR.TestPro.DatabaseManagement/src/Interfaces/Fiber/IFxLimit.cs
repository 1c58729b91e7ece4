/*
 * Contract for a named fiber test limit tied to a standard, performance grade, limit type and
 * configuration. It carries paired total-loss and per-kilometre loss values, plus a count and a
 * per-item loss for each of connectors, splices and end connectors.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxLimit
    {
        string Name { get; set; }
        string Standard { get; set; }
        Enums.FiberPerformanceGrade PerformanceGrade { get; set; }
        Enums.FiberLimitType LimitType { get; set; }
        Enums.FiberConfiguration Configuration { get; set; }
        double TotalLoss1 { get; set; }
        double TotalLoss2 { get; set; }
        double LossPerKM1 { get; set; }
        double LossPerKM2 { get; set; }
        int NoConnectors { get; set; }
        double ConnectorLoss { get; set; }
        int NoSplices { get; set; }
        double SpliceLoss { get; set; }
        int NoEndConnectors { get; set; }
        double EndConnectorLoss { get; set; }
    }
}
