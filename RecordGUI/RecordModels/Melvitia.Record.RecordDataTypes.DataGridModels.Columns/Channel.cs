using System.Collections.Generic;
using System.Linq;
using Melvitia.Types;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Column of a channel: its samples come from the codec channels in MergeChannels,
    /// in the periods added by AddDateTimeRange.
    /// </summary>
    public abstract class Channel : ColumnDataGrid
    {
        /// <summary>
        /// Periods are kept in the order added and are not merged; overlapping or repeated periods
        /// are allowed.
        /// </summary>
        private readonly List<DateTimeRange> ranges = new List<DateTimeRange>();

        /// <summary>
        /// The list starts empty and is filled by the caller.
        /// </summary>
        public List<int> MergeChannels { get; } = new List<int>();

        public string Description { get; set; }

        /// <summary>
        /// Alarm limits are configured for this channel.
        /// </summary>
        public bool ExistAlarms { get; set; }

        /// <summary>
        /// Adds a period in which the column has data.
        /// </summary>
        public void AddDateTimeRange(DateTimeRange range)
        {
            ranges.Add(range);
        }

        /// <summary>
        /// True when the column has data in the range (bounds included).
        /// </summary>
        public bool IsIntersectionRange(DateTimeRange range)
        {
            // Bounds count as overlapping, so [10:00, 11:00] and [11:00, 12:00] intersect. With no
            // periods added this is always false.
            return ranges.Any(r => r.From <= range.To && range.From <= r.To);
        }

        public override string ToString()
        {
            return Description;
        }
    }

    public class AnalogChannel : Channel
    {
        public string QuantityName { get; set; }
        public string QuantityUnit { get; set; }
        public byte QuantityDecs { get; set; }

        /// <summary>
        /// The samples are averages with minimum and maximum (AnalogAverageSample).
        /// </summary>
        public bool IsAverageValue { get; set; }

        public override string ToString()
        {
            // The unit is added in brackets only when it is set, e.g. "T1 [°C]"; a null or empty
            // unit shows the description alone.
            return string.IsNullOrEmpty(QuantityUnit) ? Description : $"{Description} [{QuantityUnit}]";
        }
    }

    public class BinaryChannel : Channel
    {
        public string SignalName { get; set; }
        public string StateHTitle { get; set; }
        public string StateLTitle { get; set; }
    }

    /// <summary>
    /// Column that is not a measured channel; kept by every filter, left out of charts, statistics and reports.
    /// </summary>
    public abstract class SpecialChannel : Channel
    {
    }

    /// <summary>
    /// Interruptions of the recording (RSLogger).
    /// </summary>
    public class InterruptChannel : SpecialChannel
    {
        public InterruptChannel()
        {
            // Special channels have no codec channel to take a description from, so each one sets
            // its fixed header text here.
            Description = "Interruptions";
        }
    }

    /// <summary>
    /// Alarm and system states of a Multilogger.
    /// </summary>
    public class MultiloggerSpecialChannel : SpecialChannel
    {
        public MultiloggerSpecialChannel()
        {
            Description = "Alarms";
        }
    }

    /// <summary>
    /// Alarm, system and modem states of a ULogger.
    /// </summary>
    public class ULoggerSpecialChannel : SpecialChannel
    {
        public ULoggerSpecialChannel()
        {
            Description = "Alarms";
        }
    }
}
