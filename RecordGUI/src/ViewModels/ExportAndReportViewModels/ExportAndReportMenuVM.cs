/*
 * Builds the commands behind the export menu: table exports to PDF, Excel and CSV, statistics
 * exports to PDF and Excel, graph exports handed to wrapper actions, the database export taken
 * over from the wrapper, and a command that opens report settings. Each file export first fills a
 * report object from the filtered record data and the device header, then queues the actual write
 * on the main dispatcher with BeginInvoke, so the command returns before anything is written.
 * Report files land in the source record's folder, named as the source file name plus "_" and a
 * suffix constant. An IOException from a write goes to IOExceptionAction, and report objects are
 * disposed in a finally block. A table export estimated above 500 pages runs only if
 * LotOfPagesAction is set and calls back to it.
 */
using System;
using System.IO;
using System.Windows;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Reports;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.ReadWriteCsv;
using Microsoft.Win32;
using Melvitia.Record.RecordGUI.Constants;


namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    internal class ExportAndReportMenuVM : ViewModelBase
    {
        private ExportAndReportWrapper exportAndReportWrapper;

        /// <summary>
        /// Mirrors the running state that ExportToDbWrapper reports through StateChangedAction, so
        /// bound controls can follow the database export.
        /// </summary>
        private bool exportToDBState = false;
        public int ExportToDBProgress { get => exportToDBProgress; set { exportToDBProgress = value; OnPropertyChanged("ExportToDBProgress"); } }
        public bool ExportToDBState { get => exportToDBState; set { exportToDBState = value; OnPropertyChanged("ExportToDBState"); } }
        private bool showFileName;
        /// <summary>
        /// The setter writes through to the shared VisionDataModel.ReportModel. Every report built
        /// here also reads this value for RecordFileNameVisible, so it decides whether the source
        /// path appears in the report header.
        /// </summary>
        public bool ShowFileName
        {
            get => showFileName;
            set
            {
                showFileName = value;
                OnPropertyChanged("ShowFileName");

                // Dereferences exportAndReportWrapper, so the field must be assigned before this
                // property is first set; the constructor keeps that order.
                exportAndReportWrapper.VisionDataModel.ReportModel.ShowFileName = showFileName;
            }
        }
        /// <summary>
        /// Backing field for ExportToDBProgress, updated through ProgressChangedAction.
        /// </summary>
        private int exportToDBProgress;

        /// <summary>
        /// GoToReportAction receives the raw command parameter of ReportCommand. ExportAndReportVM
        /// passes GoToReport, which casts that parameter to ReportTimePeriodEnum.
        /// </summary>
        public ExportAndReportMenuVM(ExportAndReportWrapper exportAndReportWrapper, Action<object> GoToReportAction)
        {
            this.exportAndReportWrapper = exportAndReportWrapper;
            this.GoToReportAction = GoToReportAction;

            // Reuses the wrapper's command instance rather than creating one, so this view model
            // only reflects the state and progress of the database export.
            ExportToDbCommand = exportAndReportWrapper.ExportToDbWrapper.Command;
            // Assigning with = replaces any handler set earlier on the wrapper, so only the most
            // recently constructed menu view model receives these updates.
            this.exportAndReportWrapper.ExportToDbWrapper.StateChangedAction = (state) =>
            {
                ExportToDBState = state;
            };
            this.exportAndReportWrapper.ExportToDbWrapper.ProgressChangedAction = (value) => 
            {
                ExportToDBProgress = value;
            };

            // Copies the stored value back through the property. This raises the change
            // notification and writes the same value to ReportModel again.
            ShowFileName = exportAndReportWrapper.VisionDataModel.ReportModel.ShowFileName;

            initCommands();
        }

        private void initCommands()
        {
            ExportTableToPDFCommand = new RelayCommand(o =>
            {
                // Rough page estimate: columns in groups of 5 (at least one group) times rows in
                // groups of 40, both with integer division. Example: 12 columns and 25000 rows
                // give 12/5=2 and 25000/40=625, so 1250 pages, which needs confirmation. Fewer
                // than 40 rows gives 0 pages and exports at once.
                var countPages = (
                    (exportAndReportWrapper.RecordData.FilteredRecordData.CountColumns < 5
                    ? 1
                    : exportAndReportWrapper.RecordData.FilteredRecordData.CountColumns / 5) *
                    (exportAndReportWrapper.RecordData.FilteredRecordData.CountRows / 40));
                if (countPages > 500)
                {
                    // The export becomes the first callback and the second does nothing. If
                    // LotOfPagesAction is null, the ?. skips the call and the return means no
                    // export happens at all.
                    exportAndReportWrapper.LotOfPagesAction?.Invoke((o1) => { ExportTableToPDF(); }, (o1) => { });
                    return;
                }

                ExportTableToPDF();
            });

            ExportTableToXLSCommand = new RelayCommand(o =>
            {
                // The Excel export uses the same page estimate and threshold as the PDF one.
                var countPages = (
                    (exportAndReportWrapper.RecordData.FilteredRecordData.CountColumns < 5
                    ? 1
                    : exportAndReportWrapper.RecordData.FilteredRecordData.CountColumns / 5) *
                    (exportAndReportWrapper.RecordData.FilteredRecordData.CountRows / 40));
                if (countPages > 500)
                {
                    exportAndReportWrapper.LotOfPagesAction?.Invoke((o1) => { ExportTableToXLS(); }, (o1) => { });
                    return;
                }

                ExportTableToXLS();
            });

            ExportTableToCSVCommand = new RelayCommand(o =>
            {
                // The CSV rows are converted right away, before the dialog is shown. Rows filtered
                // after this point are not reflected in the saved file.
                var csvData = ConvertRecordDataTypeToCSV.Decode(exportAndReportWrapper.RecordData.FilteredRecordData);

                // Suggests the source file's folder and its base name plus the table suffix, the
                // same base name the PDF and Excel table exports use.
                var fileDialog = new SaveFileDialog()
                {
                    InitialDirectory = Path.GetDirectoryName(exportAndReportWrapper.RecordData.SourceFileName),
                    FileName = Path.GetFileNameWithoutExtension(exportAndReportWrapper.RecordData.SourceFileName) + "_" + StrConst.EXPORT_TABLE_FILE_SUFFIX,
                    DefaultExt = "csv",
                    Filter = string.Format("{0} (*.csv)|*.csv", StrLocal.FixCSVFiles)
                };

                // Both the dialog and the write run inside the queued dispatcher action.
                // Cancelling the dialog returns without creating a file, and only an IOException
                // is caught here.
                exportAndReportWrapper.MainDispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            try
                            {
                                if (fileDialog.ShowDialog() != true)
                                    return;

                                // The using block closes the writer even if WriteRow throws
                                // partway through, leaving a partly written file.
                                using (var writer = new CsvFileWriter(fileDialog.FileName))
                                {
                                    foreach (var row in csvData)
                                    {
                                        writer.WriteRow(row);
                                    }
                                }
                            }
                            catch (IOException exception)
                            {
                                exportAndReportWrapper.IOExceptionAction.Invoke(exception);
                            }
                        }));
            });

            // Graph exports are handled entirely by actions supplied when the wrapper was built.
            ExportGraphAllInOneTOPDFCommand = new RelayCommand(o =>
            {
                exportAndReportWrapper.ExportGraphAllInOneToPDF();
            });

            ExportGraphByChannelsToPDFCommand = new RelayCommand(o =>
            {
                exportAndReportWrapper.ExportGraphsByChanToPDF();
            });

            ExportStatToPDFCommand = new RelayCommand(o =>
            {
                // The statistics report takes the same header fields as the table reports, but its
                // data comes from the analog and binary statistics held by StatisticsViewModel.
                var reportStatsManager = new ReportStats();

                reportStatsManager.Import(
                    StrLocal.FixRecGUIReportStatisticsTitle,
                    new ParamsInfoRecord()
                    {
                        DeviceNameVisible = true,
                        DeviceNameValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.Description,
                        DeviceSerialVisible = true,
                        DeviceSerialValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                        RecordFileNameVisible = ShowFileName,
                        RecordFileNameValue = exportAndReportWrapper.RecordData.SourceFileName,
                        RecordDescriptionVisible = true,
                        RecordDescriptionValue = exportAndReportWrapper.RecordData.RecordData.RecordInfo.Description,
                        RecordDateTimesVisible = true,
                        RecordDateTimeStart = exportAndReportWrapper.RecordData.FilteredRecordData.MinDateTime,
                        RecordDateTimeEnd = exportAndReportWrapper.RecordData.FilteredRecordData.MaxDateTime,
                    },
                    exportAndReportWrapper.StatisticsViewModel.AnalogStatisticsChannelCommon.StatsData,
                    exportAndReportWrapper.StatisticsViewModel.BinaryStatisticsChannelCommon.StatsData);

                // No dialog is shown; the report is written to the source folder under the
                // statistics suffix.
                exportAndReportWrapper.MainDispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            try
                            {
                                reportStatsManager.ExportToAdobe(
                                    Path.GetDirectoryName(exportAndReportWrapper.RecordData.SourceFileName),
                                    Path.GetFileNameWithoutExtension(exportAndReportWrapper.RecordData.SourceFileName) + "_" + StrConst.EXPORT_STATISTICS_FILE_SUFFIX);
                            }
                            catch (IOException exception)
                            {
                                exportAndReportWrapper.IOExceptionAction.Invoke(exception);
                            }
                            finally
                            {
                                // Dispose runs whether the export succeeds or throws. Exceptions
                                // other than IOException still propagate after it.
                                reportStatsManager.Dispose();
                            }
                        }));
            });

            // Same as the PDF statistics export except for the output format.
            ExportStatToXLSCommand = new RelayCommand(o =>
            {
                var reportStatsManager = new ReportStats();

                reportStatsManager.Import(
                    StrLocal.FixRecGUIReportStatisticsTitle,
                    new ParamsInfoRecord()
                    {
                        DeviceNameVisible = true,
                        DeviceNameValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.Description,
                        DeviceSerialVisible = true,
                        DeviceSerialValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                        RecordFileNameVisible = ShowFileName,
                        RecordFileNameValue = exportAndReportWrapper.RecordData.SourceFileName,
                        RecordDescriptionVisible = true,
                        RecordDescriptionValue = exportAndReportWrapper.RecordData.RecordData.RecordInfo.Description,
                        RecordDateTimesVisible = true,
                        RecordDateTimeStart = exportAndReportWrapper.RecordData.FilteredRecordData.MinDateTime,
                        RecordDateTimeEnd = exportAndReportWrapper.RecordData.FilteredRecordData.MaxDateTime,
                    },
                    exportAndReportWrapper.StatisticsViewModel.AnalogStatisticsChannelCommon.StatsData,
                    exportAndReportWrapper.StatisticsViewModel.BinaryStatisticsChannelCommon.StatsData);

                exportAndReportWrapper.MainDispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            try
                            {
                                reportStatsManager.ExportToExcel(
                                    Path.GetDirectoryName(exportAndReportWrapper.RecordData.SourceFileName),
                                    Path.GetFileNameWithoutExtension(exportAndReportWrapper.RecordData.SourceFileName) + "_" + StrConst.EXPORT_STATISTICS_FILE_SUFFIX);
                            }
                            catch (IOException exception)
                            {
                                exportAndReportWrapper.IOExceptionAction.Invoke(exception);
                            }
                            finally
                            {
                                reportStatsManager.Dispose();
                            }
                        }));
            });

            ReportCommand = new RelayCommand(o => 
            {
                // Passes the command parameter on unchanged to GoToReportAction.
                GoToReportAction(o);
            });
        }
        /// <summary>
        /// Before Import, this export sets the alarm and state presentation: alarms off with their
        /// header titles on, alarms as binary flags, and states as text. The PDF path keeps the
        /// ReportValues defaults.
        /// </summary>
        private void ExportTableToXLS()
        {
            var reportManager = new ReportValues();
            reportManager.ConfigAlarms.Enabled = false;
            reportManager.ConfigAlarms.EnabledHeaderTitles = true;            
            reportManager.ConfigAlarms.Presentation = Melvitia.Reports.Settings.PresentationAlarms.BinaryFlags;
            reportManager.ConfigStates.Presentation = Melvitia.Reports.Settings.PresentationStates.Text;

            reportManager.Import(
                StrLocal.FixRecGUIReportValuesTitle,
                new ParamsInfoRecord()
                {
                    DeviceNameVisible = true,
                    DeviceNameValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.Description,
                    DeviceSerialVisible = true,
                    DeviceSerialValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                    RecordFileNameVisible = ShowFileName,
                    RecordFileNameValue = exportAndReportWrapper.RecordData.SourceFileName,
                    RecordDescriptionVisible = true,
                    RecordDescriptionValue = exportAndReportWrapper.RecordData.RecordData.RecordInfo.Description,
                    RecordDateTimesVisible = true,
                    RecordDateTimeStart = exportAndReportWrapper.RecordData.FilteredRecordData.MinDateTime,
                    RecordDateTimeEnd = exportAndReportWrapper.RecordData.FilteredRecordData.MaxDateTime,
                },
                exportAndReportWrapper.RecordData.FilteredRecordData);

            // Queued like the other exports. The report object is disposed in the finally block
            // after the write attempt, on the dispatcher thread.
            exportAndReportWrapper.MainDispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        try
                        {
                            reportManager.ExportToExcel(
                                Path.GetDirectoryName(exportAndReportWrapper.RecordData.SourceFileName),
                                Path.GetFileNameWithoutExtension(exportAndReportWrapper.RecordData.SourceFileName) + "_" + StrConst.EXPORT_TABLE_FILE_SUFFIX);
                        }
                        catch (IOException exception)
                        {
                            exportAndReportWrapper.IOExceptionAction.Invoke(exception);
                        }
                        finally
                        {
                            reportManager.Dispose();
                        }
                    }));
        }

        /// <summary>
        /// Builds the same header and filtered data as the Excel export, with no alarm or state
        /// settings changed.
        /// </summary>
        private void ExportTableToPDF()
        {
            var reportManager = new ReportValues();

            reportManager.Import(
                StrLocal.FixRecGUIReportValuesTitle,
                new ParamsInfoRecord()
                {
                    DeviceNameVisible = true,
                    DeviceNameValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.Description,
                    DeviceSerialVisible = true,
                    DeviceSerialValue = exportAndReportWrapper.RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                    RecordFileNameVisible = ShowFileName,
                    RecordFileNameValue = exportAndReportWrapper.RecordData.SourceFileName,
                    RecordDescriptionVisible = true,
                    RecordDescriptionValue = exportAndReportWrapper.RecordData.RecordData.RecordInfo.Description,
                    RecordDateTimesVisible = true,
                    RecordDateTimeStart = exportAndReportWrapper.RecordData.FilteredRecordData.MinDateTime,
                    RecordDateTimeEnd = exportAndReportWrapper.RecordData.FilteredRecordData.MaxDateTime,
                },
                exportAndReportWrapper.RecordData.FilteredRecordData);

            exportAndReportWrapper.MainDispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        try
                        {
                            // The source folder and base name plus the table suffix are passed
                            // separately, and the Excel export uses the same pair.
                            reportManager.ExportToAdobe(
                                Path.GetDirectoryName(exportAndReportWrapper.RecordData.SourceFileName),
                                Path.GetFileNameWithoutExtension(exportAndReportWrapper.RecordData.SourceFileName) + "_" + StrConst.EXPORT_TABLE_FILE_SUFFIX);
                        }
                        catch (IOException exception)
                        {
                            exportAndReportWrapper.IOExceptionAction.Invoke(exception);
                        }
                        finally
                        {
                            reportManager.Dispose();
                        }
                    }));
        }

        public RelayCommand ExportToDbCommand { get; private set; }

        public RelayCommand ExportTableToPDFCommand { get; private set; }
        public RelayCommand ExportTableToCSVCommand { get; private set; }
        public RelayCommand ExportTableToXLSCommand { get; private set; }

        public RelayCommand ExportGraphAllInOneTOPDFCommand { get; private set; }
        public RelayCommand ExportGraphByChannelsToPDFCommand { get; private set; }

        public RelayCommand ExportStatToPDFCommand { get; private set; }
        public RelayCommand ExportStatToXLSCommand { get; private set; }

        public RelayCommand ReportCommand { get; private set; }

        /// <summary>
        /// Set once in the constructor and invoked only by ReportCommand.
        /// </summary>
        private Action<object> GoToReportAction;
    }
}
