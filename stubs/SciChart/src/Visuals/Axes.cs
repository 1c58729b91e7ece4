// Stand-in for SciChart.Charting.Visuals.Axes (AxisBase, NumericAxis, LogarithmicNumericAxis,
// AxisAlignment) of the SciChart library: the axes that a view places on a SciChartSurface, with
// the properties that the views bind. An axis takes the surface's DataContext.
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
            nameof(AxisTitle), typeof(string), typeof(AxisBase));

        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register(
            nameof(VisibleRange), typeof(IRange), typeof(AxisBase));

        public static readonly DependencyProperty AxisAlignmentProperty = DependencyProperty.Register(
            nameof(AxisAlignment), typeof(AxisAlignment), typeof(AxisBase));

        public static readonly DependencyProperty FlipCoordinatesProperty = DependencyProperty.Register(
            nameof(FlipCoordinates), typeof(bool), typeof(AxisBase));

        public string AxisTitle
        {
            get { return (string)GetValue(AxisTitleProperty); }
            set { SetValue(AxisTitleProperty, value); }
        }

        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        public AxisAlignment AxisAlignment
        {
            get { return (AxisAlignment)GetValue(AxisAlignmentProperty); }
            set { SetValue(AxisAlignmentProperty, value); }
        }

        public bool FlipCoordinates
        {
            get { return (bool)GetValue(FlipCoordinatesProperty); }
            set { SetValue(FlipCoordinatesProperty, value); }
        }
    }

    public class NumericAxis : AxisBase
    {
    }

    /// <summary>
    /// Empty here, so this axis acts as a plain AxisBase. SciChart's LogarithmicNumericAxis adds a
    /// LogarithmicBase property and log scaling, and this stub has neither.
    /// </summary>
    public class LogarithmicNumericAxis : AxisBase
    {
    }
}
