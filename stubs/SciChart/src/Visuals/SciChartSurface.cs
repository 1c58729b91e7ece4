// Stand-in for SciChart.Charting.Visuals.SciChartSurface of the SciChart library, a chart renderer:
// a plain control that holds the series, axes and annotations that a view places on it. It draws
// nothing; its axes and annotations take its DataContext, so their properties can be bound.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;

namespace SciChart.Charting.Visuals
{
    public class SciChartSurface : Control
    {
        public static readonly DependencyProperty RenderableSeriesProperty = DependencyProperty.Register(
            nameof(RenderableSeries), typeof(IEnumerable), typeof(SciChartSurface));

        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
            nameof(XAxis), typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, OnAxisChanged));

        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(
            nameof(YAxis), typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, OnAxisChanged));

        public SciChartSurface()
        {
            Annotations = new AnnotationCollection();
            Annotations.CollectionChanged += OnAnnotationsChanged;
        }

        /// <summary>The IRenderableSeriesViewModel items, bound to a view model's collection.</summary>
        public IEnumerable RenderableSeries
        {
            get { return (IEnumerable)GetValue(RenderableSeriesProperty); }
            set { SetValue(RenderableSeriesProperty, value); }
        }

        /// <summary>
        /// Only one XAxis and one YAxis exist here. SciChart's surface also offers XAxes and YAxes
        /// collections for several axes, which this stub lacks.
        /// </summary>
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

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue != null) surface.RemoveLogicalChild(e.OldValue);
            if (e.NewValue != null) surface.AddLogicalChild(e.NewValue);
        }

        private void OnAnnotationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var annotation in e.OldItems ?? new object[0]) RemoveLogicalChild(annotation);
            foreach (var annotation in e.NewItems ?? new object[0]) AddLogicalChild(annotation);
        }
    }
}
