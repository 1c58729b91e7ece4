// Stand-in for SciChart.Charting.Visuals.PaletteProviders of the SciChart library: a palette
// provider given to a renderable series overrides the colour of its points.
using System.Windows.Media;
using SciChart.Charting.Model.ChartSeries;

namespace SciChart.Charting.Visuals.PaletteProviders
{
    /// <summary>Any palette a renderable series can carry.</summary>
    public interface IPaletteProvider
    {
    }

    /// <summary>
    /// Colours a line point by point: the segment that ends at point <paramref name="index"/>
    /// (X <paramref name="x"/>, Y <paramref name="y"/>) is drawn in the returned colour, or in the
    /// series' own stroke when null is returned.
    /// </summary>
    public interface IStrokePaletteProvider : IPaletteProvider
    {
        Color? OverrideStrokeColor(IRenderableSeriesViewModel series, int index, double x, double y);
    }
}
