using System.Collections.Generic;
using SciChart.Charting.Model.ChartSeries;

namespace Twilight.Module.Presentation.Services
{
    /// <summary>
    /// Writes what a result plot shows to a file.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// Writes the plot's series to <paramref name="file"/> as CSV.
        /// </summary>
        void ExportReport(string file, IEnumerable<IRenderableSeriesViewModel> series);
    }
}
