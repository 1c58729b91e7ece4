// Stand-in for SciChart.Charting.Visuals.Annotations of the SciChart library: a vertical line (a
// cursor) drawn across the chart at an X value. It takes the surface's DataContext, so X1 and
// Visibility can be bound.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace SciChart.Charting.Visuals.Annotations
{
    public abstract class AnnotationBase : FrameworkElement
    {
        public static readonly DependencyProperty X1Property = DependencyProperty.Register(
            nameof(X1), typeof(object), typeof(AnnotationBase), new PropertyMetadata(null, OnAnnotationChanged));

        internal SciChartSurface ParentSurface { get; set; }

        /// <summary>X position: a number, or text that parses as one in the current culture.</summary>
        public object X1
        {
            get { return GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        protected static void OnAnnotationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AnnotationBase)d).ParentSurface?.InvalidateChart();
        }

        static AnnotationBase()
        {
            VisibilityProperty.OverrideMetadata(typeof(AnnotationBase), new FrameworkPropertyMetadata(Visibility.Visible, OnAnnotationChanged));
        }
    }

    public class VerticalLineAnnotation : AnnotationBase
    {
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(VerticalLineAnnotation), new PropertyMetadata(Brushes.Black, OnAnnotationChanged));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(VerticalLineAnnotation), new PropertyMetadata(1.0, OnAnnotationChanged));

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
    }

    public class AnnotationCollection : ObservableCollection<AnnotationBase>
    {
    }
}
