// Stand-in for SciChart.Charting.Model.ChartSeries (IRenderableSeriesViewModel and the line and
// column series view models) of the SciChart library: how a SciChartSurface bound to a collection
// of these shows each data series.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PaletteProviders;

namespace SciChart.Charting.Model.ChartSeries
{
    public interface IRenderableSeriesViewModel : INotifyPropertyChanged
    {
        IDataSeries DataSeries { get; set; }

        bool IsVisible { get; set; }

        int StrokeThickness { get; set; }

        bool AntiAliasing { get; set; }

        IPaletteProvider PaletteProvider { get; set; }
    }

    public abstract class BaseRenderableSeriesViewModel : IRenderableSeriesViewModel
    {
        private IDataSeries _dataSeries;
        private bool _isVisible = true;
        // Stroke is kept out of the interface and its colour is held as object, so these classes
        // load where PresentationCore is missing (view-model tests under Mono) as long as Stroke
        // itself is not touched.
        private object _stroke;
        private int _strokeThickness = 1;
        private bool _antiAliasing = true;
        private IPaletteProvider _paletteProvider;

        public event PropertyChangedEventHandler PropertyChanged;

        public IDataSeries DataSeries
        {
            get { return _dataSeries; }
            set { Set(ref _dataSeries, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value); }
        }

        /// <summary>Line colour; null leaves the surface's default colour for the series.</summary>
        public Color? Stroke
        {
            get { return (Color?)_stroke; }
            set { Set(ref _stroke, value); }
        }

        public int StrokeThickness
        {
            get { return _strokeThickness; }
            set { Set(ref _strokeThickness, value); }
        }

        public bool AntiAliasing
        {
            get { return _antiAliasing; }
            set { Set(ref _antiAliasing, value); }
        }

        public IPaletteProvider PaletteProvider
        {
            get { return _paletteProvider; }
            set { Set(ref _paletteProvider, value); }
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>Drawn as a polyline through the points.</summary>
    public class LineRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
    }

    /// <summary>Drawn as one column per point, from ZeroLineY up (or down) to Y.</summary>
    public class ColumnRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
        private double _zeroLineY;

        public double ZeroLineY
        {
            get { return _zeroLineY; }
            set { Set(ref _zeroLineY, value); }
        }
    }
}
