/*
 * Computes per-channel statistics over a record's filtered data: count, minimum, maximum, average,
 * mean kinetic temperature and standard deviation for analog channels, and on, off and interrupt
 * durations and change counts for binary ones. The constructor creates the settings model, queues
 * the settings panel on the dispatcher and runs Load, which fills the whole-record tables and then
 * calls ComputePeriodStats for the per-month ones. Both levels share ComputeAnalogChannel and
 * ComputeBinaryChannel, passing a time window only for months. The export command writes the
 * monthly tables to a CSV file beside the source file and reports the outcome through the two
 * callbacks.
 */
using System;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels;
using Melvitia.Record.RecordGUI.Views.StatisticsViews;
using Melvitia.Record.RecordGUI.Resources;
using System.Collections.Generic;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using System.Windows.Threading;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using System.Linq;
using Melvitia.Utils.ConvertUtils;
using static Melvitia.Record.RecordDataTypes.StatisticsModels.AnalogStatisticsChannel;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using System.Diagnostics;
using Melvitia.ReadWriteCsv;
using System.Globalization;

namespace Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels
{
    public class StatisticsViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Export outcome callbacks: the first gets the written file's full path, and the second
        /// gets any exception thrown while writing the file or opening Explorer.
        /// </summary>
        public Action<string> CreateFileAction;
        public Action<Exception> FailCreateFileAction;
        /// <summary>
        /// Raised by the IsSettingsVisible setter after its property notification, and only when
        /// the value actually changes.
        /// </summary>
        public event BoolChangeEventHandler ChangeIsSettingsVisibleEvent;

        #region Models and Prop

        /// <summary>
        /// Used only to create the settings panel view, so that view is built on the dispatcher's
        /// thread.
        /// </summary>
        private readonly Dispatcher mainDispatcher;

        public RecordModel RecordData { get; private set; }

        public FilterViewModel FilterViewModel { get; protected set; }
        /// <summary>
        /// Supplies the MKT constants and the Fahrenheit flag read by ComputeAnalogChannel and
        /// ComputeMKT, so it must exist before Load runs.
        /// </summary>
        public StatisticsSettingsModel StatisticsSettingsModel { get; set; }

         /// <summary>
         /// Null until the dispatcher runs the work queued in the constructor; a PropertyChanged
         /// for SettingsPanel is raised once it is set.
         /// </summary>
         public StatisticsSettingsView SettingsPanel { get; private set; }
        private bool isSettingsVisible;
        public bool IsSettingsVisible
        {
            get => isSettingsVisible;
            set
            {
                if (isSettingsVisible == value) return;
                isSettingsVisible = value;
                OnPropertyChanged(nameof(IsSettingsVisible));
                ChangeIsSettingsVisibleEvent?.Invoke(this, new BoolChangeEventArgs(value));
            }
        }

        #endregion

        #region Objects for binding                                                                                                            
        public AnalogStatisticsCommon AnalogStatisticsChannelCommon { get; set; }
        /// <summary>
        /// Replaced wholesale by ComputePeriodStats, with one entry per analog channel holding one
        /// row per calendar month.
        /// </summary>
        public List<AnalogStatisticsChannelPerPeriod> AnalogStatsChannelPerPeriods { get; set; } = new List<AnalogStatisticsChannelPerPeriod>();
        public BinaryStatisticsCommon BinaryStatisticsChannelCommon { get; set; }
        public List<BinaryStatisticsChannelPerPeriod> BinaryStatsChannelPerPeriods { get; set; } = new List<BinaryStatisticsChannelPerPeriod>();
        /// <summary>
        /// Load sets these only when at least one analog or binary channel exists; the setters do
        /// not notify, so Load raises the notifications itself.
        /// </summary>
        public bool IsAnalog { get; protected set; }
        public bool IsBinary { get; protected set; }
        #endregion

