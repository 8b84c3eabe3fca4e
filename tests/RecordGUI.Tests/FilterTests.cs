/*
 * Applies FilterModel instances to a RecordULoggerModel and checks which rows and columns of
 * FilteredRecordData survive a time range, a deselected channel or an alarm filter. Each test
 * builds a fresh model from TestRecords.ULogger, whose rows lie at T0 and at one and two minutes
 * after it. The last test drives the same filtering through FilterViewModel. That path finishes
 * asynchronously and signals completion by IsFiltering turning false, so the test waits for that
 * before it reads the data.
 */
using System;
using System.Linq;
using System.Threading;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI.Models.ULogger;
using Melvitia.Record.RecordGUI.ViewModels;
using Xunit;
using static RecordGUI.Tests.TestRecords;
using BinarySample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.BinarySample;
using VisionData = Melvitia.VisionDataModel.VisionDataModel;

namespace RecordGUI.Tests
{
    public class FilterTests
    {
        private static RecordULoggerModel Model() => new RecordULoggerModel(ULogger(), "ul.rec", new VisionData());

        /// <summary>
        /// Reads the time of each filtered row from its first cell, which is a DateTimeCell.
        /// </summary>
        private static DateTime[] Times(CommonModel data) => data.Data.Select(r => ((DateTimeCell)r[0]).DateTime).ToArray();

        [Fact]
        public void TimeRange_KeepsItsRows_AndDropsChannelsWithoutDataInIt()
        {
            var model = Model();
            // As the expected times show, both ends of the range are kept. The channels and the
            // empty alarm filter add no further restriction.
            var filter = new FilterModel(new DateTimeFilterModel(T0.AddMinutes(1), T0.AddMinutes(2), true), model.FilterData.Channels, new AlarmsFilterModel());

            model.SetFilteredRecordDataByFilter(filter);

            var data = model.FilteredRecordData;
            Assert.Equal(new[] { T0.AddMinutes(1), T0.AddMinutes(2) }, Times(data));
            Assert.Equal(T0.AddMinutes(1), data.MinDateTime);
            // D1 has data only at T0: its column goes, and the cells follow the remaining columns.
            Assert.Equal(new[] { typeof(DateTimeColumn), typeof(AnalogChannel), typeof(ULoggerSpecialChannel) },
                data.Header.Device.Columns.Select(c => c.GetType()));
            Assert.All(data.Data, r => Assert.Equal(3, r.Length));
            Assert.IsType<SpecialULSample>(data.Data[0][2]);
        }

        [Fact]
        public void DeselectedChannel_RemovesItsColumnAndTheRowsOnlyItFilled()
        {
            var model = Model();
            // Deselects the analog channel in the model's own FilterData and applies that same
            // object, which then reports itself active.
            model.FilterData.Channels.Single(c => c.RecordCodecsChannel is AnalogChannel).IsSelected = false;

            model.SetFilteredRecordDataByFilter(model.FilterData);

            var data = model.FilteredRecordData;
            Assert.True(model.FilterData.IsActive);
            // Removing the analog column from four leaves time, binary and special, so the binary
            // cell moves to index 1.
            Assert.Equal(3, data.CountColumns);
            Assert.IsType<BinarySample>(data.Data[0][1]);
            // All three rows remain because other columns still fill them. Only the first row
            // holds a binary value.
            Assert.Equal(new[] { T0, T0.AddMinutes(1), T0.AddMinutes(2) }, Times(data));
            Assert.All(data.Data.Skip(1), r => Assert.Null(r[1]));
        }

        [Fact]
        public void AlarmFilter_KeepsOnlyRowsWithAnAlarmOrSpecialState()
        {
            var model = Model();
            // Only the alarm criterion changes, so rows are dropped by alarm state alone. The T0
            // row has no alarm, the next row has an alarm and the last has a modem error.
            var alarms = new AlarmsFilterModel { IsAlarmChanged = true };
            var filter = new FilterModel(model.FilterData.DateTimeFilter, model.FilterData.Channels, alarms);

            model.SetFilteredRecordDataByFilter(filter);

            Assert.Equal(new[] { T0.AddMinutes(1), T0.AddMinutes(2) }, Times(model.FilteredRecordData));
        }

        [Fact]
        public void FilterViewModel_AppliesAndClearsThroughApplyFilterDel()
        {
            var model = Model();
            var filterVM = new FilterViewModel(model);
            var done = new AutoResetEvent(false);
            // The handler signals each time a filtering pass ends, so the waits below do not read
            // the data too early.
            filterVM.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(FilterViewModel.IsFiltering) && !filterVM.IsFiltering)
                    done.Set();
            };
            // The view model applies filters by calling this delegate, which is wired here to the
            // model's own method.
            filterVM.ApplyFilterDel = model.SetFilteredRecordDataByFilter;
            Assert.False(filterVM.IsEnabledClearFilter);

            // A start of 10:01 keeps only the rows at one and two minutes after T0, as asserted
            // below.
            filterVM.StartTime = new TimeSpan(10, 1, 0);
            filterVM.ApplyFilter();
            Assert.True(done.WaitOne(5000));

            Assert.Equal(new[] { T0.AddMinutes(1), T0.AddMinutes(2) }, Times(model.FilteredRecordData));
            Assert.True(filterVM.IsEnabledClearFilter);

            // Clearing restores all three rows and four columns and disables clearing again.
            filterVM.ClearFilter();
            Assert.True(done.WaitOne(5000));

            Assert.Equal(3, model.FilteredRecordData.CountRows);
            Assert.Equal(4, model.FilteredRecordData.CountColumns);
            Assert.False(filterVM.IsEnabledClearFilter);
        }
    }
}
