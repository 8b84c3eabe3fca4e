using System;

namespace Melvitia.Types
{
    /// <summary>
    /// Closed range of time [From, To].
    /// </summary>
    public class DateTimeRange
    {
        public DateTime From { get; }
        public DateTime To { get; }

        /// <summary>
        /// Both ends are inclusive and kept as given, with no check on their order.
        /// </summary>
        public DateTimeRange(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }
    }
}
