// Stand-in for SciChart.Charting.Model.DataSeries (IDataSeries, XyDataSeries) of the SciChart
// library: a named list of X/Y points that a renderable series shows. Free of WPF types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }

        int Count { get; }

        IList XValues { get; }

        IList YValues { get; }

        /// <summary>False (the default) refuses an X smaller than the last one appended.</summary>
        bool AcceptsUnsortedData { get; set; }
    }

    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();

        public string SeriesName { get; set; }

        public bool AcceptsUnsortedData { get; set; }

        public int Count => _xValues.Count;

        public IList<TX> XValues => _xValues;

        public IList<TY> YValues => _yValues;

        IList IDataSeries.XValues => _xValues;

        IList IDataSeries.YValues => _yValues;

        public void Append(TX x, TY y)
        {
            if (!AcceptsUnsortedData && _xValues.Count > 0 && x.CompareTo(_xValues[_xValues.Count - 1]) < 0)
            {
                throw new InvalidOperationException("Data appended to the DataSeries '" + SeriesName
                    + "' is unsorted in X. Set AcceptsUnsortedData to allow this.");
            }
            _xValues.Add(x);
            _yValues.Add(y);
        }
    }

    /// <summary>X and Y of the same type.</summary>
    public class XyDataSeries<T> : XyDataSeries<T, T>
        where T : IComparable
    {
    }
}
