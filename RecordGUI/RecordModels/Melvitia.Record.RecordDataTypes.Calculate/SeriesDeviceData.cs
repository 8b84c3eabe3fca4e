/*
 * Builds the table of a series recording in two steps. GetRecordHeader makes the columns:
 * date/time first, then one per physical channel, then a single special column.
 * CreateDataGridSource then fills one row per sample time, placing each sample by the codec ids in
 * the header's MergeChannels lists. The two public classes differ only in the special column they
 * pass and in the modem click callback. The header given to CreateDataGridSource must come from
 * the same record, or its samples find no column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;
using Device = Melvitia.Record.RecordDataTypes.DataGridModels.Device;

namespace Melvitia.Record.RecordDataTypes.Calculate
{
    /// <summary>
    /// Header and rows of the table of a ULogger or Multilogger recording.
    /// </summary>
    public static class CalculateNewSeriesDeviceData
    {
        public static Header GetRecordHeader(RecordData recordData)
        {
            // Any device type other than MULTILOGGER gets the ULogger special column.
            SpecialChannel specialChannel = recordData.GetDeviceType() == DevType.MULTILOGGER
                ? new MultiloggerSpecialChannel()
                : new ULoggerSpecialChannel();
            return SeriesDeviceData.GetRecordHeader(recordData, specialChannel);
        }

        /// <summary>
        /// The callback is passed to every ULogger special cell created for an alarm or modem
        /// sample.
        /// </summary>
        public static List<object[]> CreateDataGridSource(Header header, FilterModel filterData, RecordData recordData, Action<ModemSampleULogger> onModemSampleClicked)
        {
            return SeriesDeviceData.CreateDataGridSource(header, filterData, recordData, onModemSampleClicked);
        }
    }

    /// <summary>
    /// Header and rows of the table of an RSLogger or RShark recording.
    /// </summary>
    public static class CalculateRSLoggerSeriesDeviceData
    {
        public static Header GetRecordHeader(RecordData recordData)
        {
            return SeriesDeviceData.GetRecordHeader(recordData, new InterruptChannel());
        }

        public static List<object[]> CreateDataGridSource(Header header, FilterModel filterData, RecordData recordData)
        {
            // No callback is needed: with an interruption column, the ULogger branch never creates
            // a cell.
            return SeriesDeviceData.CreateDataGridSource(header, filterData, recordData, null);
        }
    }

    internal static class SeriesDeviceData
    {
        /// <summary>
        /// Date/time column, one column per physical channel (the codec channels of all snapshots
        /// with the same kind and number), then the special column.
        /// </summary>
        internal static Header GetRecordHeader(RecordData recordData, SpecialChannel specialChannel)
        {
            // The last device snapshot describes the table's device, while every snapshot's id
            // goes into MergeDevices; an empty Devices list makes Last throw.
            var header = new Header { Device = new Device(recordData.Devices.Last()) };
            header.Device.MergeDevices = recordData.Devices.Select(d => d.Id).ToList();
            header.Device.Columns.Add(new DateTimeColumn());

            // The first and last sample time of each codec channel id; samples of channel 3 at
            // 10:00, 10:05 and 10:02 give the range 10:00 to 10:05.
            var periods = recordData.Samples.GroupBy(s => s.ChannelId)
                .ToDictionary(g => g.Key, g => new DateTimeRange(g.Min(s => s.DateTime), g.Max(s => s.DateTime)));
            // Codec channels with the same Kind and Number form one physical channel across
            // snapshots; the last of them sets the column's type and description.
            foreach (var physicalChannel in recordData.Channels.GroupBy(c => new { c.Kind, c.Number }))
            {
                Channel gridChannel = ConvertData.ConvertRecordChannelToGridChannel(physicalChannel.Last());
                // A channel that the conversion rejects gets no column, so its ids never enter
                // columnOfChannel and its samples are skipped later.
                if (gridChannel == null)
                    continue;
                bool hasData = false;
                foreach (var channel in physicalChannel)
                {
                    gridChannel.MergeChannels.Add(channel.Id);
                    if (periods.TryGetValue(channel.Id, out DateTimeRange period))
                    {
                        gridChannel.AddDateTimeRange(period);
                        hasData = true;
                    }
                }
                // A column without data still belongs to the whole record.
                if (!hasData)
                    gridChannel.AddDateTimeRange(new DateTimeRange(recordData.MinDateTime, recordData.MaxDateTime));
                // The property name matches the column's index: date/time is index 0, so the first
                // channel column is Column1.
                gridChannel.PropertyNameColumn = "Column" + header.Device.Columns.Count;
                header.Device.Columns.Add(gridChannel);
            }

            // The special column is always added last, after every channel column.
            specialChannel.PropertyNameColumn = "Column" + header.Device.Columns.Count;
            header.Device.Columns.Add(specialChannel);
            return header;
        }

        /// <summary>
        /// One row per sample time, ascending, with a cell in each column of the header that has a sample at that time.
        /// The filter (may be null) keeps the times in its range and, with IsAlarmChanged, the rows with an alarm.
        /// </summary>
        internal static List<object[]> CreateDataGridSource(Header header, FilterModel filterData, RecordData recordData, Action<ModemSampleULogger> onModemSampleClicked)
        {
            var columns = header.Device.Columns;
            // FindIndex gives -1 when the header has no special column, so each special branch
            // below checks special >= 0.
            int special = columns.FindIndex(c => c is SpecialChannel);
            // Maps each merged codec id to its column index.
            var columnOfChannel = new Dictionary<int, int>();
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i] is Channel channel && !(channel is SpecialChannel))
                    channel.MergeChannels.ForEach(id => columnOfChannel[id] = i);
            }

            // Keying rows by time gives one row per distinct time, shared by all columns, and
            // keeps the rows in ascending order.
            var rows = new SortedDictionary<DateTime, object[]>();
            // Returns the row for this time, creating it on first use with the date/time cell in
            // slot 0; the other slots stay null until a sample fills them.
            object[] row(DateTime dateTime)
            {
                if (!rows.TryGetValue(dateTime, out object[] r))
                {
                    r = new object[columns.Count];
                    r[0] = new DateTimeCell(dateTime);
                    rows.Add(dateTime, r);
                }
                return r;
            }

            var interruptions = new List<DateTime>();
            foreach (RecordSample sample in recordData.Samples)
            {
                // Both filter bounds are inclusive: a sample exactly at From or To is kept.
                if (filterData != null && (sample.DateTime < filterData.DateTimeFilter.From || filterData.DateTimeFilter.To < sample.DateTime))
                    continue;

                // Interruption times are collected even without an interruption column, so the
                // marking below applies to every device type.
                if (sample is InterruptionSample interruption)
                {
                    interruptions.Add(sample.DateTime);
                    if (special >= 0 && columns[special] is InterruptChannel)
                        row(sample.DateTime)[special] = new InterruptSample(interruption.Description);
                }
                else if (sample is AlarmSampleMultilogger alarmML)
                {
                    if (special >= 0 && columns[special] is MultiloggerSpecialChannel)
                        row(sample.DateTime)[special] = new SpecialMLSample(alarmML);
                }
                else if (sample is AlarmSampleULogger || sample is ModemSampleULogger)
                {
                    if (special >= 0 && columns[special] is ULoggerSpecialChannel)
                    {
                        // An alarm sample and a modem sample at the same time share one cell: an
                        // existing SpecialULSample is reused and given both.
                        object[] r = row(sample.DateTime);
                        var cell = r[special] as SpecialULSample ?? new SpecialULSample(onModemSampleClicked);
                        r[special] = cell;
                        if (sample is AlarmSampleULogger alarmUL)
                            cell.SetAlarm(alarmUL);
                        else
                            cell.SetModem(sample as ModemSampleULogger);
                    }
                }
                else if (columnOfChannel.TryGetValue(sample.ChannelId, out int index))
                {
                    // A null conversion leaves the slot empty and creates no row for that time.
                    Sample cell = ConvertData.ConvertRecordSampleToGridSample(sample, columns[index] as Channel);
                    if (cell != null)
                        row(sample.DateTime)[index] = cell;
                }
            }

            // A row after an interruption is marked: the time since the previous row was not recorded.
            var previous = DateTime.MinValue;
            // Each row checks the half-open span from the previous row's time to its own, starting
            // from MinValue; with rows at 10:00 and 10:10, an interruption at 10:00 or 10:05 marks
            // only the 10:10 row.
            foreach (var pair in rows)
            {
                if (interruptions.Any(t => previous <= t && t < pair.Key))
                {
                    foreach (Cell cell in pair.Value.OfType<Cell>())
                        cell.Interrupt = true;
                }
                previous = pair.Key;
            }

            IEnumerable<object[]> result = rows.Values;
            if (filterData != null && filterData.Alarms.IsAlarmChanged)
            {
                // Keeps the rows with a channel sample in either alarm state or with any special
                // cell; rows holding only plain values are dropped.
                result = result.Where(r => r.Any(c => (c is SampleWithAlarms s && (s.Alarm1State || s.Alarm2State)) || c is SpecialSample));
            }
            // ToList copies the rows into a new list, so the sorted dictionary is no longer
            // referenced by the result.
            return result.ToList();
        }
    }
}
