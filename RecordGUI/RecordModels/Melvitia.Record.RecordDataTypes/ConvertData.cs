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
            GridChannel column;
            switch (channel.Kind)
            {
                case ChannelKind.Analog:
                    column = new AnalogChannel
                    {
                        QuantityName = channel.QuantityName,
                        QuantityUnit = channel.QuantityUnit,
                        QuantityDecs = channel.QuantityDecs,
                        IsAverageValue = channel.IsAverageValue
                    };
                    break;
                case ChannelKind.Binary:
                    column = new BinaryChannel
                    {
                        SignalName = channel.SignalName,
                        StateHTitle = channel.StateHTitle,
                        StateLTitle = channel.StateLTitle
                    };
                    break;
                default:
                    // System channels and any other kind give null, so callers must skip null.
                    return null;
            }
            // The default case has already returned, so the column is set here for both kinds.
            column.Description = channel.Description;
            column.ExistAlarms = channel.HasAlarms;
            return column;
        }

        /// <summary>
        /// The cell of a codec value or state sample in its column, or null when the sample does not fit the column.
        /// </summary>
        public static Sample ConvertRecordSampleToGridSample(RecordSample sample, GridChannel column)
        {
            SampleWithAlarms cell;
            // An AverageValueSample also matches here, because it derives from ValueSample.
            if (sample is ValueSample value && column is AnalogChannel analogColumn)
            {
                // A cell with min and max is made only when both the sample and the column are
                // averages. An average sample in a plain column shows only its average value.
                cell = value is AverageValueSample average && analogColumn.IsAverageValue
                    ? new AnalogAverageSample(average.Value, average.ValueMin, average.ValueMax, analogColumn.QuantityDecs)
                    : new AnalogSample(value.Value, analogColumn.QuantityDecs);
                cell.Alarm1State = value.Alarm1State;
                cell.Alarm2State = value.Alarm2State;
            }
            else if (sample is RecordCodecs.BinarySample binary && column is BinaryChannel binaryColumn)
            {
                // true shows StateHTitle and false shows StateLTitle.
                cell = new GridBinarySample(binary.State, binary.State ? binaryColumn.StateHTitle : binaryColumn.StateLTitle)
                {
                    Alarm1State = binary.Alarm1State,
                    Alarm2State = binary.Alarm2State
                };
            }
            else
                return null;
            // Taken from the column, not the sample, so it is the same for every cell of the
            // column.
            cell.ExistAlarms = column.ExistAlarms;
            return cell;
        }
    }
}
