using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SciChart.Charting.Model.ChartSeries;

namespace Twilight.Module.Presentation.Services
{
    /// <summary>
    /// Writes a plot's series side by side: two columns (X and Y) per series, headed by the series
    /// name, one row per point. Shorter series leave their cells empty once their points run out.
    /// </summary>
    public class ReportService : IReportService
    {
        public void ExportReport(string file, IEnumerable<IRenderableSeriesViewModel> series)
        {
            var dataSeries = series.Where(item => item.DataSeries != null).Select(item => item.DataSeries).ToList();
            var lines = new List<string>();

            lines.Add(string.Join(",", dataSeries.Select(data => Quote(data.SeriesName + " X") + "," + Quote(data.SeriesName + " Y"))));

            var rows = dataSeries.Count == 0 ? 0 : dataSeries.Max(data => data.Count);
            for (var row = 0; row < rows; row++)
            {
                lines.Add(string.Join(",", dataSeries.Select(data => row < data.Count
                    ? Format(data.XValues[row]) + "," + Format(data.YValues[row])
                    : ",")));
            }

            File.WriteAllLines(file, lines, Encoding.UTF8);
        }

        private static string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A header cell holding a comma or quote is quoted, as CSV requires.
        /// </summary>
        private static string Quote(string text)
        {
            return text.IndexOfAny(new[] { ',', '"' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
