// Stand-in for SciChart.Charting.Visuals.SciChartSurface of the SciChart library: a plain chart
// control. It draws its visible renderable series (lines as polylines, columns as bars) on its X and
// Y axes, with tick labels, axis titles, the chart title and vertical line annotations; nothing else
// (no zooming, legends or point markers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PaletteProviders;

namespace SciChart.Charting.Visuals
{
    public class SciChartSurface : Control
    {
        public static readonly DependencyProperty RenderableSeriesProperty = DependencyProperty.Register(
            nameof(RenderableSeries), typeof(IEnumerable), typeof(SciChartSurface), new PropertyMetadata(null, OnRenderableSeriesChanged));

        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
            nameof(XAxis), typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, OnAxisChanged));

        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(
            nameof(YAxis), typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, OnAxisChanged));

        public static readonly DependencyProperty ChartTitleProperty = DependencyProperty.Register(
            nameof(ChartTitle), typeof(string), typeof(SciChartSurface), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        // Colours of series that set no Stroke, in the order of the series.
        private static readonly Color[] DefaultStrokes =
        {
            Colors.SteelBlue, Colors.DarkOrange, Colors.ForestGreen, Colors.Crimson, Colors.MediumPurple,
            Colors.SaddleBrown, Colors.DeepPink, Colors.Gray, Colors.Olive, Colors.DarkCyan
        };

        private readonly List<IRenderableSeriesViewModel> _watchedSeries = new List<IRenderableSeriesViewModel>();
        private readonly List<IDataSeries> _watchedData = new List<IDataSeries>();
        private bool _redrawQueued;

        static SciChartSurface()
        {
            BackgroundProperty.OverrideMetadata(typeof(SciChartSurface), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
            ForegroundProperty.OverrideMetadata(typeof(SciChartSurface), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        }

        public SciChartSurface()
        {
            ClipToBounds = true;
            Annotations = new AnnotationCollection();
            Annotations.CollectionChanged += OnAnnotationsChanged;
        }

        /// <summary>
        /// The series to draw: IRenderableSeriesViewModel items, usually bound to a view model's
        /// collection ({Binding ...} or {s:SeriesBinding ...}).
        /// </summary>
        public IEnumerable RenderableSeries
        {
            get { return (IEnumerable)GetValue(RenderableSeriesProperty); }
            set { SetValue(RenderableSeriesProperty, value); }
        }

        public AxisBase XAxis
        {
            get { return (AxisBase)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        public AxisBase YAxis
        {
            get { return (AxisBase)GetValue(YAxisProperty); }
            set { SetValue(YAxisProperty, value); }
        }

        public string ChartTitle
        {
            get { return (string)GetValue(ChartTitleProperty); }
            set { SetValue(ChartTitleProperty, value); }
        }

        public AnnotationCollection Annotations { get; }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                if (XAxis != null) children.Add(XAxis);
                if (YAxis != null) children.Add(YAxis);
                children.AddRange(Annotations);
                return children.GetEnumerator();
            }
        }

        /// <summary>Redraws the chart; may be called from any thread.</summary>
        internal void InvalidateChart()
        {
            if (_redrawQueued) return;
            _redrawQueued = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                _redrawQueued = false;
                InvalidateVisual();
            }));
        }

        #region Watching what is drawn

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue is AxisBase oldAxis)
            {
                oldAxis.ParentSurface = null;
                surface.RemoveLogicalChild(oldAxis);
            }
            if (e.NewValue is AxisBase newAxis)
            {
                surface.AddLogicalChild(newAxis);
                newAxis.ParentSurface = surface;
            }
            surface.InvalidateChart();
        }

        private void OnAnnotationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (AnnotationBase annotation in e.OldItems)
                {
                    annotation.ParentSurface = null;
                    RemoveLogicalChild(annotation);
                }
            }
            if (e.NewItems != null)
            {
                foreach (AnnotationBase annotation in e.NewItems)
                {
                    AddLogicalChild(annotation);
                    annotation.ParentSurface = this;
                }
            }
            InvalidateChart();
        }

        private static void OnRenderableSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= surface.OnSeriesCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newCollection) newCollection.CollectionChanged += surface.OnSeriesCollectionChanged;
            surface.WatchSeries();
        }

        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection may be filled from another thread.
            Dispatcher.BeginInvoke(new Action(WatchSeries));
        }

        /// <summary>Follows the property and data changes of the series now bound.</summary>
        private void WatchSeries()
        {
            foreach (var series in _watchedSeries) series.PropertyChanged -= OnSeriesPropertyChanged;
            foreach (var data in _watchedData) data.DataSeriesChanged -= OnDataSeriesChanged;
            _watchedSeries.Clear();
            _watchedData.Clear();

            _watchedSeries.AddRange(RenderableSeries?.OfType<IRenderableSeriesViewModel>().ToList() ?? new List<IRenderableSeriesViewModel>());
            foreach (var series in _watchedSeries)
            {
                series.PropertyChanged += OnSeriesPropertyChanged;
                if (series.DataSeries != null)
                {
                    series.DataSeries.DataSeriesChanged += OnDataSeriesChanged;
                    _watchedData.Add(series.DataSeries);
                }
            }
            InvalidateChart();
        }

        private void OnSeriesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRenderableSeriesViewModel.DataSeries))
                Dispatcher.BeginInvoke(new Action(WatchSeries));
            else
                InvalidateChart();
        }

        private void OnDataSeriesChanged(object sender, EventArgs e) => InvalidateChart();

        #endregion

        #region Drawing

        protected override void OnRender(DrawingContext dc)
        {
            var size = new Rect(RenderSize);
            dc.DrawRectangle(Background, null, size);
            if (size.Width < 40 || size.Height < 40) return;

            var xAxis = XAxis ?? new NumericAxis();
            var yAxis = YAxis ?? new NumericAxis();
            var series = (RenderableSeries?.OfType<IRenderableSeriesViewModel>() ?? Enumerable.Empty<IRenderableSeriesViewModel>()).ToList();
            var visible = series.Where(s => s.IsVisible && s.DataSeries != null).ToList();

            var xTop = xAxis.AxisAlignment == AxisAlignment.Top;
            var yRight = yAxis.AxisAlignment == AxisAlignment.Right;
            var titleHeight = string.IsNullOrEmpty(ChartTitle) ? 0 : 22;
            const double labelSpace = 38, sideSpace = 62, margin = 12;
            var plot = new Rect(
                new Point(yRight ? margin : sideSpace, titleHeight + (xTop ? labelSpace : margin)),
                new Point(size.Width - (yRight ? sideSpace : margin), size.Height - (xTop ? margin : labelSpace)));
            if (plot.Width < 10 || plot.Height < 10) return;

            var xRange = GetRange(xAxis, visible, true);
            var yRange = GetRange(yAxis, visible, false);
            if (xRange == null || yRange == null) return;
            var map = new Mapper(plot, xAxis, xRange.Item1, xRange.Item2, yAxis, yRange.Item1, yRange.Item2);

            var foreground = Foreground ?? Brushes.Black;
            var gridPen = new Pen(new SolidColorBrush(Color.FromArgb(40, 0, 0, 0)), 1);
            var axisPen = new Pen(foreground, 1);
            var pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;

            // Ticks, grid lines and labels of both axes.
            foreach (var tick in Ticks(xAxis, xRange))
            {
                var x = map.X(tick);
                dc.DrawLine(gridPen, new Point(x, plot.Top), new Point(x, plot.Bottom));
                var label = Text(FormatTick(tick), 11, foreground, pixelsPerDip);
                dc.DrawText(label, new Point(x - label.Width / 2, xTop ? plot.Top - 4 - label.Height : plot.Bottom + 4));
            }
            foreach (var tick in Ticks(yAxis, yRange))
            {
                var y = map.Y(tick);
                dc.DrawLine(gridPen, new Point(plot.Left, y), new Point(plot.Right, y));
                var label = Text(FormatTick(tick), 11, foreground, pixelsPerDip);
                dc.DrawText(label, new Point(yRight ? plot.Right + 4 : plot.Left - 4 - label.Width, y - label.Height / 2));
            }
            dc.DrawRectangle(null, axisPen, plot);

            // Titles.
            if (!string.IsNullOrEmpty(ChartTitle))
            {
                var title = Text(ChartTitle, 14, foreground, pixelsPerDip);
                dc.DrawText(title, new Point((size.Width - title.Width) / 2, 2));
            }
            if (!string.IsNullOrEmpty(xAxis.AxisTitle))
            {
                var title = Text(xAxis.AxisTitle, 12, foreground, pixelsPerDip);
                dc.DrawText(title, new Point(plot.Left + (plot.Width - title.Width) / 2,
                    xTop ? plot.Top - labelSpace + 2 : plot.Bottom + labelSpace - title.Height - 2));
            }
            if (!string.IsNullOrEmpty(yAxis.AxisTitle))
            {
                var title = Text(yAxis.AxisTitle, 12, foreground, pixelsPerDip);
                var centre = new Point(yRight ? plot.Right + sideSpace - title.Height / 2 - 2 : title.Height / 2 + 2, plot.Top + plot.Height / 2);
                dc.PushTransform(new RotateTransform(-90, centre.X, centre.Y));
                dc.DrawText(title, new Point(centre.X - title.Width / 2, centre.Y - title.Height / 2));
                dc.Pop();
            }

            // Series, clipped to the plot area.
            dc.PushClip(new RectangleGeometry(plot));
            for (var i = 0; i < series.Count; i++)
            {
                var s = series[i];
                if (!s.IsVisible || s.DataSeries == null) continue;
                var stroke = (s as BaseRenderableSeriesViewModel)?.Stroke ?? DefaultStrokes[i % DefaultStrokes.Length];
                if (s is ColumnRenderableSeriesViewModel column)
                    DrawColumns(dc, column, stroke, map);
                else
                    DrawLine(dc, s, stroke, map);
            }

            // Vertical line annotations (cursors).
            foreach (var annotation in Annotations.OfType<VerticalLineAnnotation>())
            {
                if (annotation.Visibility != Visibility.Visible || !TryGetDouble(annotation.X1, out var value) || !xAxis.CanShow(value)) continue;
                var x = map.X(value);
                dc.DrawLine(new Pen(annotation.Stroke ?? foreground, annotation.StrokeThickness), new Point(x, plot.Top), new Point(x, plot.Bottom));
            }
            dc.Pop();
        }

        private static void DrawLine(DrawingContext dc, IRenderableSeriesViewModel series, Color stroke, Mapper map)
        {
            var data = series.DataSeries;
            var palette = series.PaletteProvider as IStrokePaletteProvider;
            var pens = new Dictionary<Color, Pen>();
            Pen PenOf(Color color)
            {
                if (!pens.TryGetValue(color, out var pen))
                {
                    pen = new Pen(new SolidColorBrush(color), Math.Max(1, series.StrokeThickness)) { LineJoin = PenLineJoin.Round };
                    pen.Freeze();
                    pens[color] = pen;
                }
                return pen;
            }

            // A run of points in one colour is drawn as one polyline; a point that cannot be shown
            // (e.g. zero on a log axis) breaks the line.
            var run = new List<Point>();
            Color runColor = stroke;
            void Flush()
            {
                if (run.Count > 1)
                {
                    var geometry = new StreamGeometry();
                    using (var context = geometry.Open())
                    {
                        context.BeginFigure(run[0], false, false);
                        context.PolyLineTo(run.Skip(1).ToList(), true, series.AntiAliasing);
                    }
                    geometry.Freeze();
                    dc.DrawGeometry(null, PenOf(runColor), geometry);
                }
                run.Clear();
            }

            var count = Math.Min(data.XValues.Count, data.YValues.Count);
            for (var i = 0; i < count; i++)
            {
                if (!TryGetDouble(data.XValues[i], out var x) || !TryGetDouble(data.YValues[i], out var y) || !map.CanShow(x, y))
                {
                    Flush();
                    continue;
                }
                var point = map.Point(x, y);
                var color = palette?.OverrideStrokeColor(series, i, x, y) ?? stroke;
                if (color != runColor && run.Count > 0)
                {
                    // The segment ending at this point takes this point's colour.
                    var last = run[run.Count - 1];
                    Flush();
                    run.Add(last);
                }
                runColor = color;
                run.Add(point);
            }
            Flush();
        }

        private static void DrawColumns(DrawingContext dc, ColumnRenderableSeriesViewModel series, Color stroke, Mapper map)
        {
            var data = series.DataSeries;
            var points = new List<Tuple<double, double>>();
            var count = Math.Min(data.XValues.Count, data.YValues.Count);
            for (var i = 0; i < count; i++)
            {
                if (TryGetDouble(data.XValues[i], out var x) && TryGetDouble(data.YValues[i], out var y) && map.CanShow(x, y))
                    points.Add(Tuple.Create(map.X(x), map.Y(y)));
            }
            if (points.Count == 0) return;

            // Columns take 60% of the smallest gap between neighbouring X positions.
            var xs = points.Select(p => p.Item1).OrderBy(x => x).ToList();
            var gap = Enumerable.Range(1, xs.Count - 1).Select(i => xs[i] - xs[i - 1]).Where(d => d > 0.5).DefaultIfEmpty(30).Min();
            var width = Math.Max(1, gap * 0.6);
            var zero = map.CanShowY(series.ZeroLineY) ? map.Y(series.ZeroLineY) : map.Plot.Bottom;
            var brush = new SolidColorBrush(Color.FromArgb(160, stroke.R, stroke.G, stroke.B));
            var pen = new Pen(new SolidColorBrush(stroke), Math.Max(1, series.StrokeThickness));
            foreach (var point in points)
            {
                dc.DrawRectangle(brush, pen, new Rect(new Point(point.Item1 - width / 2, zero), new Point(point.Item1 + width / 2, point.Item2)));
            }
        }

        /// <summary>
        /// The axis' VisibleRange when it has one, else the extent of the visible data (with a
        /// margin on the Y axis); null when nothing can be shown.
        /// </summary>
        private static Tuple<double, double> GetRange(AxisBase axis, List<IRenderableSeriesViewModel> series, bool isX)
        {
            if (axis.VisibleRange != null && TryGetDouble(axis.VisibleRange.Min, out var min) && TryGetDouble(axis.VisibleRange.Max, out var max)
                && max > min && axis.CanShow(min) && axis.CanShow(max))
                return Tuple.Create(min, max);

            var values = new List<double>();
            foreach (var s in series)
            {
                foreach (var value in isX ? s.DataSeries.XValues : s.DataSeries.YValues)
                {
                    if (TryGetDouble(value, out var v) && axis.CanShow(v)) values.Add(v);
                }
                if (!isX && s is ColumnRenderableSeriesViewModel column && axis.CanShow(column.ZeroLineY))
                    values.Add(column.ZeroLineY);
            }
            if (values.Count == 0)
                return axis.CanShow(0) ? Tuple.Create(0.0, 1.0) : Tuple.Create(1.0, 10.0);

            double low = axis.Transform(values.Min()), high = axis.Transform(values.Max());
            if (high - low < 1e-12)
            {
                low -= 1;
                high += 1;
            }
            else if (!isX)
            {
                var pad = (high - low) * 0.05;
                low -= pad;
                high += pad;
            }
            return Tuple.Create(axis.InverseTransform(low), axis.InverseTransform(high));
        }

        private static bool TryGetDouble(object value, out double result)
        {
            result = double.NaN;
            if (value == null) return false;
            if (value is string text)
                return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result);
            try
            {
                result = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return false;
            }
            return !double.IsNaN(result) && !double.IsInfinity(result);
        }

        /// <summary>The axis' ticks in the range, or its two ends when no tick falls inside.</summary>
        private static double[] Ticks(AxisBase axis, Tuple<double, double> range)
        {
            var ticks = axis.GetTicks(range.Item1, range.Item2);
            return ticks.Length > 0 ? ticks : new[] { range.Item1, range.Item2 };
        }

        private static string FormatTick(double value) => value.ToString("G5", CultureInfo.CurrentCulture);

        private static FormattedText Text(string text, double size, Brush brush, double pixelsPerDip)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), size, brush, pixelsPerDip);
        }

        /// <summary>Maps data values to points of the plot area through both axes.</summary>
        private class Mapper
        {
            private readonly AxisBase _xAxis, _yAxis;
            private readonly double _xLow, _xHigh, _yLow, _yHigh;

            public Mapper(Rect plot, AxisBase xAxis, double xMin, double xMax, AxisBase yAxis, double yMin, double yMax)
            {
                Plot = plot;
                _xAxis = xAxis;
                _yAxis = yAxis;
                _xLow = xAxis.Transform(xMin);
                _xHigh = xAxis.Transform(xMax);
                _yLow = yAxis.Transform(yMin);
                _yHigh = yAxis.Transform(yMax);
            }

            public Rect Plot { get; }

            public bool CanShow(double x, double y) => _xAxis.CanShow(x) && _yAxis.CanShow(y);

            public bool CanShowY(double y) => _yAxis.CanShow(y);

            public double X(double value)
            {
                var fraction = (_xAxis.Transform(value) - _xLow) / (_xHigh - _xLow);
                if (_xAxis.FlipCoordinates) fraction = 1 - fraction;
                return Plot.Left + fraction * Plot.Width;
            }

            public double Y(double value)
            {
                var fraction = (_yAxis.Transform(value) - _yLow) / (_yHigh - _yLow);
                if (_yAxis.FlipCoordinates) fraction = 1 - fraction;
                return Plot.Bottom - fraction * Plot.Height;
            }

            public Point Point(double x, double y) => new Point(X(x), Y(y));
        }

        #endregion
    }
}
