// Stand-in for SciChart.Data.Model.IRange / DoubleRange of the SciChart library: the visible range
// of an axis. A range whose Max is not above its Min leaves the axis to fit the data.
using System;
using System.ComponentModel;

namespace SciChart.Data.Model
{
    public interface IRange : INotifyPropertyChanged
    {
        IComparable Min { get; set; }

        IComparable Max { get; set; }

        /// <summary>Sets both bounds and returns this range.</summary>
        IRange SetMinMax(double min, double max);
    }

    public class DoubleRange : IRange
    {
        private double _min;
        private double _max;

        public DoubleRange()
        {
        }

        public DoubleRange(double min, double max)
        {
            _min = min;
            _max = max;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double Min
        {
            get { return _min; }
            set { _min = value; OnPropertyChanged(nameof(Min)); }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; OnPropertyChanged(nameof(Max)); }
        }

        IComparable IRange.Min
        {
            get { return Min; }
            set { Min = Convert.ToDouble(value); }
        }

        IComparable IRange.Max
        {
            get { return Max; }
            set { Max = Convert.ToDouble(value); }
        }

        public IRange SetMinMax(double min, double max)
        {
            Min = min;
            Max = max;
            return this;
        }

        public override string ToString() => "(" + _min + ", " + _max + ")";

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
