using System.Windows.Media;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.PaletteProviders;

namespace Twilight.Module.Presentation.Providers
{
    /// <summary>
    /// Colours a limit line green below the given frequency (MHz), where the 3 dB / 4 dB rule keeps
    /// the limit from applying, and red from that frequency on, where it applies.
    /// </summary>
    public class GreenRedLimitStrokePalette : IStrokePaletteProvider
    {
        private readonly double _frequency;

        public GreenRedLimitStrokePalette(double frequency)
        {
            _frequency = frequency;
        }

        public Color? OverrideStrokeColor(IRenderableSeriesViewModel series, int index, double x, double y)
        {
            return x < _frequency ? Colors.Green : Colors.Red;
        }
    }
}
