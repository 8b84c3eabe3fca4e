using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.RecordCodecs;
using GridBinarySample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.BinarySample;
using GridChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;

namespace Melvitia.Record.RecordDataTypes
{
    /// <summary>
    /// Turns the decoded recording's channels and samples into the table's columns and cells.
    /// </summary>
    public static class ConvertData
    {
        /// <summary>
        /// The column of a codec channel, or null for a channel that is no column.
        /// PropertyNameColumn, ranges and MergeChannels are left to the caller.
        /// </summary>
        public static GridChannel ConvertRecordChannelToGridChannel(RecordCodecs.Channel channel)
        {
            switch (channel.Kind)
            {
                case ChannelKind.Analog:
                    return new AnalogChannel
                    {
                        Description = channel.Description,
                        ExistAlarms = channel.HasAlarms,
                        QuantityName = channel.QuantityName,
                        QuantityUnit = channel.QuantityUnit,
                        QuantityDecs = channel.QuantityDecs,
                        IsAverageValue = channel.IsAverageValue
                    };
                case ChannelKind.Binary:
                    return new BinaryChannel
                    {
                        Description = channel.Description,
                        ExistAlarms = channel.HasAlarms,
                        SignalName = channel.SignalName,
                        StateHTitle = channel.StateHTitle,
                        StateLTitle = channel.StateLTitle
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The cell of a codec value or state sample in its column, or null when the sample does not fit the column.
        /// </summary>
        public static Sample ConvertRecordSampleToGridSample(RecordSample sample, GridChannel column)
        {
            if (sample is AverageValueSample average && column is AnalogChannel averageColumn && averageColumn.IsAverageValue)
            {
                return new AnalogAverageSample(average.Value, average.ValueMin, average.ValueMax, averageColumn.QuantityDecs)
                {
                    ExistAlarms = column.ExistAlarms,
                    Alarm1State = average.Alarm1State,
                    Alarm2State = average.Alarm2State
                };
            }
            if (sample is ValueSample value && column is AnalogChannel analogColumn)
            {
                return new AnalogSample(value.Value, analogColumn.QuantityDecs)
                {
                    ExistAlarms = column.ExistAlarms,
                    Alarm1State = value.Alarm1State,
                    Alarm2State = value.Alarm2State
                };
            }
            if (sample is RecordCodecs.BinarySample binary && column is BinaryChannel binaryColumn)
            {
                return new GridBinarySample(binary.State, binary.State ? binaryColumn.StateHTitle : binaryColumn.StateLTitle)
                {
                    ExistAlarms = column.ExistAlarms,
                    Alarm1State = binary.Alarm1State,
                    Alarm2State = binary.Alarm2State
                };
            }
            return null;
        }
    }
}
