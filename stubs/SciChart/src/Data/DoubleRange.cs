// Stand-in for SciChart.Data.Model.IRange / DoubleRange of the SciChart library: the visible range
// of an axis.
namespace SciChart.Data.Model
{
    public interface IRange
    {
        /// <summary>Sets both bounds and returns this range.</summary>
        IRange SetMinMax(double min, double max);
    }

    public class DoubleRange : IRange
    {
        public DoubleRange()
        {
        }

        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; set; }

        public double Max { get; set; }

        public IRange SetMinMax(double min, double max)
        {
            Min = min;
            Max = max;
            return this;
        }
    }
}
