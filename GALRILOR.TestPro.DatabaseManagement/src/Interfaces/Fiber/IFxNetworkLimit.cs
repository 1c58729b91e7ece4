/*
 * Contract for a fiber network limit: a result, name, standard, speed string, performance grade,
 * two loss limits and a length limit.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxNetworkLimit
    {
        Enums.ResultType Result { get; set; }
        string Name { get; set; }
        string Standard { get; set; }
        string Speed { get; set; }
        Enums.FiberPerformanceGrade PerformanceGrade { get; set; }
        double LossLimit1 { get; set; }
        double LossLimit2 { get; set; }
        double LengthLimit { get; set; }
    }
}
