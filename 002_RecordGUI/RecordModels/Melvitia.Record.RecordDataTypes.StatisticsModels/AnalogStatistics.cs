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
        public List<AnalogStatisticsChannel> StatsData { get; } = new List<AnalogStatisticsChannel>();
    }

    /// <summary>
    /// Statistics table of one analog channel, one row per period.
    /// </summary>
    public class AnalogStatisticsChannelPerPeriod : AnalogStatisticsCommon
    {
        public string ChannelName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Statistics of an analog channel.
    /// </summary>
    public class AnalogStatisticsChannel
    {
        public string Name { get; set; }
        public byte QuantityDecs { get; }
        /// <summary>Some samples are errors.</summary>
        public bool IsError { get; }
        /// <summary>All samples are errors: the values mean nothing.</summary>
        public bool IsOnlyError { get; }
        /// <summary>The sampling interval changed.</summary>
        public bool SampRateChanged { get; }
        public uint Count { get; }
        public double MinValue { get; }
        public double MaxValue { get; }
        public double AvgValue { get; }
        public double MKTValue { get; }
        public double StdValue { get; }

        public AnalogStatisticsChannel(string name, byte quantityDecs, bool isError, bool isOnlyError, bool sampRateChanged,
            uint count, double min, double max, double avg, double mkt, double std)
        {
            Name = name;
            QuantityDecs = quantityDecs;
            IsError = isError;
            IsOnlyError = isOnlyError;
            SampRateChanged = sampRateChanged;
            Count = count;
            MinValue = min;
            MaxValue = max;
            AvgValue = avg;
            MKTValue = mkt;
            StdValue = std;
        }

        public string MinValueToString => ValueToString(MinValue);
        public string MaxValueToString => ValueToString(MaxValue);
        public string AvgValueToString => ValueToString(AvgValue);
        public string MKTValueToString => ValueToString(MKTValue);
        public string StdValueToString => ValueToString(StdValue);

        private string ValueToString(double value)
        {
            return value.ToString("F" + QuantityDecs, CultureInfo.CurrentCulture);
        }
    }
}
