/*
 * Builds each record model from TestRecords data and checks its PreparedRecordData: column types,
 * rows in time order, and the sample cells made for ULogger, RSLogger, Multilogger and Commeter
 * records. The models do their work in the constructor, so each test only constructs one and reads
 * its data. Two tests also check that construction rewrites record.Samples by merging repeated
 * alarm samples. Each row is an object array with a DateTimeCell at index 0, then one cell per
 * column, or null where a column has no sample at that time.
 */
using System.Collections.Generic;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI.Models.Commeter;
using Melvitia.Record.RecordGUI.Models.Multilogger;
using Melvitia.Record.RecordGUI.Models.RSLogger;
using Melvitia.Record.RecordGUI.Models.ULogger;
using Melvitia.RecordCodecs;
using Xunit;
using static RecordGUI.Tests.TestRecords;
using BinarySample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.BinarySample;
using VisionData = Melvitia.VisionDataModel.VisionDataModel;

namespace RecordGUI.Tests
{
    public class RecordModelTests
    {
        private static DateTimeCell Time(object[] row) => (DateTimeCell)row[0];

        [Fact]
        public void ULogger_MergesSnapshotsIntoColumns_AndFillsSpecialCells()
        {
            var model = new RecordULoggerModel(ULogger(), "ul.rec", new VisionData());
            var data = model.PreparedRecordData;
            var columns = data.Header.Device.Columns;

            Assert.IsType<DateTimeColumn>(columns[0]);
            var t1 = Assert.IsType<AnalogChannel>(columns[1]);
            // The T1 column draws its samples from channels 1 and 11 and binds to the Column1
            // property.
            Assert.Equal(new[] { 1, 11 }, t1.MergeChannels);
            Assert.Equal("Column1", t1.PropertyNameColumn);
            Assert.IsType<BinaryChannel>(columns[2]);
            Assert.IsType<ULoggerSpecialChannel>(columns[3]);
            // HasGSMErrors is true because the record holds the modem error seen in the last row.
            Assert.True(data.HasGSMErrors);

            Assert.Equal(3, data.CountRows);
            Assert.Equal(new[] { T0, T0.AddMinutes(1), T0.AddMinutes(2) }, data.Data.Select(r => Time(r).DateTime));
            Assert.Equal(20.5f, ((AnalogSample)data.Data[0][1]).Value.Value);
            Assert.True(((BinarySample)data.Data[0][2]).State);
            // The special column is null in the first row, which has no alarm or error.
            Assert.Null(data.Data[0][3]);

            Assert.True(((AnalogSample)data.Data[1][1]).Alarm1State);
            var alarm = (SpecialULSample)data.Data[1][3];
            Assert.True(alarm.AudioAlarmActive);
            Assert.False(alarm.IsModemErr);

            // Column 1 holds the second snapshot's T1; the modem error opens the help panel through the model.
            Assert.Equal(22f, ((AnalogSample)data.Data[2][1]).Value.Value);
            var modem = (SpecialULSample)data.Data[2][3];
            Assert.True(modem.IsModemErr);
            // ClickedOnMe raises the model's ClickedOnULAlarmSample event with this sample, so the
            // handler receives the modem sample and its error code.
            ModemSampleULogger clicked = null;
            model.ClickedOnULAlarmSample += (s, e) => clicked = e.SpecialULSample;
            modem.ClickedOnMe();
            Assert.Equal(0x10u, clicked.ModemErrorCode);

            // Without a filter the table shows the prepared rows.
            Assert.Same(data.Data, model.FilteredRecordData.Data);
        }

        [Fact]
        public void RSLogger_ShowsInterruption_AndMarksTheRowAfterIt()
        {
            var model = new RecordRSLoggerModel(RSLogger(), "rs.rec", new VisionData());
            var data = model.PreparedRecordData;

            // An RSLogger record ends with an InterruptChannel column that holds the interruption
            // text.
            Assert.IsType<InterruptChannel>(data.Header.Device.Columns.Last());
            Assert.False(data.HasGSMErrors);
            Assert.Equal(4, data.CountRows);

            // Rows are sorted by time, so the interruption at one and a half minutes lands at
            // index 2, between the row at one minute and the last row. Its value cells are null.
            var interruption = data.Data[2];
            Assert.Equal(T0.AddMinutes(1).AddSeconds(30), Time(interruption).DateTime);
            Assert.Equal("Power off", interruption[3].ToString());
            Assert.Null(interruption[1]);

            // Only the cells of the row after the interruption carry the Interrupt flag. The row
            // before it keeps the flag false.
            Assert.False(((Cell)data.Data[1][1]).Interrupt);
            Assert.True(((Cell)data.Data[3][1]).Interrupt);
            Assert.True(((Cell)data.Data[3][2]).Interrupt);
        }

