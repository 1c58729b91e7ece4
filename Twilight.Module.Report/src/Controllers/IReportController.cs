namespace Twilight.Module.Report.Controllers
{
    /// <summary>
    /// The report controller that ReportModule registers and resolves once; it does its work by
    /// subscribing to the report events in its constructor.
    /// </summary>
    public interface IReportController
    {
    }
}
