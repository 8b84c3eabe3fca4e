using System;
using System.Collections.Generic;
using System.Globalization;

namespace Melvitia.Record.RecordDataTypes.StatisticsModels
{
    /// <summary>
    /// Statistics table of the analog channels.
    /// </summary>
    public class AnalogStatisticsCommon
    {
        public string FirstColName { get; set; }
        /// <summary>
        /// Created once; the callers add the rows.
        /// </summary>
        public List<AnalogStatisticsChannel> StatsData { get; } = new List<AnalogStatisticsChannel>();
    }

    /// <summary>
    /// Statistics table of one analog channel, one row per period.
    /// </summary>
    public class AnalogStatisticsChannelPerPeriod : AnalogStatisticsCommon
    {
        public string ChannelName { get; set; }
        /// <summary>
        /// From and To bound the period that the table covers.
        /// </summary>
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Statistics of an analog channel.
    /// </summary>
    public class AnalogStatisticsChannel
    {
        public string Name { get; set; }
        /// <summary>All samples are errors: the values mean nothing.</summary>
        public bool IsOnlyError { get; }
        /// <summary>
        /// Stored as given and shown even when IsOnlyError is set.
        /// </summary>
        public uint Count { get; }

        // isError and sampRateChanged are passed by the callers; nothing shows them.
        public AnalogStatisticsChannel(string name, byte quantityDecs, bool isError, bool isOnlyError, bool sampRateChanged,
            uint count, double min, double max, double avg, double mkt, double std)
        {
            // For example, quantityDecs 2 gives "F2", which shows 3.14159 as "3.14" (or "3,14",
            // depending on the culture).
            string format = "F" + quantityDecs;
            // A channel with no valid sample shows "---", as the exports and reports write it.
            string ToText(double value) => isOnlyError ? "---" : value.ToString(format, CultureInfo.CurrentCulture);
            Name = name;
            IsOnlyError = isOnlyError;
            Count = count;
            MinValueToString = ToText(min);
            MaxValueToString = ToText(max);
            AvgValueToString = ToText(avg);
            MKTValueToString = ToText(mkt);
            StdValueToString = ToText(std);
        }

        /// <summary>The values with the channel's decimals.</summary>
        public string MinValueToString { get; }
        public string MaxValueToString { get; }
        public string AvgValueToString { get; }
        public string MKTValueToString { get; }
        public string StdValueToString { get; }
    }
}
