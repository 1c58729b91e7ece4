// Stand-in for SciChart.Charting.Visuals.Axes (AxisBase, NumericAxis, LogarithmicNumericAxis,
// AxisAlignment) of the SciChart library: the axes a SciChartSurface maps its series with. An axis
// takes the surface's DataContext, so its properties can be bound.
using System;
using System.ComponentModel;
using System.Windows;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes
{
    public enum AxisAlignment
    {
        Default,
        Left,
        Top,
        Right,
        Bottom
    }

    public abstract class AxisBase : FrameworkElement
    {
        public static readonly DependencyProperty AxisTitleProperty = DependencyProperty.Register(
            nameof(AxisTitle), typeof(string), typeof(AxisBase), new PropertyMetadata(null, OnAxisChanged));

        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register(
            nameof(VisibleRange), typeof(IRange), typeof(AxisBase), new PropertyMetadata(null, OnVisibleRangeChanged));

        public static readonly DependencyProperty AxisAlignmentProperty = DependencyProperty.Register(
            nameof(AxisAlignment), typeof(AxisAlignment), typeof(AxisBase), new PropertyMetadata(AxisAlignment.Default, OnAxisChanged));

        public static readonly DependencyProperty FlipCoordinatesProperty = DependencyProperty.Register(
            nameof(FlipCoordinates), typeof(bool), typeof(AxisBase), new PropertyMetadata(false, OnAxisChanged));

        /// <summary>The surface showing this axis; it is redrawn when the axis changes.</summary>
        internal SciChartSurface ParentSurface { get; set; }

        public string AxisTitle
        {
            get { return (string)GetValue(AxisTitleProperty); }
            set { SetValue(AxisTitleProperty, value); }
        }

        /// <summary>Shown range; null, or a Max not above Min, fits the axis to the data.</summary>
        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        /// <summary>Side the axis is drawn on; Default is bottom for an X axis, left for a Y axis.</summary>
        public AxisAlignment AxisAlignment
        {
            get { return (AxisAlignment)GetValue(AxisAlignmentProperty); }
            set { SetValue(AxisAlignmentProperty, value); }
        }

        /// <summary>Runs the axis the other way (an X axis right to left, a Y axis top to bottom).</summary>
        public bool FlipCoordinates
        {
            get { return (bool)GetValue(FlipCoordinatesProperty); }
            set { SetValue(FlipCoordinatesProperty, value); }
        }

        /// <summary>Position of <paramref name="value"/> on the axis' linear scale.</summary>
        internal abstract double Transform(double value);

        /// <summary>Value at a position of the axis' linear scale.</summary>
        internal abstract double InverseTransform(double position);

        /// <summary>Whether the value can be shown on this axis at all.</summary>
        internal virtual bool CanShow(double value) => !double.IsNaN(value) && !double.IsInfinity(value);

        /// <summary>The values between min and max that get a tick and a label.</summary>
        internal abstract double[] GetTicks(double min, double max);

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AxisBase)d).ParentSurface?.InvalidateChart();
        }

        private static void OnVisibleRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (AxisBase)d;
            if (e.OldValue is INotifyPropertyChanged oldRange) oldRange.PropertyChanged -= axis.OnRangePropertyChanged;
            if (e.NewValue is INotifyPropertyChanged newRange) newRange.PropertyChanged += axis.OnRangePropertyChanged;
            axis.ParentSurface?.InvalidateChart();
        }

        private void OnRangePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ParentSurface?.InvalidateChart();
        }
    }

    public class NumericAxis : AxisBase
    {
        internal override double Transform(double value) => value;

        internal override double InverseTransform(double position) => position;

        internal override double[] GetTicks(double min, double max)
        {
            // About five ticks on a 1-2-5 step.
            var rough = (max - min) / 5;
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            var step = magnitude * (rough / magnitude >= 5 ? 10 : rough / magnitude >= 2 ? 5 : rough / magnitude >= 1 ? 2 : 1);
            var ticks = new System.Collections.Generic.List<double>();
            for (var tick = Math.Ceiling(min / step) * step; tick <= max + step * 1e-9 && ticks.Count < 50; tick += step)
                ticks.Add(Math.Abs(tick) < step * 1e-9 ? 0 : tick);
            return ticks.ToArray();
        }
    }

    public class LogarithmicNumericAxis : AxisBase
    {
        public static readonly DependencyProperty LogarithmicBaseProperty = DependencyProperty.Register(
            nameof(LogarithmicBase), typeof(double), typeof(LogarithmicNumericAxis), new PropertyMetadata(10.0, OnLogBaseChanged));

        public double LogarithmicBase
        {
            get { return (double)GetValue(LogarithmicBaseProperty); }
            set { SetValue(LogarithmicBaseProperty, value); }
        }

        internal override double Transform(double value) => Math.Log(value, LogarithmicBase);

        internal override double InverseTransform(double position) => Math.Pow(LogarithmicBase, position);

        /// <summary>Zero and negative values have no place on a logarithmic axis.</summary>
        internal override bool CanShow(double value) => base.CanShow(value) && value > 0;

        internal override double[] GetTicks(double min, double max)
        {
            // One tick per power of the base.
            var ticks = new System.Collections.Generic.List<double>();
            for (var power = Math.Ceiling(Transform(min) - 1e-9); power <= Transform(max) + 1e-9 && ticks.Count < 50; power++)
                ticks.Add(InverseTransform(power));
            return ticks.ToArray();
        }

        private static void OnLogBaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AxisBase)d).ParentSurface?.InvalidateChart();
        }
    }
}
