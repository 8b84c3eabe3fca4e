using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.RecordCodecs;
using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;

namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    /// <summary>
    /// Filter of the record's table by time range, channels and alarms.
    /// </summary>
    public class FilterModel
    {
        public DateTimeFilterModel DateTimeFilter { get; }
        public List<ChannelFilterModel> Channels { get; }
        public AlarmsFilterModel Alarms { get; }

        /// <summary>
        /// The filter changes the rows or the columns of the table.
        /// </summary>
        public bool IsActive => DateTimeFilter.IsActive || Channels.Any(c => !c.IsSelected) || Alarms.IsAlarmChanged;

        public FilterModel(DateTimeFilterModel dateTimeFilter, List<ChannelFilterModel> channels, AlarmsFilterModel alarms)
        {
            DateTimeFilter = dateTimeFilter;
            Channels = channels;
            Alarms = alarms;
        }

        /// <summary>
        /// Default filter of a record: its whole time range and every channel; in the full version
        /// the special channels start hidden.
        /// </summary>
        public FilterModel(RecordData recordData, Header header, bool isFullVersion)
            : this(new DateTimeFilterModel(recordData.MinDateTime, recordData.MaxDateTime, false),
                  header.Device.Columns.Where(c => !(c is DateTimeColumn))
                      .Select(c => new ChannelFilterModel(c as Channel) { IsSelected = !(c is SpecialChannel) || !isFullVersion }).ToList(),
                  new AlarmsFilterModel())
        {
        }
    }

    public class DateTimeFilterModel
    {
        public DateTime From { get; }
        public DateTime To { get; }

        /// <summary>
        /// The range differs from the record's whole range.
        /// </summary>
        public bool IsActive { get; }

        public DateTimeFilterModel(DateTime from, DateTime to, bool isActive)
        {
            From = from;
            To = to;
            IsActive = isActive;
        }
    }

    /// <summary>
    /// Selection of one column of the table.
    /// </summary>
    public class ChannelFilterModel : ModelBase
    {
        /// <summary>
        /// The column (a channel of the table).
        /// </summary>
        public Channel RecordCodecsChannel { get; }

        /// <summary>
        /// Starts selected, so a new filter shows its column.
        /// </summary>
        private bool isSelected = true;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // Raised on every set, even when the value does not change.
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public ChannelFilterModel(Channel channel)
        {
            RecordCodecsChannel = channel;
        }
    }

    /// <summary>
    /// Alarm filter: when IsAlarmChanged is set, only rows with an alarm or a system state are kept.
    /// </summary>
    public class AlarmsFilterModel : ModelBase
    {
        /// <summary>
        /// False by default, so the default filter keeps every row.
        /// </summary>
        private bool isAlarmChanged;
        public bool IsAlarmChanged
        {
            get { return isAlarmChanged; }
            set
            {
                isAlarmChanged = value;
                OnPropertyChanged(nameof(IsAlarmChanged));
            }
        }
    }
}
