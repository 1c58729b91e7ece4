// Stand-in for the SciChart library's SeriesBinding markup extension: binds
// SciChartSurface.RenderableSeries to a view model's collection of IRenderableSeriesViewModel, as
// in RenderableSeries="{s:SeriesBinding RenderableSeries}" (a plain {Binding} works as well).
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace SciChart.Charting.Visuals
{
    [MarkupExtensionReturnType(typeof(object))]
    public class SeriesBinding : MarkupExtension
    {
        public SeriesBinding()
        {
        }

        public SeriesBinding(string path)
        {
            Path = path;
        }

        /// <summary>Path of the collection on the DataContext.</summary>
        [ConstructorArgument("path")]
        public string Path { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(Path).ProvideValue(serviceProvider);
        }
    }
}