        #region Constructor
        public StatisticsViewModel(RecordModel aRecordData, FilterViewModel filterViewModel,
            Dispatcher mainDispatcher)
        {
            this.mainDispatcher = mainDispatcher;

            RecordData = aRecordData;
            // Created before Load, because the analog computation reads the MKT constants from it.
            StatisticsSettingsModel = new StatisticsSettingsModel();
            var settingsPanelViewModel = new StatisticsSettingsViewModel(this);

            // BeginInvoke queues the view creation and returns at once, so SettingsPanel may still
            // be null when the constructor finishes.
            this.mainDispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    SettingsPanel = new StatisticsSettingsView
                    {
                        DataContext = settingsPanelViewModel,
                    };
                    OnPropertyChanged(nameof(SettingsPanel));
                }));

            // The field already defaults to false, so the setter returns early and raises neither
            // the notification nor the event.
            IsSettingsVisible = false;

            FilterViewModel = filterViewModel;

            ExportStatPerPeriodToCSVCommand = new RelayCommand(ExportStatPerPeriodToCSV);

            // Runs synchronously, so all statistics are computed before the constructor returns.
            Load();
        }
        #endregion
        #region Command
        public RelayCommand ExportStatPerPeriodToCSVCommand { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Rebuilds both whole-record tables from scratch by scanning every header column. Columns
        /// that are not Channel, or are channels of neither the analog nor the binary kind, are
        /// skipped. All figures come from the filtered record data.
        /// </summary>
        public void Load()
        {
            AnalogStatisticsChannelCommon = new AnalogStatisticsCommon {FirstColName = StrLocal.ChannelDescription};
            BinaryStatisticsChannelCommon = new BinaryStatisticsCommon {FirstColName = StrLocal.ChannelDescription};

            var header = RecordData.FilteredRecordData.Header;

            IsAnalog = false;
            IsBinary = false;
            // Index i is both the header column and the row cell index passed to the compute
            // methods.
            for (int i = 0; i < header.CountColumns; i++)
            {
                if (header.Device.Columns[i] is Channel)
                {
                    if (header.Device.Columns[i] is AnalogChannel)
                    {
                        var stat = ComputeAnalogChannel(i, RecordData.FilteredRecordData);

                        IsAnalog = true;
                        AnalogStatisticsChannelCommon.StatsData.Add(stat);
                    }
                    else if (header.Device.Columns[i] is BinaryChannel)
                    {
                        var stat = ComputeBinaryChannel(i, RecordData.FilteredRecordData);
                        BinaryStatisticsChannelCommon.StatsData.Add(stat);
                        IsBinary = true;
                    }
                }
            }

            OnPropertyChanged(nameof(AnalogStatisticsChannelCommon));
            OnPropertyChanged(nameof(IsAnalog));
            OnPropertyChanged(nameof(BinaryStatisticsChannelCommon));
            OnPropertyChanged(nameof(IsBinary));

            // Runs after the whole-record notifications; the monthly lists are replaced and
            // notified separately.
            ComputePeriodStats();
        }

        /// <summary>
        /// Walks the rows in order and assigns the time between consecutive binary samples. That
        /// time goes to interrupt time when the later sample is flagged as an interrupt; otherwise
        /// it goes to the on or off total according to the earlier sample's state. A change is
        /// counted when the state differs from the previous sample's, and the first sample counts
        /// as a change into its own state. Example: off at 0 s, on at 10 s, on at 25 s and off at
        /// 30 s gives off 10 s, on 20 s, one change to on and two changes to off.
        /// </summary>
        private BinaryStatisticsChannel ComputeBinaryChannel(int colIdx, CommonModel commonModel, DateTime? from = null, DateTime? to = null)
        {
            var channel = commonModel.Header.Device.Columns[colIdx] as BinaryChannel;

            bool currentState = false;
            bool isFirstRec = true;
            var dtPrev = DateTime.MinValue;
            var timeSpanOn = TimeSpan.Zero;
            var timeSpanOff = TimeSpan.Zero;
            var timeSpanInt = TimeSpan.Zero;

            ushort cntChangesOn = 0;
            ushort cntChangesOff = 0;
            ushort cntInt = 0;
            // from and to are null for whole-record statistics and set to one month's bounds by
            // ComputePeriodStats.
            foreach (object[] row in commonModel.Data)
            {
                // Rows too short for this column, and cells that are not binary samples, are
                // skipped without moving the previous timestamp.
                if (colIdx >= row.Count())
                    continue;
                if (!(row[colIdx] is Sample sample) || !(sample is BinarySample))
                    continue;

                // Cell 0 of every row is taken as the row's timestamp.
                var curTime = (row[0] as DateTimeCell).DateTime;
                if (from.HasValue && curTime < from.Value)
                    continue;
                // The first row past the window ends the scan instead of being skipped, so rows
                // are treated as being in ascending time order.
                if (to.HasValue && to.Value < curTime)
                    break;

                var binSample = sample as BinarySample;

                if (!isFirstRec)
                {
                    if (binSample.Interrupt)
                    {
                        // An interrupt sample adds no on or off time and is not counted as a state
                        // change, but its state still becomes the current state below.
                        timeSpanInt = timeSpanInt.Add(curTime - dtPrev);
                        cntInt++;
                    }
                    else
                    {
                        if (currentState)
                        {
                            timeSpanOn = timeSpanOn.Add(curTime - dtPrev);
                        }
                        else
                        {
                            timeSpanOff = timeSpanOff.Add(curTime - dtPrev);
                        }

                        if (binSample.State != currentState)
                        {
                            if (binSample.State)
                            { cntChangesOn++; }
                            else
                            { cntChangesOff++; }
                        }

                    }
                }
                else
                {
                    // The first sample in the window has no earlier interval, so it only records
                    // its state as an initial change.
                    if (binSample.State)
                    { cntChangesOn++; }
                    else
                    { cntChangesOff++; }
                }

                // Updated for every accepted sample, interrupts included, so the next interval
                // starts from here.
                dtPrev = curTime;
                currentState = binSample.State;
                isFirstRec = false;
            }

            string channelName = $"{channel.Description} {channel.SignalName}";

            return new BinaryStatisticsChannel(channelName, channel.StateHTitle, channel.StateLTitle
                , timeSpanOn, timeSpanOff, timeSpanInt, cntChangesOn, cntChangesOff, cntInt);
        }

        /// <summary>
        /// Makes a single pass over the rows, keeping a running mean, a running sum of squares and
        /// a running mean of Arrhenius terms over valid samples only. These are turned into the
        /// standard deviation and MKT after the loop. Invalid samples still add to countOfSamples
        /// and set isError, except the state and value pair noted below. isAllOnlyError stays true
        /// until a valid sample appears. min and max start at opposite extremes, so the first valid
        /// value replaces both.
        /// </summary>
        private AnalogStatisticsChannel ComputeAnalogChannel(int colIdx, CommonModel commonModel, DateTime? from = null, DateTime? to = null)
        {
            var channel = commonModel.Header.Device.Columns[colIdx] as AnalogChannel;

            uint countOfSamples = 0;
            uint countOfActSamples = 0;
            var min = double.MaxValue;
            var max = double.MinValue;
            double avg = 0;
            double mktValue = 0;
            double stdValue = 0;
            bool isError = false;
            bool isAllOnlyError = true;

            bool sampRateChange = false;
            bool isFirstRec = true;
            bool isFirstSampRateChange = true;
            var dtPrev = DateTime.MinValue;
            var sampRate = TimeSpan.MinValue;

            foreach (object[] row in commonModel.Data)
            {
                // Uses the same skipping and window rules as the binary scan.
                if (colIdx >= row.Count())
                    continue;
                if (!(row[colIdx] is Sample sample) || !(sample is AnalogSample))
                    continue;

                var curTime = (row[0] as DateTimeCell).DateTime;
                if (from.HasValue && curTime < from.Value)
                    continue;
                if (to.HasValue && to.Value < curTime)
                    break;

                // Sample-rate check: each interval between consecutive samples is compared with
                // the previous interval, and the first mismatch latches sampRateChange and stops
                // further tracking. Example: samples at 0 s, 60 s and 150 s set it on the third
                // sample, because 90 differs from 60.
                if (!sampRateChange)
                {                    
                    if (!isFirstRec)
                    {
                        var currentSampRate = curTime - dtPrev;

                        if (!isFirstSampRateChange)
                        {
                            sampRateChange = sampRate.TotalSeconds == currentSampRate.TotalSeconds ? false : true;
                        }

                        sampRate = currentSampRate;
                        isFirstSampRateChange = false;
                    }                    

                    dtPrev = curTime;
                    isFirstRec = false;
                }

                var analogSample = sample as AnalogSample;
                countOfSamples++;
                if (analogSample.Value.State == FloatStateEnum.Valid)
                {
                    countOfActSamples++;
                    isAllOnlyError = false;

                    if (analogSample.Value.Value < min)
                    {
                        min = analogSample.Value.Value;
                    }
                    if (analogSample.Value.Value > max)
                    {
                        max = analogSample.Value.Value;
                    }

                    // Incremental mean over valid samples: values 10, 20 and 30 give 10, then (20
                    // - 10) / 2 + 10 = 15, then (30 - 15) / 3 + 15 = 20.
                    avg = (analogSample.Value.Value - avg) / countOfActSamples + avg;

                    ComputeMKT(analogSample.Value.Value, countOfActSamples, ref mktValue);
                    // Here stdValue holds a running sum of squares, not a deviation, until it is
                    // finalised after the loop.
                    ComputeStd(analogSample.Value.Value, countOfActSamples, ref stdValue);
                }
                else
                {
                    bool isFte = commonModel.Header.Device.Type == Melvitia.Types.DevType.FrostTurt; //use original calibration FTE
                    if (!(analogSample.Value.State == FloatStateEnum.FTESensorType && 
                        analogSample.Value.Value == 57f &&
                        isFte == true)) //(val = 57 sensorType = 4) is calibration on prev(original) logger FTE and not an error
                    {
                        isError = true;
                    }                        
                }
            }

            // Population standard deviation as the square root of (mean of squares minus the
            // squared mean), clamped at zero against rounding. For 10, 20 and 30: 1400 / 3 =
            // 466.67, minus 400, gives sqrt(66.67) ≈ 8.16.
            stdValue = Math.Pow(Math.Max(0, (stdValue / countOfActSamples) - Math.Pow(avg, 2)), 0.5);
            // Inverts the averaged Arrhenius term back to an absolute temperature. For a single
            // sample the mean is exp(-E/(R·T)), so this yields T again, and removing the shift
            // below returns the original reading in the chosen scale.
            mktValue = -1 * StatisticsSettingsModel.MKTActivationEnergy / StatisticsSettingsModel.MKTGasConstant / Math.Log(mktValue);
            if (StatisticsSettingsModel.MKTMeasInFahrenheit)
            {
                mktValue = ConvertTemp.ConvertCelsiusToFahrenheit(mktValue - StatisticsSettingsModel.CelsiusToKelvinShift);
            }
            else
            {
                mktValue = mktValue - StatisticsSettingsModel.CelsiusToKelvinShift;
            }

            // Analog names carry the quantity name and unit, while binary names carry the signal
            // name.
            string channelName = $"{channel.Description} {channel.QuantityName} {channel.QuantityUnit}";

            return new AnalogStatisticsChannel(channelName, channel.QuantityDecs, isError,
                isAllOnlyError, sampRateChange, countOfActSamples, min, max, avg, mktValue, stdValue);
        }

        /// <summary>
        /// Converts the reading to the absolute scale, going through Celsius when the Fahrenheit
        /// flag is set. It then maps the value to exp(-E/(R·T)) and folds it into the running mean
        /// held in mkt, using the same update as the average. A count of 1 restarts the mean, and
        /// readings at or below zero on that scale contribute 0.
        /// </summary>
        private void ComputeMKT(float newValue, uint count, ref double mkt)
        {

            double val;
            if (StatisticsSettingsModel.MKTMeasInFahrenheit)
            {
                val = ConvertTemp.ConvertFahrenheitToCelsius((newValue)) + StatisticsSettingsModel.CelsiusToKelvinShift;
            }
            else
            {
                val = newValue + StatisticsSettingsModel.CelsiusToKelvinShift;
            }

            if (val > 0)
            {
                val = Math.Exp(-1 * StatisticsSettingsModel.MKTActivationEnergy/(StatisticsSettingsModel.MKTGasConstant * val));
            }
            else
            {
                val = 0;
            }

            if (count == 1)
            {
                mkt = val;
            }
            else
            {
                mkt = (val - mkt) / count + mkt;
            }

        }

        /// <summary>
        /// Accumulates the sum of squared values; a count of 1 starts the sum afresh.
        /// </summary>
        private void ComputeStd(float newValue, uint count, ref double std)
        {
            if (count == 1)
            {
                std = Math.Pow(newValue, 2);
            }
            else
            {
                std = std + Math.Pow(newValue, 2);
            }
        }

        /// <summary>
        /// Replaces both monthly lists with one entry per analog or binary channel. Each entry
        /// holds one statistics row per calendar month, starting with the month of MinDateTime.
        /// Each month's window runs from the 1st at midnight to 10 ms before the next month starts.
        /// The do-while always produces at least one month and continues while the next month's
        /// first day is before MaxDateTime. A record that starts mid-month and ends a few days into
        /// the second month after that yields three rows.
        /// </summary>
        private void ComputePeriodStats()
        {
            AnalogStatsChannelPerPeriods = new List<AnalogStatisticsChannelPerPeriod>();
            BinaryStatsChannelPerPeriods = new List<BinaryStatisticsChannelPerPeriod>();
            var header = RecordData.FilteredRecordData.Header;
            for (int i = 0; i < header.CountColumns; i++)
            {
                if (header.Device.Columns[i] is Channel)
                {
                    if (header.Device.Columns[i] is AnalogChannel)
                    {
                        var statPeriod = new AnalogStatisticsChannelPerPeriod
                        {
                            FirstColName = StrLocal.Month,
                            From = RecordData.FilteredRecordData.MinDateTime,
                            To = RecordData.FilteredRecordData.MaxDateTime,
                        };


                        var fromDate = new DateTime(RecordData.FilteredRecordData.MinDateTime.Year,
                            RecordData.FilteredRecordData.MinDateTime.Month, 1, 0, 0, 0);
                        var toDate = fromDate.AddMonths(1).AddMilliseconds(-10);

                        do
                        {                         
                            var stat = ComputeAnalogChannel(i, RecordData.FilteredRecordData, fromDate, toDate);

                            // The culture is rebuilt from the program culture's name on each pass,
                            // to get the localised month name.
                            var culture = new CultureInfo(RecordData.VisionData.ProgramCulture.Name);
                            string monthName = culture.DateTimeFormat.GetMonthName(fromDate.Month);

                            // The computed name is the channel name. It moves to the period
                            // header, and the row name becomes the month name; every pass writes
                            // the same channel name.
                            statPeriod.ChannelName = stat.Name;
                            stat.Name = monthName;
                            statPeriod.StatsData.Add(stat);

                            fromDate = fromDate.AddMonths(1);
                            toDate = fromDate.AddMonths(1).AddMilliseconds(-10);
                        } while (fromDate < RecordData.FilteredRecordData.MaxDateTime);

                        AnalogStatsChannelPerPeriods.Add(statPeriod);
                    }
                    else if (header.Device.Columns[i] is BinaryChannel)
                    {
                        // Uses the same monthly slicing as the analog branch, with the binary
                        // computation.
                        var statPeriod = new BinaryStatisticsChannelPerPeriod
                        {
                            FirstColName = StrLocal.Month,
                            From = RecordData.FilteredRecordData.MinDateTime,
                            To = RecordData.FilteredRecordData.MaxDateTime,
                        };
                        var fromDate = new DateTime(RecordData.FilteredRecordData.MinDateTime.Year,
                            RecordData.FilteredRecordData.MinDateTime.Month, 1, 0, 0, 0);
                        var toDate = fromDate.AddMonths(1).AddMilliseconds(-10);

                        do
                        {
                            var stat = ComputeBinaryChannel(i, RecordData.FilteredRecordData, fromDate, toDate);
                            var culture = new CultureInfo(RecordData.VisionData.ProgramCulture.Name);
                            string monthName = culture.DateTimeFormat.GetMonthName(fromDate.Month);

                            statPeriod.ChannelName = stat.Name;
                            stat.Name = monthName;
                            statPeriod.StatsData.Add(stat);

                            fromDate = fromDate.AddMonths(1);
                            toDate = fromDate.AddMonths(1).AddMilliseconds(-10);
                        } while (fromDate < RecordData.FilteredRecordData.MaxDateTime);

                        BinaryStatsChannelPerPeriods.Add(statPeriod);
                    }
                }
            }

            OnPropertyChanged(nameof(AnalogStatsChannelPerPeriods));
            OnPropertyChanged(nameof(BinaryStatsChannelPerPeriods));
        }

        /// <summary>
        /// Builds all rows in memory, then writes them. Each channel block is a channel-name row, a
        /// header row, the month rows and an empty separator row. Analog blocks have one row per
        /// month. Binary blocks have three rows per month, for the on state, the off state and
        /// interrupts. Values are replaced by "---" when the row reports IsOnlyError.
        /// </summary>
        private void ExportStatPerPeriodToCSV(object obj)
        {
            var records = new List<CsvRow>();
            foreach (var statCh in AnalogStatsChannelPerPeriods)
            {
                var record = new CsvRow { statCh.ChannelName };
                records.Add(record);
                record = new CsvRow
                {
                    statCh.FirstColName,
                    StrLocal.CountSamples,
                    StrLocal.Minimum,
                    StrLocal.Maximum,
                    StrLocal.Average,
                    StrLocal.Mkt,
                    StrLocal.StdDev
                };
                records.Add(record);
                foreach (var stat in statCh.StatsData)
                {
                    record = new CsvRow
                    {
                        stat.Name,
                        stat.Count.ToString(),
                        stat.IsOnlyError?"---":stat.MinValueToString,
                        stat.IsOnlyError?"---":stat.MaxValueToString,
                        stat.IsOnlyError?"---":stat.AvgValueToString,
                        stat.IsOnlyError?"---":stat.MKTValueToString,
                        stat.IsOnlyError?"---":stat.StdValueToString,
                    };
                    records.Add(record);
                }
                record = new CsvRow { };
                records.Add(record);
            }

            foreach (var statCh in BinaryStatsChannelPerPeriods)
            {
                var record = new CsvRow { statCh.ChannelName };
                records.Add(record);
                record = new CsvRow
                {
                    statCh.FirstColName,
                    StrLocal.States,
                    StrLocal.Duration,
                    StrLocal.CountChanges,
                };
                records.Add(record);

                foreach (var stat in statCh.StatsData)
                {
                    record = new CsvRow
                    {
                        stat.Name,
                        stat.OnDescription,
                        stat.IsOnlyError?"---":stat.OnDuringToString,
                        stat.IsOnlyError?"---":stat.CountChangesToOn.ToString(),
                    };
                    records.Add(record);

                    record = new CsvRow
                    {
                        stat.Name,
                        stat.OffDescription,
                        stat.IsOnlyError?"---":stat.OffDuringToString,
                        stat.IsOnlyError?"---":stat.CountChangesToOff.ToString(),
                    };
                    records.Add(record);

                    record = new CsvRow
                    {
                        stat.Name,
                        StrLocal.Interrupt,
                        stat.IsOnlyError?"---":stat.InteruptDuringToString,
                        stat.IsOnlyError?"---":stat.CountOfInterupt.ToString(),
                    };
                    records.Add(record);
                }

                record = new CsvRow { };
                records.Add(record);
            }

            // The directory creation, file write, Explorer launch and success callback all sit
            // inside the try. Any exception they throw, including one from CreateFileAction, goes
            // to FailCreateFileAction.
            try
            {
                var pathName = System.IO.Path.GetDirectoryName(RecordData.SourceFileName);
                if (!System.IO.Directory.Exists(pathName))
                {
                    System.IO.Directory.CreateDirectory(pathName);
                }

                // The file sits in the source file's directory and is named after the source file
                // with "_statsPeriod.csv" appended.
                string fileName = System.IO.Path.GetFileNameWithoutExtension(RecordData.SourceFileName);
                fileName += "_";
                fileName += "statsPeriod";
                fileName += ".csv";

                var fullPath = System.IO.Path.Combine(pathName, fileName);
                using (var writer = new CsvFileWriter(fullPath))
                {
                    foreach (CsvRow row in records)
                        writer.WriteRow(row);
                }
                // Opens Explorer with the new file selected. The returned Process is disposed at
                // once and is null-checked because Process.Start can return null.
                var explCmd = "/select, " + fullPath;
                Process.Start("explorer.exe", explCmd)?.Dispose();
                CreateFileAction?.Invoke(fullPath);
            }
            catch (Exception exp)
            {
                FailCreateFileAction?.Invoke(exp);
            }
        }

        #endregion
        #region IDisposable

        /// <summary>
        /// Drops the references to the record, filter view model, settings model and panel; the
        /// computed statistics lists stay assigned.
        /// </summary>
        public void Dispose()
        {
            RecordData = null;
            FilterViewModel = null;
            StatisticsSettingsModel = null;
            SettingsPanel = null;
        }

        #endregion
    }

    /// <summary>
    /// Linear temperature conversions used by the MKT code: 100 °C gives 1.8 × 100 + 32 = 212 °F,
    /// and 212 °F gives 5/9 × 180 = 100 °C.
    /// </summary>
    internal static class ConvertTemp
    {
        public static double ConvertCelsiusToFahrenheit(double c)
        {
            return 1.8 * c + 32;
        }

        public static double ConvertFahrenheitToCelsius(double f)
        {
            return 5.0 / 9.0 * (f - 32);
        }
    }
}
