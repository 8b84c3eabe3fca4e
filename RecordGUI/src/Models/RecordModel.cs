/*
 * Holds one loaded record together with its prepared grid table and a filtered copy of it, while
 * device-specific subclasses supply sample clean-up, header calculation and row building.
 * Construction runs a fixed chain: clean the samples, store the inputs, subscribe to licence
 * changes, build the prepared table, create a filter and derive the filtered table from it. Later
 * filter changes go through SetFilteredRecordDataByFilter, which rebuilds only the filtered table.
 * A second abstract layer adds a row builder that reports modem samples back through the
 * ClickedOnULAlarmSample event.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordGUI.Models.RSLogger;
using Melvitia.Record.RecordGUI.Models.ULogger;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Melvitia.VisionDataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Device = Melvitia.Record.RecordDataTypes.DataGridModels.Device;
using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;

namespace Melvitia.Record.RecordGUI.Models
{
    public abstract class RecordModel : ModelBase, IDisposable
    {
        #region event
        public class ClickedOnULAlarmSampleEventArgs : EventArgs
        {
            public ModemSampleULogger SpecialULSample { get; }
            public ClickedOnULAlarmSampleEventArgs(ModemSampleULogger specialULSample) : base()
            {
                SpecialULSample = specialULSample;
            }
        }
        public event EventHandler<ClickedOnULAlarmSampleEventArgs> ClickedOnULAlarmSample;
        /// <summary>
        /// Raises ClickedOnULAlarmSample with this model as sender; with no subscribers nothing
        /// happens.
        /// </summary>
        public void OnClickedOnULAlarmSample(ModemSampleULogger specialULSample)
        {
            ClickedOnULAlarmSample?.Invoke(this, new ClickedOnULAlarmSampleEventArgs(specialULSample));
        }
        #endregion

        #region public properties
        public abstract bool IsFullVersion { get; }

        public RecordData RecordData { get; protected set; }

        public CommonModel PreparedRecordData { get; protected set; }

        public CommonModel FilteredRecordData { get; protected set; }

        public FilterModel FilterData { get; protected set; }

        public string SourceFileName { get; private set; }

        public VisionDataModel.VisionDataModel VisionData { get; protected set; }
        #endregion

        #region private methods

        protected abstract void CompleteDataSample(RecordData aRecordData);
        protected abstract void CalculatedRecordData();
        protected abstract List<object[]> CreateDataGridSource(Header header, FilterModel filterData);
        #endregion

        #region public methods
        internal RecordModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData)
        {
            // Runs before any property is set and before the derived constructor body, so an
            // override must work only on its argument, not on RecordData or VisionData.
            CompleteDataSample(aRecordData);
            RecordData = aRecordData;
            SourceFileName = aSourceFileName;
            VisionData = aVisionData;
            // Both licence sources forward their IsFullLicence change as an IsFullVersion change,
            // so bindings re-read the subclass's own flag whichever source it uses.
            VisionData.MultiLoggerData.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(VisionData.MultiLoggerData.IsFullLicence))
                {
                    OnPropertyChanged(nameof(IsFullVersion));
                }
            };
            VisionData.RSLoggerData.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(VisionData.RSLoggerData.IsFullLicence))
                {
                    OnPropertyChanged(nameof(IsFullVersion));
                }
            };
            // Needs RecordData set above, and the filter below reads PreparedRecordData.Header, so
            // this call must come first.
            CalculatedRecordData();
            // The two branches differ only in passing IsFullVersion as the filter's last argument.
            if (IsFullVersion)
            {
                FilterData = new FilterModel(aRecordData, PreparedRecordData.Header, true);
            }
            else
            {
                FilterData = new FilterModel(aRecordData, PreparedRecordData.Header, false);
            }
            SetFilteredRecordDataByFilter(FilterData);
        }

        /// <summary>
        /// Stores the filter and rebuilds FilteredRecordData from PreparedRecordData; the prepared
        /// table itself is not changed here.
        /// </summary>
        internal void SetFilteredRecordDataByFilter(FilterModel aFilterData)
        {
            this.FilterData = aFilterData;
            FilteredRecordData = Filtering(this.PreparedRecordData, aFilterData, this);
        }

        /// <summary>
        /// Builds a filtered table from a new header holding a subset of the prepared device's
        /// columns, plus rows that are either reused or rebuilt. The model is passed in because
        /// this method is static and row building depends on the device type.
        /// </summary>
        public static CommonModel Filtering(CommonModel aPreparedRecordData, FilterModel aFilterData, RecordModel aRecordModel)
        {
            Header filteredHeader = new Header();
            Device deviceDataGrid = new Device(aPreparedRecordData.Header.Device); // создаем новый deviceDataGrid под фильтр
            foreach (ColumnDataGrid column in aPreparedRecordData.Header.Device.Columns)
            {
                // A column is a candidate if a selected filter channel maps to its property name,
                // or if it is the date-time column.
                if (aFilterData.Channels.FirstOrDefault(ch => ch.IsSelected == true && ch.RecordCodecsChannel.PropertyNameColumn == column.PropertyNameColumn) != null
                    || column is DateTimeColumn)
                {
                    if (!(column is Channel) // если это не канал, нет фильтр не по каналу, добавляем
                        || column is SpecialChannel // OR если канал, но специальный, добавляем
                        || (column as Channel).IsIntersectionRange(new DateTimeRange(aFilterData.DateTimeFilter.From, aFilterData.DateTimeFilter.To))) // ИЛИ если это обычный канал, но в диапазоне фильтра, добавляем
                        deviceDataGrid.Columns.Add(column);
                }
            }
            filteredHeader.Device = deviceDataGrid;

            // An inactive filter keeps the prepared rows as they are and only swaps in the
            // narrowed header and the filter's date bounds; an active one asks the model to
            // regenerate rows for the filter.
            if (!aFilterData.IsActive)
            {
                return new CommonModel(filteredHeader, aPreparedRecordData.Data, aFilterData.DateTimeFilter.From, aFilterData.DateTimeFilter.To, aPreparedRecordData.HasGSMErrors);
            }
            return new CommonModel(filteredHeader, aRecordModel.CreateDataGridSource(filteredHeader, aFilterData), aFilterData.DateTimeFilter.From, aFilterData.DateTimeFilter.To, aPreparedRecordData.HasGSMErrors);
        }
        #endregion

        /// <summary>
        /// Drops this model's references to the loaded record and both computed tables.
        /// </summary>
        public void Dispose()
        {
            this.RecordData = null;
            this.PreparedRecordData = null;
            this.FilteredRecordData = null;
        }
    }

    public abstract class RecordWithVirtualizationChannelsModel : RecordModel
    {
        protected abstract int MaxChannelCount { get; } 
        public RecordWithVirtualizationChannelsModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData)
            : base(aRecordData, aSourceFileName, aVisionData)
        {
            
        }

        protected override void CalculatedRecordData()
        {
            var preparedRecordHeader = Record.RecordDataTypes.Calculate.CalculateNewSeriesDeviceData.GetRecordHeader(RecordData);

            // Any modem sample in the record flags the table as having GSM errors.
            bool aHasGSMErrors = RecordData.Samples.Exists(s => s is ModemSampleULogger);

            PreparedRecordData = new CommonModel(preparedRecordHeader, CreateDataGridSource(preparedRecordHeader, null), RecordData.MinDateTime, RecordData.MaxDateTime, aHasGSMErrors);
        }

        protected override List<object[]> CreateDataGridSource(Header header, FilterModel filterData)
        {
            // Passed to the calculator; each time it invokes this with a modem sample, the model
            // raises ClickedOnULAlarmSample for that sample.
            Action<ModemSampleULogger> action = (specialULSample) =>
            {
                this.OnClickedOnULAlarmSample(specialULSample);
            };
            return Record.RecordDataTypes.Calculate.CalculateNewSeriesDeviceData.CreateDataGridSource(header, filterData, RecordData, action);
        }
    }
}
