/*
 * Holds the state of a record filter panel: a start and end date plus time of day, a per-channel
 * selection list and an alarm filter, all seeded from the loaded record's full time span and
 * columns. Editing any of these enables Apply. ApplyFilter joins each date and time into a range
 * on a BackgroundWorker and passes a FilterModel to ApplyFilterDel, whose handler does the
 * filtering. When the worker finishes, Clear is enabled or disabled by comparing the filtered
 * record with the full one, and Apply is disabled again. ClearFilter resets every input to the
 * full span and reapplies.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordGUI.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Melvitia.Record.RecordGUI.ViewModels
{
    public class FilterViewModel : ViewModelBase
    {
        public RecordModel RecordData { get; private set; }

        #region Properties

        /// <summary>
        /// Set by the owner before filtering; while it is null, applying only toggles IsFiltering
        /// and the button states.
        /// </summary>
        internal ApplyFilterDelegate ApplyFilterDel = null;

        public RelayCommand ApplyFilterCommand { get; private set; }
        public RelayCommand SetMinDateCommand { get; private set; }
        public RelayCommand SetMaxDateCommand { get; private set; }
        public RelayCommand ClearFilterCommand { get; private set; }
        public RelayCommand HideShowAllChannelsCommand { get; private set; }

        public AlarmsFilterModel Alarms { get; private set; }

        private bool isVisible = false;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        private bool isFiltering = false;
        public bool IsFiltering
        {
            get
            {
                return isFiltering;
            }
            set
            {
                isFiltering = value;
                OnPropertyChanged("IsFiltering");
            }
        }

        private bool isEnabledClearFilter = false;
        public bool IsEnabledClearFilter
        {
            get
            {
                return isEnabledClearFilter;
            }
            set
            {
                isEnabledClearFilter = value;
                OnPropertyChanged("IsEnabledClearFilter");
            }
        }

        private bool isEnabledApplyFilter = false;
        public bool IsEnabledApplyFilter
        {
            get
            {
                return isEnabledApplyFilter;
            }
            set
            {
                isEnabledApplyFilter = value;
                OnPropertyChanged("IsEnabledApplyFilter");
            }
        }

        private bool isAllChannels;
        public bool IsAllChannels
        {
            get
            {
                return isAllChannels;
            }
            set
            {
                isAllChannels = value;
                OnPropertyChanged("IsAllChannels");
            }
        }


        private DateTime startDate;
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
                // Every date or time edit enables Apply, including those made by SetMinDateTime
                // and SetMaxDateTime; the constructor clears the flag again after its own calls.
                IsEnabledApplyFilter = true;
            }
        }

        private DateTime endDate;
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
                IsEnabledApplyFilter = true;
            }
        }

        private TimeSpan startTime;
        public TimeSpan StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
                IsEnabledApplyFilter = true;
            }
        }

        private TimeSpan endTime;
        public TimeSpan EndTime
        {
            get
            {
                // The stored end time holds whole seconds only, so the getter adds 999 ms to cover
                // the whole final second: 10:15:30 is returned as 10:15:30.999. Read endTime
                // itself for the raw value.
                return endTime.Add(new TimeSpan(0, 0, 0, 0, 999));
            }
            set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
                IsEnabledApplyFilter = true;
            }
        }

        /// <summary>
        /// The record's first and last days with the time of day dropped; they are set only in the
        /// constructor.
        /// </summary>
        public DateTime StartRangeDate { get; private set; }

        public DateTime EndRangeDate { get; private set; }

        private ObservableCollection<ChannelFilterModel> channels;
        public ObservableCollection<ChannelFilterModel> Channels
        {
            get
            {
                return channels;
            }
            set
            {
                channels = value;
                OnPropertyChanged("Channels");
            }
        }
        #endregion Properties


        public FilterViewModel(RecordModel aRecordData)
        {
            RecordData = aRecordData;

            Alarms = new AlarmsFilterModel();
            // Any change to the alarm settings enables Apply.
            Alarms.PropertyChanged += (sender, e) => { IsEnabledApplyFilter = true; };

            StartRangeDate = new DateTime(RecordData.RecordData.MinDateTime.Year, RecordData.RecordData.MinDateTime.Month,
                RecordData.RecordData.MinDateTime.Day);
            EndRangeDate = new DateTime(RecordData.RecordData.MaxDateTime.Year, RecordData.RecordData.MaxDateTime.Month,
                RecordData.RecordData.MaxDateTime.Day);

            // Starts from the record's full span; these setters enable Apply, which is reset to
            // false just below.
            SetMinDateTime();
            SetMaxDateTime();

            IsFiltering = false;
            IsVisible = true;
            IsEnabledApplyFilter = false;
            IsAllChannels = true;

            channels = new ObservableCollection<ChannelFilterModel>();
            foreach (var c in RecordData.PreparedRecordData.Header.Device.Columns)
            {
                if (!(c is DateTimeColumn))
                {
                    ChannelFilterModel channel = new ChannelFilterModel(c as Channel);

                    // A special channel starts selected only when the record is not the full
                    // version. IsAllChannels takes the value of the last special channel seen, so
                    // it can start false while every other channel is selected.
                    if(c is SpecialChannel)
                    {
                        channel.IsSelected = !aRecordData.IsFullVersion;
                        this.IsAllChannels = channel.IsSelected;
                    }

                    channels.Add(channel);

                    // Subscribing after IsSelected has been set keeps the initial selection from
                    // enabling Apply.
                    channel.PropertyChanged += (sender, e) => { IsEnabledApplyFilter = true; };
                }
            }
            setEnabledClearFilter();
            initCommands();
        }

        private void initCommands()
        {
            ApplyFilterCommand = new RelayCommand((Object o) => { ApplyFilter(); });
            SetMinDateCommand = new RelayCommand((Object o) => { SetMinDateTime(); });
            SetMaxDateCommand = new RelayCommand((Object o) => { SetMaxDateTime(); });
            ClearFilterCommand = new RelayCommand((Object o) => { ClearFilter(); });
            // Flips IsAllChannels and pushes the new value to every channel; each channel's change
            // handler then enables Apply.
            HideShowAllChannelsCommand = new RelayCommand((Object o) => { IsAllChannels = !IsAllChannels;
                foreach (var item in channels) { item.IsSelected = IsAllChannels; }
            });
        }

        /// <summary>
        /// Clear is enabled when the filtered data differs from the full record by a whole second
        /// or more at either end, when any channel is deselected, or when alarms are changed. With
        /// no prepared data it is simply enabled.
        /// </summary>
        private void setEnabledClearFilter() {

            if(RecordData.PreparedRecordData == null)
            {
                IsEnabledClearFilter = true;
                return;
            }

            // Casting TotalSeconds to int truncates, so a gap under one second, such as the 999 ms
            // added to EndTime, counts as not filtered.
            bool isFiltered = (int)(RecordData.FilteredRecordData.MinDateTime - RecordData.RecordData.MinDateTime).TotalSeconds != 0
                || (int)(RecordData.FilteredRecordData.MaxDateTime - RecordData.RecordData.MaxDateTime).TotalSeconds != 0;
            foreach (var channel in channels)
            {
                if (!channel.IsSelected) { isFiltered = true; }
            }
            isFiltered |= Alarms.IsAlarmChanged;
            IsEnabledClearFilter = isFiltered;
        }

        public void ApplyFilter() {
            IsFiltering = true;
            // A new worker is made on each call. Its completion handler runs on the starting
            // thread when that thread has a synchronization context, as the UI thread does.
            BackgroundWorker applyFilterWorker = new BackgroundWorker();
            applyFilterWorker.DoWork += new DoWorkEventHandler(applyFilterWorker_DoWork);
            applyFilterWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(applyFilterWorker_RunWorkerCompleted);
            applyFilterWorker.RunWorkerAsync();
        }

        void applyFilterWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            setEnabledClearFilter();
            IsFiltering = false;
            // Apply stays enabled only when the run was cancelled. An exception thrown in DoWork
            // does not count as cancelled, so Apply is disabled in that case too.
            if (!e.Cancelled) IsEnabledApplyFilter = false;
        }

        void applyFilterWorker_DoWork(object sender, DoWorkEventArgs e) {
            // The start uses the backing field, but the end uses the EndTime property, so a chosen
            // day plus 10:15:30 ends the range at 10:15:30.999 on that day.
            DateTime start = startDate.Add(startTime);
            DateTime end = endDate.Add(EndTime);
            // Tells the filter whether the chosen range differs from the record's full span by at
            // least one whole second at either end.
            bool isFiltered = (int)(start - RecordData.RecordData.MinDateTime).TotalSeconds != 0
                || (int)(end - RecordData.RecordData.MaxDateTime).TotalSeconds != 0;
            DateTimeFilterModel dateTimeFilter = new DateTimeFilterModel(start, end, isFiltered);
            if(ApplyFilterDel != null)
            {
                // The channel collection is copied into a new list, but the channel objects and
                // Alarms are the same instances the view edits.
                ApplyFilterDel(new FilterModel(dateTimeFilter, channels.ToList(), Alarms));
            }
        }

        public void SetMinDateTime()
        {
            // Splits the record's first timestamp into a date and a time of day, dropping
            // milliseconds.
            StartDate = new DateTime(RecordData.RecordData.MinDateTime.Year, RecordData.RecordData.MinDateTime.Month, RecordData.RecordData.MinDateTime.Day);
            StartTime = new TimeSpan(RecordData.RecordData.MinDateTime.Hour, RecordData.RecordData.MinDateTime.Minute, RecordData.RecordData.MinDateTime.Second);
        }

        public void SetMaxDateTime()
        {
            EndDate = new DateTime(RecordData.RecordData.MaxDateTime.Year, RecordData.RecordData.MaxDateTime.Month, RecordData.RecordData.MaxDateTime.Day);
            EndTime = new TimeSpan(RecordData.RecordData.MaxDateTime.Hour, RecordData.RecordData.MaxDateTime.Minute, RecordData.RecordData.MaxDateTime.Second);
        }

        /// <summary>
        /// Resets every input to the full record and then reapplies, so the completion handler
        /// recomputes whether Clear is enabled.
        /// </summary>
        public void ClearFilter()
        {
            SetMinDateTime();
            SetMaxDateTime();
            foreach (var c in channels) {c.IsSelected = true; }
            IsAllChannels = true;
            Alarms.IsAlarmChanged = false;
            ApplyFilter();
        }
    }
}
