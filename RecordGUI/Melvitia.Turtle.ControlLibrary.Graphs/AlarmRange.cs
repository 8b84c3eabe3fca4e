using System;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// One boundary of an alarm range on a chart line.
    /// </summary>
    public class AlarmRangePoint
    {
        /// <summary>Time of the boundary; null while not known (an open alarm).</summary>
        public DateTime? X { get; set; }

        /// <summary>Value of the line at the boundary; NaN marks a gap.</summary>
        public double? Y { get; set; }

        /// <summary>The point is in the line's data series.</summary>
        public bool WasDrawn { get; set; }

        /// <summary>The point is a real sample of the line, not an added one.</summary>
        public bool LabelShared { get; set; }

        /// <summary>Nothing is left to do for this point.</summary>
        public bool IsUsed => WasDrawn;
    }

    /// <summary>
    /// A time range in which a channel was in alarm.
    /// </summary>
    public class AlarmRange
    {
        /// <summary>
        /// Both points always exist; an unknown boundary is a point whose X is null.
        /// </summary>
        public AlarmRangePoint StartPoint { get; } = new AlarmRangePoint();
        public AlarmRangePoint EndPoint { get; } = new AlarmRangePoint();

        /// <summary>Both boundary points are in the line's data series.</summary>
        public bool IsUsed => StartPoint.IsUsed && EndPoint.IsUsed;

        /// <summary>
        /// The start time is set here; the end stays open until EndPoint.X is set.
        /// </summary>
        public AlarmRange(DateTime startX)
        {
            StartPoint.X = startX;
        }
    }
}
