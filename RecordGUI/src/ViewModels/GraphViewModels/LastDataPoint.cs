/*
 * Holds one mutable time/value pair; the parameterless constructor marks it unset with
 * DateTime.MinValue and NaN, and Update overwrites both fields together.
 */
using System;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
    public class LastDataPoint
    {
        public DateTime Time { get; set; }
        public double Value { get; set; }

        public LastDataPoint()
        {
            Time = DateTime.MinValue;
            Value = double.NaN;
        }

        public LastDataPoint(DateTime t, double v)
        {
            Time = t;
            Value = v;
        }

        public void Update(DateTime t, double v)
        {
            Time = t;
            Value = v;
        }
    }
}
