// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System;

namespace Abt.Controls.SciChart
{
    /// <summary>A range of axis values with untyped bounds.</summary>
    public interface IRange
    {
        IComparable Min { get; }
        IComparable Max { get; }
        bool IsDefined { get; }
    }

    /// <summary>A range of dates.</summary>
    public class DateRange : IRange
    {
        public DateRange() { }

        public DateRange(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }

        public DateTime Min { get; }
        public DateTime Max { get; }
        public bool IsDefined => Min <= Max;

        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;
    }

    /// <summary>A range of numbers; the parameterless one is 0..0.</summary>
    public class DoubleRange : IRange
    {
        public DoubleRange() { }

        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }
        public double Max { get; }
        public bool IsDefined => !double.IsNaN(Min) && !double.IsNaN(Max) && Min <= Max;

        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;
    }
}
