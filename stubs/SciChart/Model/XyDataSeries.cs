// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System;
using System.Collections.Generic;

namespace Abt.Controls.SciChart.Model.DataSeries
{
    /// <summary>The points of one line.</summary>
    public interface IDataSeries
    {
        string SeriesName { get; set; }
        int Count { get; }
        /// <summary>The largest X, or the default X (DateTime.MinValue for dates) when empty.</summary>
        IComparable XMax { get; }
        /// <summary>The last Y appended, or null when empty.</summary>
        IComparable LatestYValue { get; }
    }

    /// <summary>X/Y points in the order appended; NaN Y marks a gap.</summary>
    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> xValues = new List<TX>();
        private readonly List<TY> yValues = new List<TY>();
        private TX xMax;

        public string SeriesName { get; set; }

        public int Count => xValues.Count;

        public IComparable XMax => xMax;

        public IComparable LatestYValue => yValues.Count == 0 ? null : (IComparable)yValues[yValues.Count - 1];

        public void Append(TX x, TY y)
        {
            if (xValues.Count == 0 || x.CompareTo(xMax) > 0)
            {
                xMax = x;
            }
            xValues.Add(x);
            yValues.Add(y);
        }

        public void Clear()
        {
            xValues.Clear();
            yValues.Clear();
            xMax = default(TX);
        }
    }
}
