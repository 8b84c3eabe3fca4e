using System;
using System.Collections.Generic;

namespace Melvitia.Record.RecordDataTypes.StatisticsModels
{
    /// <summary>
    /// Statistics table of the binary channels.
    /// </summary>
    public class BinaryStatisticsCommon
    {
        public string FirstColName { get; set; }
        public List<BinaryStatisticsChannel> StatsData { get; } = new List<BinaryStatisticsChannel>();
    }

    /// <summary>
    /// Statistics table of one binary channel, one row per period.
    /// </summary>
    public class BinaryStatisticsChannelPerPeriod : BinaryStatisticsCommon
    {
        public string ChannelName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Statistics of a binary channel: time in each state and number of changes.
    /// </summary>
    public class BinaryStatisticsChannel
    {
        public string Name { get; set; }
        public string OnDescription { get; }
        public string OffDescription { get; }
        /// <summary>
        /// ushort counts: the callers must keep them at or below 65535.
        /// </summary>
        public ushort CountChangesToOn { get; }
        public ushort CountChangesToOff { get; }
        public ushort CountOfInterupt { get; }

        /// <summary>
        /// The channel has no state sample.
        /// </summary>
        public bool IsOnlyError => CountChangesToOn == 0 && CountChangesToOff == 0;

        public BinaryStatisticsChannel(string name, string onDescription, string offDescription,
            TimeSpan onDuring, TimeSpan offDuring, TimeSpan interruptDuring,
            ushort countChangesToOn, ushort countChangesToOff, ushort countOfInterrupt)
        {
            Name = name;
            OnDescription = onDescription;
            OffDescription = offDescription;
            // Each duration is formatted once here; the raw TimeSpans are not kept.
            OnDuringToString = onDuring.ToString(DuringFormat);
            OffDuringToString = offDuring.ToString(DuringFormat);
            InteruptDuringToString = interruptDuring.ToString(DuringFormat);
            CountChangesToOn = countChangesToOn;
            CountChangesToOff = countChangesToOff;
            CountOfInterupt = countOfInterrupt;
        }

        /// <summary>
        /// Days, then hours, minutes and seconds: 1 day 2 h 3 min 4 s gives "1.02:03:04". Days are
        /// not padded. A custom TimeSpan format writes no sign for a negative span.
        /// </summary>
        private const string DuringFormat = @"d\.hh\:mm\:ss";

        /// <summary>The times in each state.</summary>
        public string OnDuringToString { get; }
        public string OffDuringToString { get; }
        public string InteruptDuringToString { get; }
    }
}
