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

    /// <summary>A range of axis values.</summary>
    public abstract class Range<T> : IRange where T : IComparable
    {
        protected Range(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public T Min { get; }
        public T Max { get; }
        public bool IsDefined => Min.CompareTo(Max) <= 0;

        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;
    }

    public class DateRange : Range<DateTime>
    {
        public DateRange(DateTime min, DateTime max) : base(min, max) { }
    }

    /// <summary>A range of numbers; the parameterless one is 0..0.</summary>
    public class DoubleRange : Range<double>
    {
        public DoubleRange() : base(0, 0) { }

        public DoubleRange(double min, double max) : base(min, max) { }
    }
}
