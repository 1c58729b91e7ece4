// Stand-in for SciChart.Charting.Visuals.Annotations of the SciChart library: a vertical line (a
// cursor) that a view places on a SciChartSurface at an X value. It takes the surface's
// DataContext, so X1 and Visibility can be bound.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace SciChart.Charting.Visuals.Annotations
{
    public abstract class AnnotationBase : FrameworkElement
    {
        public static readonly DependencyProperty X1Property = DependencyProperty.Register(
            nameof(X1), typeof(object), typeof(AnnotationBase));

        public object X1
        {
            get { return GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }
    }

    public class VerticalLineAnnotation : AnnotationBase
    {
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(VerticalLineAnnotation));

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }
    }

    public class AnnotationCollection : ObservableCollection<AnnotationBase>
    {
    }
}
