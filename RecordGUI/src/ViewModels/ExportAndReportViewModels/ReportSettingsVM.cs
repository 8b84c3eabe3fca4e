/*
 * Holds the settings form for a total report. The constructor copies the last saved report
 * settings and the recording's date range, and lists the device's data channels as selectable
 * report channels. SetReportTimePeriodEnum presets the start, end and channel selection for a
 * chosen period. The Ok command renders the channel graphs for the chosen interval and turns each
 * chart into an image. It then fills a ReportTotal with company, statistics and per-channel
 * parameters plus the filtered data, shows it, and writes the form values back to the shared
 * report model so the next report starts from them.
 */
using Abt.Controls.SciChart.Visuals;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels;
using Melvitia.Reports.ReportTotal;
using Melvitia.Turtle.ControlLibrary.Graphs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    internal class ReportSettingsVM : ViewModelBase
    {
        /// <summary>
        /// Shared source of the record, the saved report settings, the statistics settings and the
        /// graph view used for chart images.
        /// </summary>
        private ExportAndReportWrapper exportAndReportWrapper;
        /// <summary>
        /// Callback that leaves this form; Cancel invokes it, and the Ok command does not.
        /// </summary>
        private Action GoToMenu;
        /// <summary>
        /// Period last applied by SetReportTimePeriodEnum. The Ok command saves the start date and
        /// time as the next custom preset only when this is custom.
        /// </summary>
        private ReportTimePeriodEnum lastType;

        public string ReportTitle
        {
            get
            {
                return reportTitle;
            }
            set
            {
                reportTitle = value;
                OnPropertyChanged("ReportTitle");
            }
        }

        public string CompanyAddress
        {
            get
            {
                return companyAddress;
            }
            set
            {
                companyAddress = value;
                OnPropertyChanged("CompanyAddress");
            }
        }

        public string CompanyLogoPath
        {
            get
            {
                return companyLogoPath;
            }
            set
            {
                companyLogoPath = value;
                OnPropertyChanged("CompanyLogoPath");
            }
        }
        public string CompanyWebAddress
        {
            get
            {
                return companyWebAddress;
            }
            set
            {
                companyWebAddress = value;
                OnPropertyChanged("CompanyWebAddress");
            }
        }

        public string ApprovedBy
        {
            get
            {
                return approvedBy;
            }
            set
            {
                approvedBy = value;
                OnPropertyChanged("ApprovedBy");
            }
        }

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
            }
        }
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
            }
        }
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
            }
        }
        public TimeSpan EndTime
        {
            get
            {
                // The stored end time holds whole seconds, so the getter adds 999 ms to cover the
                // whole last second: a stored 10:15:30 reads as 10:15:30.999. Code that reads the
                // endTime field directly, as the week and month presets do, gets the value without
                // this extension.
                return endTime.Add(new TimeSpan(0, 0, 0, 0, 999));
            }
            set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// Midnight of the recording's first and last day, set once in the constructor; the period
        /// presets never change them.
        /// </summary>
        public DateTime StartRangeDate { get; private set; }
        public DateTime EndRangeDate { get; private set; }

        public ObservableCollection<ReportChannelFilterModel> Channels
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

        /// <summary>
        /// Maps ResultType to a flag: true stores auto and false stores disabled. Clearing it
        /// therefore replaces any other result type, and any value other than auto reads as false.
        /// Only AutomaticEvaluation is raised as changed, not ResultType.
        /// </summary>
        public bool AutomaticEvaluation
        {
            get
            {
                return resultType == ReportGetResultTypeEnum.auto;
            }
            set
            {
                if (value) resultType = ReportGetResultTypeEnum.auto;
                else resultType = ReportGetResultTypeEnum.disabled;
                OnPropertyChanged("AutomaticEvaluation");
            }
        }
        public bool ShowAlarmStatistics
        {
            get
            {
                return showAlarmStatistics;
            }
            set
            {
                showAlarmStatistics = value;
                OnPropertyChanged("ShowAlarmStatistics");
            }
        }

        public ReportGetResultTypeEnum ResultType
        {
            get
            {
                return resultType;
            }
            set
            {
                resultType = value;
                OnPropertyChanged("ResultType");
            }
        }

        public bool ShowFileName
        {
            get
            {
                return showFileName;
            }
            set
            {
                showFileName = value;
                OnPropertyChanged("ShowFileName");
            }
        }
        private string reportTitle;
        private string companyAddress;
        private string companyLogoPath;
        private string companyWebAddress;
        private string approvedBy;
        private DateTime startDate;
        private DateTime endDate;
        private TimeSpan startTime;
        private TimeSpan endTime;
        private ObservableCollection<ReportChannelFilterModel> channels;
        private ReportGetResultTypeEnum resultType;
        private bool showAlarmStatistics;
        private bool showFileName;

        public ReportSettingsVM(ExportAndReportWrapper exportAndReportWrapper, Action GoToMenu)
        {
            this.exportAndReportWrapper = exportAndReportWrapper;
            this.GoToMenu = GoToMenu;

            ReportTitle = exportAndReportWrapper.VisionDataModel.ReportModel.ReportTitle;
            CompanyAddress = exportAndReportWrapper.VisionDataModel.ReportModel.CompanyAddress;
            CompanyLogoPath = exportAndReportWrapper.VisionDataModel.ReportModel.CompanyLogoPath;
            CompanyWebAddress = exportAndReportWrapper.VisionDataModel.ReportModel.CompanyWebAddress;
            ApprovedBy = exportAndReportWrapper.VisionDataModel.ReportModel.ApprovedBy;

            // The model keeps the result type as a number; it is cast to the enum here and cast
            // back to uint when saved.
            ResultType = (ReportGetResultTypeEnum)exportAndReportWrapper.VisionDataModel.ReportModel.ResultType;
            ShowAlarmStatistics = exportAndReportWrapper.VisionDataModel.ReportModel.ShowAlarmStatistics;

            ShowFileName = exportAndReportWrapper.VisionDataModel.ReportModel.ShowFileName;

            // The range bounds drop the time of day, so a last sample at 18:40 gives an
            // EndRangeDate at 00:00 of that day.
            StartRangeDate = new DateTime(exportAndReportWrapper.RecordData.RecordData.MinDateTime.Year,
                                          exportAndReportWrapper.RecordData.RecordData.MinDateTime.Month,
                                          exportAndReportWrapper.RecordData.RecordData.MinDateTime.Day);
            EndRangeDate = new DateTime(exportAndReportWrapper.RecordData.RecordData.MaxDateTime.Year,
                                        exportAndReportWrapper.RecordData.RecordData.MaxDateTime.Month,
                                        exportAndReportWrapper.RecordData.RecordData.MaxDateTime.Day);

            channels = new ObservableCollection<ReportChannelFilterModel>();
            // Every device column except the time stamp and special channels becomes a report
            // channel, in column order. The Ok command pairs channels with chart images by this
            // position.
            foreach (ColumnDataGrid item in exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.Columns)
            {
                if (item is DateTimeColumn) continue;
                if (item is SpecialChannel) continue;
                ReportChannelFilterModel reportChannel = new ReportChannelFilterModel(item as Channel);
                channels.Add(reportChannel);
            }
            initCommands();
        }

        #region Commands

        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand BrowseCommand { get; private set; }

        private void initCommands()
        {
            CancelCommand = new RelayCommand(o =>
            {
                GoToMenu();
            });
            OkCommand = new RelayCommand(o =>
            {
                // Start and end join each date with its time, and EndTime already carries the
                // extra 999 ms. If the start falls after the end, the end becomes one second past
                // the start, so the interval is never reversed.
                DateTime start = StartDate.Add(StartTime);
                DateTime end = EndDate.Add(EndTime);
                if (start > end) end = start.AddSeconds(1);
                // to create temporary image
                object container = exportAndReportWrapper.GoToGraphsByChan.Invoke(start, end).FindName(StrConst.FixNameChanByChanItems);
                ItemsControl itemsControl = null;
                if (container != null)
                    if (container is ItemsControl)
                        itemsControl = (ItemsControl)container;
                List<System.Drawing.Image> gdiImages = new List<System.Drawing.Image>(itemsControl.Items.Count);
                foreach (var item in itemsControl.Items)
                {
                    System.Drawing.Image gdiImage = null;
                    // Each item's container is searched for the named chart panel. When the panel
                    // is missing or is not a SciChartSurface, a null image is added so later
                    // positions still line up with the items.
                    DependencyObject dependency = itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                    ContentPresenter contentPresenter = null;
                    if (dependency is ContentPresenter)
                    {
                        contentPresenter = dependency as ContentPresenter;
                        object GraphItemPanel = contentPresenter.ContentTemplate.FindName(StrConst.FixNameGraphItemPanel, contentPresenter);
                        if (GraphItemPanel != null)
                            if (GraphItemPanel is SciChartSurface)
                            {
                                SciChartSurface sciChart = GraphItemPanel as SciChartSurface;
                                gdiImage = GraphImageConverter.ImageWpfToGDI(sciChart.ExportToBitmapSource());
                            }
                    }
                    gdiImages.Add(gdiImage);
                }

                // The report object is disposed when the using block ends, right after Show
                // returns.
                using (ReportTotal report = new ReportTotal())
                {
                    // The result type's numeric value goes straight into the channel check options
                    // code.
                    report.ConfigChannelChecked.OptionsCode = (uint)this.ResultType;
                    ParamsGeneral paramsGeneral = new ParamsGeneral(ShowAlarmStatistics);
                    ParamsCompany paramsCompany = new ParamsCompany(CompanyLogoPath, CompanyWebAddress, CompanyAddress);
                    ParamsStatistics paramsStatistics = new ParamsStatistics(exportAndReportWrapper.StatisticsViewModel.StatisticsSettingsModel.MKTMeasInFahrenheit,
                        exportAndReportWrapper.StatisticsViewModel.StatisticsSettingsModel.MKTActivationEnergy);
                    report.ShowFileName = ShowFileName;
                    // Channel parameters are keyed by column property name, so Add throws
                    // ArgumentException if two channels share one. Each channel gets its comment
                    // only when commenting is on, and the image at its own position, or null when
                    // there are fewer images.
                    Dictionary<string, ParamsChannel> paramsChannels = new Dictionary<string, ParamsChannel>();
                    int index = 0;
                    foreach (ReportChannelFilterModel reportChannel in Channels)
                    {
                        paramsChannels.Add(reportChannel.RecordCodecsChannel.PropertyNameColumn, new ParamsChannel(reportChannel.IsComment ? reportChannel.Comment : string.Empty, ApprovedBy, false, exportAndReportWrapper.RecordData.SourceFileName, index < gdiImages.Count ? gdiImages[index] : null));
                        index++;
                    }

                    // The report receives the prepared record filtered again by the chosen
                    // interval and channel selection, with a fresh AlarmsFilterModel.
                    FilterModel filter = new FilterModel(new DateTimeFilterModel(start, end, true), Channels.ToList<ChannelFilterModel>(), new AlarmsFilterModel());
                    report.Import(ReportTitle, paramsGeneral, paramsCompany, exportAndReportWrapper.VisionDataModel.ParamsCopyright, paramsStatistics, paramsChannels, RecordModel.Filtering(exportAndReportWrapper.RecordData.PreparedRecordData, filter, exportAndReportWrapper.RecordData));
                    report.Show();
                }
                // Settings are written back only after the report has been built and shown, so an
                // exception above leaves the saved settings unchanged.
                exportAndReportWrapper.VisionDataModel.ReportModel.ReportTitle = ReportTitle;
                exportAndReportWrapper.VisionDataModel.ReportModel.CompanyAddress = CompanyAddress;
                exportAndReportWrapper.VisionDataModel.ReportModel.CompanyLogoPath = CompanyLogoPath;
                exportAndReportWrapper.VisionDataModel.ReportModel.CompanyWebAddress = CompanyWebAddress;
                exportAndReportWrapper.VisionDataModel.ReportModel.ApprovedBy = ApprovedBy;
                exportAndReportWrapper.VisionDataModel.ReportModel.ShowAlarmStatistics = ShowAlarmStatistics;
                exportAndReportWrapper.VisionDataModel.ReportModel.ShowFileName = ShowFileName;
                exportAndReportWrapper.VisionDataModel.ReportModel.ResultType = (uint)ResultType;

                // The custom preset remembers only the start; the end is always reset from the
                // recording or the filter.
                if (lastType == ReportTimePeriodEnum.custom)
                {
                    exportAndReportWrapper.VisionDataModel.ReportModel.LastStartDate = StartDate;
                    exportAndReportWrapper.VisionDataModel.ReportModel.LastStartTime = StartTime;
                }
            });
            BrowseCommand = new RelayCommand(o =>
            {
                // Opens in the saved logo's folder when that folder still exists. The chosen file
                // replaces CompanyLogoPath only on OK, and reaches the saved model only through
                // the Ok command.
                FileDialog fileDialog = new OpenFileDialog();
                if (!string.IsNullOrWhiteSpace(exportAndReportWrapper.VisionDataModel.ReportModel.CompanyLogoPath))
                    if (Directory.Exists(Path.GetDirectoryName(exportAndReportWrapper.VisionDataModel.ReportModel.CompanyLogoPath)))
                        fileDialog.InitialDirectory = Path.GetDirectoryName(exportAndReportWrapper.VisionDataModel.ReportModel.CompanyLogoPath);
                fileDialog.Filter = GetImageFilter();
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    CompanyLogoPath = fileDialog.FileName;
                }

            });
        }

        /// <summary>
        /// Builds an open-file dialog filter of description|pattern pairs from the installed GDI+
        /// image encoders. It starts with one entry for all image extensions joined by semicolons,
        /// then adds one entry per encoder and one for all files. With encoders reporting
        /// *.BMP;*.DIB and *.PNG, the first entry reads like: all images
        /// (*.bmp;*.dib;*.png)|*.bmp;*.dib;*.png.
        /// </summary>
        private string GetImageFilter()
        {
            string sep = string.Empty;
            StringBuilder c = new StringBuilder();
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                c.Append(sep);
                c.Append(codec.FilenameExtension.ToLower());
                sep = ";";
            }
            // Format used for every entry: the patterns in brackets after the description, then a
            // bar and the same patterns again.
            string extArg = " ({0})|{0}";
            StringBuilder arg = new StringBuilder();
            arg.Append(StrLocal.FixRecGUICompLogoAllImageFiles);
            arg.Append(string.Format(extArg, c));
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                arg.Append("|");
                arg.Append(codec.FormatDescription.ToLower());
                arg.Append(" ");
                arg.Append(StrLocal.FixRecGUICompLogoExtImageFiles);
                arg.Append(string.Format(extArg, codec.FilenameExtension.ToLower()));
            }
            arg.Append('|');
            arg.Append(StrLocal.FixRecGUICompLogoAllFiles);
            arg.Append(string.Format(extArg, "*.*"));
            return arg.ToString();
        }
        #endregion

        /// <summary>
        /// Every call first resets the interval to the whole recording and selects all channels,
        /// then narrows both for the period. lastType is updated last, so the Ok command knows
        /// which preset was used.
        /// </summary>
        internal void SetReportTimePeriodEnum(ReportTimePeriodEnum type)
        {
            SetMinDateTime();
            SetMaxDateTime();
            foreach (var channelFilterModel in Channels)
                channelFilterModel.IsSelected = true;

            switch (type)
            {
                case ReportTimePeriodEnum.filtered:
                    SetStartDateTime(exportAndReportWrapper.RecordData.FilterData.DateTimeFilter.From);
                    SetEndDateTime(exportAndReportWrapper.RecordData.FilterData.DateTimeFilter.To);
                    foreach (var channelFilterModel in Channels)
                    {
                        // A report channel is cleared only when the record filter holds the same
                        // column and has it deselected; columns the filter lacks stay selected.
                        if (exportAndReportWrapper.RecordData.FilterData.Channels.Exists(ch => channelFilterModel.RecordCodecsChannel.PropertyNameColumn == ch.RecordCodecsChannel.PropertyNameColumn && ch.IsSelected == false))
                            channelFilterModel.IsSelected = false;
                    }
                    break;
                case ReportTimePeriodEnum.week:
                    // Moves the start back to seven days before the end date if the recording
                    // begins earlier. The start takes the end's time of day without its 999 ms, so
                    // an end at 10:15:30 gives a start exactly seven days earlier at 10:15:30.
                    // Shorter recordings keep their first sample as the start.
                    DateTime lastWeek = EndDate.AddDays(-7);
                    if (StartDate < lastWeek)
                    {
                        StartDate = lastWeek;
                        StartTime = endTime;
                    }
                    break;
                case ReportTimePeriodEnum.month:
                    // Same as the week case, but one calendar month back. AddMonths clamps to the
                    // month's last day, so an end on the 31st can give a start on the 30th or
                    // earlier.
                    DateTime lastMonth = EndDate.AddMonths(-1);
                    if (StartDate < lastMonth)
                    {
                        StartDate = lastMonth;
                        StartTime = endTime;
                    }
                    break;
                case ReportTimePeriodEnum.custom:
                    // The saved custom start date is used only when it lies after the recording
                    // start. The saved start time is always applied, even when the date stays at
                    // the recording start.
                    if (StartDate < exportAndReportWrapper.RecordData.VisionData.ReportModel.LastStartDate)
                        StartDate = exportAndReportWrapper.RecordData.VisionData.ReportModel.LastStartDate;
                    StartTime = exportAndReportWrapper.RecordData.VisionData.ReportModel.LastStartTime;
                    break;
                case ReportTimePeriodEnum.all:
                    break;
                default:
                    break;
            }
            lastType = type;
        }

        /// <summary>
        /// Splits a timestamp into a midnight date and a whole-second time of day; milliseconds are
        /// dropped.
        /// </summary>
        private void SetStartDateTime(DateTime start)
        {
            StartDate = new DateTime(start.Year, start.Month, start.Day);
            StartTime = new TimeSpan(start.Hour, start.Minute, start.Second);
        }

        /// <summary>
        /// Same split for the end. EndTime then reads 999 ms later, so an end at 10:15:30.400 is
        /// covered up to 10:15:30.999.
        /// </summary>
        private void SetEndDateTime(DateTime end)
        {
            EndDate = new DateTime(end.Year, end.Month, end.Day);
            EndTime = new TimeSpan(end.Hour, end.Minute, end.Second);
        }

        /// <summary>
        /// The start and end of the whole recording are the base that every period preset begins
        /// from.
        /// </summary>
        private void SetMinDateTime()
        {
            SetStartDateTime(exportAndReportWrapper.RecordData.RecordData.MinDateTime);
        }

        private void SetMaxDateTime()
        {
            SetEndDateTime(exportAndReportWrapper.RecordData.RecordData.MaxDateTime);
        }
    }
}
