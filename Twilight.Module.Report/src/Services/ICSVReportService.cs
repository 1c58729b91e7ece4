/*
 * Gathers ICSVPage instances through insert and remove calls that return the service, so they can
 * be chained; GenerateAndSave then takes a file name and returns a bool.
 */
using Twilight.Module.Report.Documents;

namespace Twilight.Module.Report.Services
{
    public interface ICSVReportService
    {
        ICSVReportService InsertPage(ICSVPage content);
        ICSVReportService RemovePage(ICSVPage content);
        bool GenerateAndSave(string filename);
    }
}