        [Fact]
        public void Multilogger_BuildsAverageAndAlarmCells_UpToTheDeviceTime()
        {
            var record = Multilogger();
            var model = new RecordMultiloggerModel(record, "ml.rec", new VisionData());
            var data = model.PreparedRecordData;

            // The record and the prepared data both end at ten minutes after T0.
            Assert.Equal(T0.AddMinutes(10), record.MaxDateTime);
            Assert.Equal(T0.AddMinutes(10), data.MaxDateTime);
            Assert.IsType<MultiloggerSpecialChannel>(data.Header.Device.Columns.Last());

            // An average cell carries a minimum and a maximum, which are 4 and 6 for this record.
            var average = Assert.IsType<AnalogAverageSample>(data.Data[0][1]);
            Assert.Equal(4f, average.ValueMin.Value);
            Assert.Equal(6f, average.ValueMax.Value);

            var alarm = Assert.IsType<SpecialMLSample>(data.Data[1][3]);
            Assert.True(alarm.AudioAlarmActive);
            Assert.True(alarm.RTCError);
            Assert.Equal("Alarm activated", alarm.ActionText);
        }

        [Fact]
        public void Commeter_GroupsSamplesByTime_InTheirChannelColumns()
        {
            var vision = new VisionData();
            // The header's ModelName is looked up in DeviceTypesNames, so the first assertion
            // depends on setting entry 7.
            vision.DeviceTypesNames.Names[7] = "Commeter C4141";
            var model = new RecordCommeterModel(Commeter(), "cm.rec", vision);
            var data = model.PreparedRecordData;

            Assert.Equal("Commeter C4141", data.Header.Device.ModelName);
            Assert.Equal(3, data.CountColumns);
            Assert.Equal(2, data.CountRows);
            // Each row lists its values in channel-column order: 1 and 2 at the first time, and 4
            // and 3 at the second.
            Assert.Equal(new float[] { 1f, 2f }, data.Data[0].Skip(1).Select(c => ((AnalogSample)c).Value.Value));
            Assert.Equal(new float[] { 4f, 3f }, data.Data[1].Skip(1).Select(c => ((AnalogSample)c).Value.Value));
        }

        [Fact]
        public void ULogger_MergesDuplicateAlarmSamples()
        {
            var record = ULogger();
            // Trace: first and repeated carry the same state shortly apart and neither has an
            // action, so repeated is dropped. Plain and acted share a state, so plain is dropped
            // and acted takes plain's time. Other has a different state and stays.
            var first = new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(5).AddMilliseconds(100), LowBattery = true };
            var repeated = new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(5).AddMilliseconds(600), LowBattery = true };
            var plain = new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(6).AddMilliseconds(100), LowBattery = true };
            var acted = new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(6).AddMilliseconds(700), LowBattery = true, Action = AlarmAction.AlarmAcknowledged };
            var other = new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(6).AddMilliseconds(800), EmptyBattery = true };
            record.Samples.AddRange(new[] { first, repeated, plain, acted, other });

            // The constructor alone rewrites record.Samples; the model itself is not kept.
            new RecordULoggerModel(record, "ul.rec", new VisionData());

            // A repeat without action is dropped; a sample without action gives its time to the one with an action.
            Assert.Contains(first, record.Samples);
            Assert.DoesNotContain(repeated, record.Samples);
            Assert.DoesNotContain(plain, record.Samples);
            Assert.Equal(T0.AddMinutes(6).AddMilliseconds(100), acted.DateTime);
            Assert.Contains(other, record.Samples);
        }

        [Fact]
        public void Multilogger_MergesDuplicateAlarmSamples()
        {
            var record = Multilogger();
            var first = new AlarmSampleMultilogger { ChannelId = 3, DateTime = T0.AddMinutes(5).AddMilliseconds(100), AlarmOutputActive = true };
            var repeated = new AlarmSampleMultilogger { ChannelId = 3, DateTime = T0.AddMinutes(5).AddMilliseconds(600), AlarmOutputActive = true };
            var plain = new AlarmSampleMultilogger { ChannelId = 3, DateTime = T0.AddMinutes(6).AddMilliseconds(100), AlarmOutputActive = true };
            var acted = new AlarmSampleMultilogger { ChannelId = 3, DateTime = T0.AddMinutes(6).AddMilliseconds(700), AlarmOutputActive = true, Action = AlarmAction.AlarmDeactivated };
            // Same pattern as the ULogger test, using the Multilogger sample type and
            // AlarmDeactivated as the action.
            record.Samples.AddRange(new RecordSample[] { first, repeated, plain, acted });

            var model = new RecordMultiloggerModel(record, "ml.rec", new VisionData());

            Assert.DoesNotContain(repeated, record.Samples);
            Assert.DoesNotContain(plain, record.Samples);
            Assert.Equal(T0.AddMinutes(6).AddMilliseconds(100), acted.DateTime);
            // The count covers the rows left after merging. If the repeats stayed, more rows would
            // show the output as active.
            Assert.Equal(2, model.PreparedRecordData.Data.Count(r => r.Last() is SpecialMLSample s && s.AlarmOutputActive));
        }
    }
}
