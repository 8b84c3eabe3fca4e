/*
 * Builds and runs the record viewer's desktop. A derived class supplies the record model, and from
 * it the filter, data grid, graph and statistics view models are made. Each of these gets a
 * toolbar and becomes one of four desktop cards inside a desktop-and-panel view. Construction runs
 * in a fixed order: model, view models, tools and cards, then the export-and-report dialog, with
 * views created and detached through the main dispatcher. Applying a filter zooms both graph
 * views, recomputes the filtered data and reloads grid and statistics. Host callbacks for licence
 * limits, I/O errors, file creation and large print jobs are public delegates read only when they
 * fire.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels;
using Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels;
using Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels;
using Melvitia.Record.RecordGUI.Views.DataGridViews;
using Melvitia.Record.RecordGUI.Views.ExportAndReportViews;
using Melvitia.Record.RecordGUI.Views.GraphViews.Graphs;
using Melvitia.Record.RecordGUI.Views.StatisticsViews;
using Melvitia.Reports;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Turtle.ControlLibrary.Helpers;
using Melvitia.Turtle.ControlLibrary.Wrappers;
using Microsoft.Win32;
using Melvitia.GUICompoment.GUICompomentBasic.DesktopAndPanel;
using Melvitia.RecordCodecs;

#endregion

namespace Melvitia.Record.RecordGUI
{
    /// <summary>
    /// Owns the record model and every view model and view built from it, so Dispose must be called
    /// to unhook events and release them. Subclasses only choose how the record model is created
    /// and may extend view-model and view setup through the virtual initializers.
    /// </summary>
    public abstract class RecordGUIController : IDisposable
    {
        #region ABSTRACT FUNCTIONS

        /// <summary>
        /// Called from the base constructor before anything else, so an override runs before the
        /// derived constructor body and must not rely on state that body sets. Every later step
        /// reads the returned model through RecordData.
        /// </summary>
        protected abstract RecordModel CreateDependentRecordModel(RecordData recordData, string sourceName, Melvitia.VisionDataModel.VisionDataModel aVisionData);

        #endregion

        #region FIELDS

        /// <summary>
        /// Hosts the four desktop cards and the modal dialog slot; created in the constructor after
        /// the view models and before InitializeView, which adds the cards to it.
        /// </summary>
        protected DesktopAndPanelViewModel desktopAndPanelViewModel;
        /// <summary>
        /// The UI thread's dispatcher. WPF views are created, rendered and detached through it
        /// because those objects belong to that thread.
        /// </summary>
        protected Dispatcher mainDispatcher;

        //
        // Tools VM
        //
        protected ToolToggleButtonViewModel tableHelpTool;
        /// <summary>
        /// Mirrors the graph settings panel; kept in a field so
        /// AllInOneVM_ChangeIsSettingsVisibleEvent can re-sync its checked state when the panel is
        /// opened or closed elsewhere.
        /// </summary>
        protected ToolToggleButtonViewModel graphSettingsTool;
        /// <summary>
        /// Same role for the statistics settings panel, synced by
        /// StatisticsViewModel_ChangeIsSettingsVisibleEvent.
        /// </summary>
        protected ToolToggleButtonViewModel statisticsSettingsTool;
        protected ToolToggleButtonViewModel chartHelpTool;
        /// <summary>
        /// Print toggle for the all-in-one graph, kept so its checked state can be reset after a
        /// licence refusal and synced from the print-visibility event.
        /// </summary>
        protected ToolToggleButtonViewModel chartPrintTool;
        protected ToolToggleButtonViewModel chartExportTool;
        /// <summary>
        /// A single instance added to the table, both graph and statistics toolbars, so opening
        /// export from any card shows the same checked state on all of them.
        /// </summary>
        protected ToolToggleButtonViewModel exportAndReportToolVM;
        /// <summary>
        /// Root view of the all-in-one graph card; also the element that becomes the graph desktop
        /// item's content, which the copy-to-clipboard tool renders.
        /// </summary>
        protected UserControl graphAllInOne;
        /// <summary>
        /// Root view of the channel-by-channel card, returned by GoToGraphsByChan so it can be
        /// printed or exported.
        /// </summary>
        protected UserControl graphChanByChan;

        /// <summary>
        /// View model of the export-and-report dialog; GoToMenu resets it whenever the dialog is
        /// closed. It stays null until the end of the constructor, so the handlers that use it only
        /// work once construction is complete.
        /// </summary>
        private ExportAndReportVM exportAndReportVM;
        /// <summary>
        /// Desktop cards kept in fields so tools and export routines can select them or read their
        /// current content.
        /// </summary>
        private DesktopItem graphDesktopItem;
        private DesktopItem graphsDesktopItem;
        private DesktopItem statisticsDesktopItem;
        /// <summary>
        /// Created inside the constructor's dispatcher block; the LotOfPagesAction setter writes
        /// through to it and so needs it to exist.
        /// </summary>
        private ExportAndReportWrapper exportAndReportWrapper;
        /// <summary>
        /// Host callback given two continuations: the first runs when the user agrees to a large
        /// print job, the second when they back out.
        /// </summary>
        private Action<Action<object>, Action<object>> lotOfPagesAction;

        /// <summary>
        /// Receives only the exception message. The graph controller and the export wrapper both
        /// report through this, read at the moment of failure.
        /// </summary>
        public DialogOkDelegateParam IOExceptionDelegate;
        public DialogOkDelegate LicenceRestrictionDelegate;

        /// <summary>
        /// Forwarded from the statistics view model's events; the forwarding lambdas read these
        /// fields at the time of the event, so a host may assign them after construction.
        /// </summary>
        public Action<string> CreateFileAction;
        public Action<Exception> FailCreateFileAction;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Stores the callback and also pushes it into the export wrapper, so both the table print
        /// path and export see the same prompt.
        /// </summary>
        public Action<Action<object>, Action<object>> LotOfPagesAction
        {
            set
            {
                lotOfPagesAction = value;
                // Requires the export wrapper to exist, which holds only after the constructor has
                // finished.
                exportAndReportWrapper.LotOfPagesAction = value;
            }

            get => lotOfPagesAction;
        }

        /// <summary>
        /// The DesktopAndPanelView built on the dispatcher in the constructor; a host places this
        /// control in its window.
        /// </summary>
        public UserControl View { get; protected set; }
        /// <summary>
        /// The model returned by CreateDependentRecordModel; all view models, reports and the
        /// filter read from and write to it.
        /// </summary>
        public RecordModel RecordData { get; protected set; }

        //
        // Nested ViewModels
        //

        protected internal FilterViewModel FilterViewModel { get; protected set; }
        /// <summary>
        /// Readable only by this class and subclasses, while settable from the same assembly.
        /// </summary>
        protected internal RecordDataGraphController RecordGraphController { protected get; set; }
        protected internal StatisticsViewModel StatisticsViewModel { get; protected set; }
        protected internal DataGridViewModel DataGridViewModel { get; protected set; }
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// The order of steps matters: the model must exist before the view models, the graph
        /// controller before its data folder is set, the tool view models before the cards, and the
        /// cards before the dialog content is attached.
        /// </summary>
        public RecordGUIController(RecordData recordData, Dispatcher mainDispatcher, string sourceName, Melvitia.VisionDataModel.VisionDataModel aVisionData, CommandStateProgressWrapper exportToDbWrapper, string dataFolderPath)
        {
            //
            // Link threads 
            //
            this.mainDispatcher = mainDispatcher;
            
            // Virtual dispatch into the subclass happens here, during base construction.
            RecordData = CreateDependentRecordModel(recordData, sourceName, aVisionData);
            
            // Runs before the graph controller is touched on the next line, because
            // InitializeViewModels is what creates it.
            InitializeViewModels();
            // The folder is passed only to the graph settings; nothing else here uses it.
            RecordGraphController.GraphSettingsData.DataFolderPath = dataFolderPath;

            //
            // Create tools
            //
            desktopAndPanelViewModel = new DesktopAndPanelViewModel();

            // Builds toolbars and desktop cards, using both the view models and
            // desktopAndPanelViewModel created just above.
            InitializeView();

            // Invoke is synchronous, so View, the export wrapper and the dialog exist when the
            // constructor returns.
            mainDispatcher.Invoke(() =>
            {
                //
                // Create view
                //
                View = new DesktopAndPanelView {DataContext = desktopAndPanelViewModel};

                //
                // Create pane for create report 
                //

                exportAndReportWrapper = new ExportAndReportWrapper(RecordData, aVisionData, RecordGraphController, StatisticsViewModel, exportToDbWrapper, mainDispatcher, IOException, ExportGraphAllInOneToPDF, ExportGraphsByChanToPDF, GoToGraphsByChan, () =>
                {
                    // Runs when the wrapper finishes or cancels: the shared export toggle is
                    // unchecked, the dialog is hidden (which also restores the grid), and the
                    // dialog returns to its menu page for the next opening.
                    exportAndReportToolVM.IsChecked = false;
                    SetDialog(false);

                    exportAndReportVM.GoToMenu();
                });

                // Built after the wrapper because it takes the wrapper as its only source.
                exportAndReportVM = new ExportAndReportVM(exportAndReportWrapper);

                // The dialog content is set once; SetDialog later only toggles its visibility.
                desktopAndPanelViewModel.DialogContent = new ExportAndReportView
                {
                    DataContext = exportAndReportVM
                };
            });
        }

        /// <summary>
        /// Creates the filter first because the grid, graph and statistics view models all take it;
        /// the record description is read here, so RecordData must already be set.
        /// </summary>
        protected virtual void InitializeViewModels()
        {
            FilterViewModel = new FilterViewModel(RecordData);
            // The filter panel's apply action calls ApplyFilter, which moves the graphs and
            // reloads the other views.
            FilterViewModel.ApplyFilterDel = ApplyFilter;

            // DataGridViewModel
            DataGridViewModel = new DataGridViewModel(RecordData, FilterViewModel, mainDispatcher);
            // Subscribed before InitializeView creates tableHelpTool, which is why the handler
            // checks for null.
            DataGridViewModel.ChangeIsHelpVisibleEvent += DataGridViewModel_ChangeIsHelpVisibleEvent;

            // GraphViewModel
            RecordGraphController = new RecordDataGraphController(RecordData, FilterViewModel, mainDispatcher, GetRecordDescription());
            // Wraps the public delegate so whichever handler the host sets later is used, and
            // nothing happens when none is set.
            RecordGraphController.IOExceptionDelegate = (message) => { IOExceptionDelegate?.Invoke(message); };

            // StatisticsViewModel
            StatisticsViewModel = new StatisticsViewModel(RecordData, FilterViewModel, mainDispatcher);
            // Same early subscription as the grid help event; the handler tolerates
            // statisticsSettingsTool not existing yet.
            StatisticsViewModel.ChangeIsSettingsVisibleEvent += StatisticsViewModel_ChangeIsSettingsVisibleEvent;
            StatisticsViewModel.CreateFileAction += path => CreateFileAction(path);
            StatisticsViewModel.FailCreateFileAction += exc => FailCreateFileAction(exc);
        }
        /// <summary>
        /// Must create exportAndReportToolVM before the three tool initializers, since each adds
        /// that same instance to its toolbar.
        /// </summary>
        protected virtual void InitializeView()
        {
            // ExportAndReport
            exportAndReportToolVM = new ToolToggleButtonViewModel(ResourceHelper.FindPathFromResources("RecIconBtnToolExport"), ResourceHelper.FindPathFromResources("RecIconBtnToolExportSel"),
                                                                                StrLocal.FixExportReportTooltip,
                                                                                (o) => //close
                                                                                {
                                                                                    // Close path: hides the dialog and resets the export
                                                                                    // view to its menu.
                                                                                    SetDialog(false);

                                                                                    exportAndReportVM.GoToMenu();
                                                                                },
                                                                                (o) => //open
                                                                                {
                                                                                    // Export needs the full version; otherwise the host
                                                                                    // is told and the toggle is unchecked so it does not
                                                                                    // stay selected with no dialog open.
                                                                                    if (!RecordData.IsFullVersion)
                                                                                    {
                                                                                        LicenceRestriction();

                                                                                        exportAndReportToolVM.IsChecked = false;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        SetDialog(true);
                                                                                    }
                                                                                },
                                                                                true);

            // tools
            var tableTools = new ObservableCollection<ToolItemViewModel>();

            // Tool view models are built on the calling thread; only the cards and their WPF views
            // are created on the dispatcher below.
            InitializeTableTools(tableTools);

            // Two separate lists because the all-in-one and channel-by-channel cards have
            // different toolbars, though some tool instances are shared.
            var graphAllInOneTools = new ObservableCollection<ToolItemViewModel>();
            var graphChanByChanTools = new ObservableCollection<ToolItemViewModel>();
            InitializeChartTools(graphAllInOneTools, graphChanByChanTools);

            var statisticsTools = new ObservableCollection<ToolItemViewModel>();
            InitializeStatisticTools(statisticsTools);

            
            // Card views are WPF controls and so are created through the dispatcher; Invoke waits,
            // so the card fields are set before the constructor continues.
            mainDispatcher.Invoke(() =>
            {
                //
                // Create Tables Cards
                //
                var tableDesktopItem =
                    new DesktopItem(new DataGridView {DataContext = DataGridViewModel}, tableTools, ResourceHelper.FindPathFromResources("RecIconBtnTable"), ResourceHelper.FindPathFromResources("RecIconBtnTableSel"), StrLocal.FixRecGUIHintDeskGeneral);

                //
                // Create Graphs Cards
                //
                graphAllInOne = new RecordDataGraphAllInOne {DataContext = RecordGraphController.AllInOneVM};
                // Each chart update triggers ChartUpdateHandler, which re-selects the all-in-one
                // card so the panel shows it again.
                RecordGraphController.AllInOneVM.OnChartUpdate = () =>
                {
                    ChartUpdateHandler();
                };
                // Stored in a field because export and clipboard copy select it or read its
                // content later.
                graphDesktopItem = new DesktopItem(graphAllInOne, graphAllInOneTools, ResourceHelper.FindPathFromResources("RecIconBtnChart"), ResourceHelper.FindPathFromResources("RecIconBtnChartSel"), StrLocal.FixRecGUIHintBtnGraph);
                graphChanByChan = new RecordDataGraphChanByChan {DataContext = RecordGraphController.ChanByChanVM};
                graphsDesktopItem = new DesktopItem(graphChanByChan, graphChanByChanTools, ResourceHelper.FindPathFromResources("RecIconBtnCharts"), ResourceHelper.FindPathFromResources("RecIconBtnChartsSel"),
                    StrLocal.FixRecGUIHintBtnGraphByChannels);

                //
                // Create Statistics Card
                //
                statisticsDesktopItem = new DesktopItem(new StatisticsView {DataContext = StatisticsViewModel}, statisticsTools, ResourceHelper.FindPathFromResources("RecIconBtnStat"), ResourceHelper.FindPathFromResources("RecIconBtnStatSel"),
                    StrLocal.FixRecGUIHintBtnStatistics);

                //
                // Open initial card
                //
                desktopAndPanelViewModel.AddDesktop(tableDesktopItem);
                // Cards are added in the order table, graph, channel graphs, statistics.
                desktopAndPanelViewModel.AddDesktop(graphDesktopItem);
                desktopAndPanelViewModel.AddDesktop(graphsDesktopItem);
                desktopAndPanelViewModel.AddDesktop(statisticsDesktopItem);
            });
        }


        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Keeps the help toggle in step with the grid's help panel when that panel changes without
        /// the button; null until InitializeTableTools has run.
        /// </summary>
        private void DataGridViewModel_ChangeIsHelpVisibleEvent(object sender, Melvitia.Turtle.ControlLibrary.EventHandlers.BoolChangeEventArgs e)
        {
            if (tableHelpTool is not null)
                tableHelpTool.IsChecked = e.NewState;
        }
        /// <summary>
        /// Same sync for the statistics settings toggle.
        /// </summary>
        private void StatisticsViewModel_ChangeIsSettingsVisibleEvent(object sender, Melvitia.Turtle.ControlLibrary.EventHandlers.BoolChangeEventArgs e)
        {
            if (statisticsSettingsTool is not null)
                statisticsSettingsTool.IsChecked = e.NewState;
        }
        /// <summary>
        /// The three AllInOneVM handlers keep the graph settings, help and print toggles in step
        /// with the chart; they are subscribed in InitializeChartTools right after each tool is
        /// made.
        /// </summary>
        private void AllInOneVM_ChangeIsSettingsVisibleEvent(object sender, Melvitia.Turtle.ControlLibrary.EventHandlers.BoolChangeEventArgs e)
        {
            if (graphSettingsTool is not null)
                graphSettingsTool.IsChecked = e.NewState;
        }
        private void AllInOneVM_ChangeIsHelpVisibleEvent(object sender, Melvitia.Turtle.ControlLibrary.EventHandlers.BoolChangeEventArgs e)
        {
            if (chartHelpTool is not null)
                chartHelpTool.IsChecked = e.NewState;
        }
        private void AllInOneVM_ChangeIsPrintVisibleEvent(object sender, Melvitia.Turtle.ControlLibrary.EventHandlers.BoolChangeEventArgs e)
        {
            if (chartPrintTool is not null)
                chartPrintTool.IsChecked = e.NewState;
        }

        /// <summary>
        /// Finds the desktop whose content is the all-in-one graph and selects it again; setting
        /// null first makes the second assignment a real change of the selected desktop. If no such
        /// desktop exists nothing happens.
        /// </summary>
        private void ChartUpdateHandler()
        {
            var allInOneWrap = desktopAndPanelViewModel.Destops.FirstOrDefault(o => o.CurrentContent is RecordDataGraphAllInOne);
            if (allInOneWrap is not null)
            {
                desktopAndPanelViewModel.SelectedDeskop = null;
                desktopAndPanelViewModel.SelectedDeskop = allInOneWrap;
            }
        }

        /// <summary>
        /// Reads through the wrapper model to the raw record's info block; used for the graph
        /// controller title and both printed reports.
        /// </summary>
        public string GetRecordDescription()
        {
            return RecordData.RecordData.RecordInfo.Description;
        }

        /// <summary>
        /// Builds the table toolbar: print, the shared export toggle and a help toggle, in that
        /// order.
        /// </summary>
        private void InitializeTableTools(ObservableCollection<ToolItemViewModel> tableTools)
        {
            // print
            tableTools.Add(new ToolButtonViewModel(ResourceHelper.FindPathFromResources("RecIconBtnToolPrint"),
                ResourceHelper.FindPathFromResources("RecIconBtnToolPrintSel"),
                                                         StrLocal.FixRecGUIHintBtnPrint,
                                                         (o) =>
                                                         {
                                                             // A print request is ignored while a filter is being
                                                             // applied.
                                                             if (FilterViewModel.IsFiltering) { return; }

                                                             // Estimates pages as column groups of 5 (at least
                                                             // one) times row blocks of 40, with integer
                                                             // division. For 12 columns and 10,000 rows that is 2
                                                             // × 250 = 500, not over the limit, so it prints at
                                                             // once; 20 columns give 4 × 250 = 1000 and ask the
                                                             // host first.
                                                             if ((RecordData.FilteredRecordData.CountColumns < 5 ? 1 : RecordData.FilteredRecordData.CountColumns / 5) * (RecordData.FilteredRecordData.CountRows / 40) > 500)
                                                             {
                                                                 if (LotOfPagesAction is not null)
                                                                 {
                                                                     // The grid is hidden while the host's prompt is on
                                                                     // screen and shown again by whichever continuation
                                                                     // runs.
                                                                     DataGridViewModel.WinFormsHidden = true;
                                                                     LotOfPagesAction(o2 =>
                                                                     {
                                                                         PrintTable();
                                                                         DataGridViewModel.WinFormsHidden = false;
                                                                     }, o2 =>
                                                                     {
                                                                         // Backing out opens the filter panel so the data can
                                                                         // be narrowed before trying again.
                                                                         FilterViewModel.IsVisible = true;
                                                                         DataGridViewModel.WinFormsHidden = false;
                                                                     });
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 PrintTable();
                                                             }
                                                         }));
            // The export toggle sits second in the table toolbar.
            tableTools.Add(exportAndReportToolVM);

            // table help
            tableHelpTool = new ToolToggleButtonViewModel(ResourceHelper.FindPathFromResources("RecIconBtnToolHelp"),
                                                          ResourceHelper.FindPathFromResources("RecIconBtnToolHelpSel"),
                                                                       StrLocal.FixRecGUIHintBtnHelp,
                                                                       (o) =>
                                                                       {
                                                                           // The help toggle's close and open actions only
                                                                           // switch the grid's help panel; the reverse sync
                                                                           // comes from
                                                                           // DataGridViewModel_ChangeIsHelpVisibleEvent.
                                                                           DataGridViewModel.SetHelpPanel(false);
                                                                       },
                                                                       (o) =>
                                                                       {
                                                                           DataGridViewModel.SetHelpPanel(true);
                                                                       },
                                                                       true);
            tableTools.Add(tableHelpTool);
        }
        /// <summary>
        /// Device name and serial come from the prepared data, while the rows and the date range
        /// come from the filtered data, so the report matches the current filter.
        /// </summary>
        private void PrintTable()
        {
            var reportManager = new ReportValues();
            reportManager.Import(StrLocal.FixRecGUIReportValuesTitle,
                                 new ParamsInfoRecord
                                 {
                                     DeviceNameVisible = true,
                                     DeviceNameValue = RecordData.PreparedRecordData.Header.Device.Description,
                                     DeviceSerialVisible = true,
                                     DeviceSerialValue = RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                                     RecordFileNameVisible = RecordData.VisionData.ReportModel.ShowFileName,
                                     RecordFileNameValue = RecordData.SourceFileName,
                                     RecordDescriptionVisible = true,
                                     RecordDescriptionValue = GetRecordDescription(),
                                     RecordDateTimesVisible = true,
                                     RecordDateTimeStart = RecordData.FilteredRecordData.MinDateTime,
                                     RecordDateTimeEnd = RecordData.FilteredRecordData.MaxDateTime
                                 },
                                 RecordData.FilteredRecordData);

            // Show and Dispose are queued on the UI thread in that order, so the method returns
            // before the report appears and the report is released only after Show returns.
            mainDispatcher.BeginInvoke((Action)(() =>
            {
                reportManager.Show();
                reportManager.Dispose();
            }));
        }
        /// <summary>
        /// Lets the host hide or show the grid, for example around its own dialogs.
        /// </summary>
        public void SetWinFormsToHidden(bool hidden)
        {
            DataGridViewModel.WinFormsHidden = hidden;
        }

        /// <summary>
        /// Builds both graph toolbars. The all-in-one icon paths are reused for the channel tools,
        /// and the rollover toggle instance is shared by both toolbars.
        /// </summary>
        private void InitializeChartTools(ObservableCollection<ToolItemViewModel> graphAllInOneTools, ObservableCollection<ToolItemViewModel> graphChanByChanTools)
        {
            #region graphAllInOnes
            string toolAllInOneZoomShowAllBtn = ResourceHelper.FindPathFromResources("RecIconBtnChartPartZoomAll");
            string toolAllInOneZoomShowAllBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnChartPartZoomAllSel");
            string toolAllInOnePrintBtn = ResourceHelper.FindPathFromResources("RecIconBtnChartPartPrint");
            string toolAllInOnePrintBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnChartPartPrintSel");
            string toolAllInOneCopyToClipboardBtn = ResourceHelper.FindPathFromResources("RecIconBtnCopyToClipboard");
            string toolAllInOneCopyToClipboardBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnCopyToClipboardSel");
            string toolAllInOneRolloverBtn = ResourceHelper.FindPathFromResources("RecIconBtnChartPartRollover");
            string toolAllInOneRolloverBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnChartPartRolloverSel");
            string toolAllInOneSettingsBtn = ResourceHelper.FindPathFromResources("RecIconBtnChartPartSettings");
            string toolAllInOneSettingsBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnChartPartSettingsSel");
            string toolAllInOneHelpBtn = ResourceHelper.FindPathFromResources("RecIconBtnChartPartHelp");
            string toolAllInOneHelpBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnChartPartHelpSel");

            // show all
            ToolButtonViewModel toolAllInOneZoomShowAll = new ToolButtonViewModel(toolAllInOneZoomShowAllBtn, toolAllInOneZoomShowAllBtnSel,
                                                         StrLocal.FixRecGUIHintBtnZoomShowAll,
                                                         (o) =>
                                                         {
                                                             // Resets zoom to the whole time range of the
                                                             // all-in-one chart.
                                                             RecordGraphController.AllInOneVM.ZoomShowAll();
                                                         });
            graphAllInOneTools.Add(toolAllInOneZoomShowAll);

            // print
            chartPrintTool = new ToolToggleButtonViewModel(toolAllInOnePrintBtn,
                                                            toolAllInOnePrintBtnSel,
                                                           StrLocal.FixRecGUIHintBtnPrint,
                                                           (o) =>
                                                           {
                                                               // The close action also calls Print, so unchecking
                                                               // the toggle runs the chart's print as well.
                                                               RecordGraphController.AllInOneVM.Print();
                                                           },
                                                           (o) =>
                                                           {
                                                               // Printing needs the full version; on refusal the
                                                               // toggle is unchecked so it does not look active.
                                                               if (!RecordData.IsFullVersion)
                                                               {
                                                                   LicenceRestriction();

                                                                   chartPrintTool.IsChecked = false;
                                                               }
                                                               else
                                                               {
                                                                   RecordGraphController.AllInOneVM.Print();
                                                               }
                                                           },
                                                           true);
            // Lets the chart tell the toggle when its print view opens or closes.
            RecordGraphController.AllInOneVM.ChangeIsPrintVisibleEvent += AllInOneVM_ChangeIsPrintVisibleEvent;
            graphAllInOneTools.Add(chartPrintTool);

            // copy to clipboard
            var toolCopyToClip = new ToolButtonViewModel(toolAllInOneCopyToClipboardBtn, toolAllInOneCopyToClipboardBtnSel, StrLocal.CopyToClipboard,
                (o) =>
                {
                    // Renders whatever the graph card currently shows, not necessarily
                    // graphAllInOne.
                    var target = graphDesktopItem.CurrentContent;

                    var vis = RecordGraphController.AllInOneVM.OptionsVisibility;
                    // The options overlay is collapsed so it is left out of the image and then
                    // restored to its earlier value.
                    RecordGraphController.AllInOneVM.OptionsVisibility = System.Windows.Visibility.Collapsed;

                    // Waiting on an empty operation at ApplicationIdle lets queued layout and
                    // render work at higher priority run first, so the collapsed options are gone
                    // when the bitmap is taken.
                    mainDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() => { })).Wait();
                    // At 96 DPI one pixel equals one device-independent unit; sizes are truncated,
                    // so an 800.6-wide control gives an 800-pixel image.
                    var rtb = new RenderTargetBitmap((int)target.ActualWidth, (int)target.ActualHeight, 96d, 96d, PixelFormats.Default);
                    rtb.Render(target);

                    System.Windows.Clipboard.SetImage(rtb);

                    RecordGraphController.AllInOneVM.OptionsVisibility = vis;
                });
            graphAllInOneTools.Add(toolCopyToClip);

            // export and report
            graphAllInOneTools.Add(exportAndReportToolVM);

            // show rollover
            var toolAllInOneRollover = new ToolToggleButtonViewModel(toolAllInOneRolloverBtn, toolAllInOneRolloverBtnSel,
                                                                      StrLocal.FixRecGUIHintBtnCursors,
                                                                      (o) => //close
                                                                      {
                                                                          // Rollover visibility lives in the shared graph
                                                                          // settings, so this one toggle controls it for both
                                                                          // graph views.
                                                                          RecordGraphController.GraphSettingsData.IsRolloverVisible = false;
                                                                      },
                                                                      (o) => //open
                                                                      {
                                                                          RecordGraphController.GraphSettingsData.IsRolloverVisible = true;
                                                                      },
                                                                      false);
            graphAllInOneTools.Add(toolAllInOneRollover);

            // settings
            graphSettingsTool = new ToolToggleButtonViewModel(toolAllInOneSettingsBtn, toolAllInOneSettingsBtnSel,
                                                              StrLocal.FixRecGUIHintBtnSettings,
                                                              (o) => //close
                                                              {
                                                                  // Hide and show go through the chart, whose
                                                                  // settings-visible event then syncs
                                                                  // graphSettingsTool.
                                                                  RecordGraphController.AllInOneVM.HideGraphSettings();
                                                              },
                                                              (o) => //open
                                                              {
                                                                  RecordGraphController.AllInOneVM.ShowGraphSettings();
                                                              },
                                                              true);
            RecordGraphController.AllInOneVM.ChangeIsSettingsVisibleEvent += AllInOneVM_ChangeIsSettingsVisibleEvent;
            graphAllInOneTools.Add(graphSettingsTool);

            // help
            chartHelpTool = new ToolToggleButtonViewModel(toolAllInOneHelpBtn, toolAllInOneHelpBtnSel,
                                                          StrLocal.FixRecGUIHintBtnHelp,
                                                          (o) => //close
                                                          {
                                                              // Same pattern for the chart help panel, synced back
                                                              // through AllInOneVM_ChangeIsHelpVisibleEvent.
                                                              RecordGraphController.AllInOneVM.HideHelp();
                                                          },
                                                          (o) => //open
                                                          {
                                                              RecordGraphController.AllInOneVM.ShowHelp();
                                                          },
                                                          true);
            RecordGraphController.AllInOneVM.ChangeIsHelpVisibleEvent += AllInOneVM_ChangeIsHelpVisibleEvent;
            graphAllInOneTools.Add(chartHelpTool);
            #endregion

            #region graphChanByChans
            // show all
            var toolChanByChanZoomShowAll = new ToolButtonViewModel(toolAllInOneZoomShowAllBtn, toolAllInOneZoomShowAllBtnSel,
                                                         StrLocal.FixRecGUIHintBtnZoomShowAll,
                                                         (o) =>
                                                         {
                                                             // Resets zoom on every channel chart of the channel
                                                             // view.
                                                             RecordGraphController.ChanByChanVM.ZoomShowAll();
                                                         });
            graphChanByChanTools.Add(toolChanByChanZoomShowAll);

            // print
            var toolCBCPrint = new ToolButtonViewModel(toolAllInOnePrintBtn,
                                                                               toolAllInOnePrintBtnSel,
                                                                              StrLocal.FixRecGUIHintBtnPrint,
                                                                              (o) =>
                                                                              {
                                                                                  // A plain button rather than a toggle, so a licence
                                                                                  // refusal needs no unchecking; printing is given the
                                                                                  // channel view itself.
                                                                                  if (!RecordData.IsFullVersion)
                                                                                  {
                                                                                      LicenceRestriction();
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      RecordGraphController.ChanByChanVM.Print(graphChanByChan);
                                                                                  }
                                                                              });
            graphChanByChanTools.Add(toolCBCPrint);

            // copy to clipboard
            var toolChanByChanCopyToClip = new ToolButtonViewModel(toolAllInOneCopyToClipboardBtn, toolAllInOneCopyToClipboardBtnSel, StrLocal.CopyToClipboard,
                (o) =>
                {
                    // Unlike the all-in-one copy, this renders the current content immediately
                    // with no wait or hidden overlay.
                    var target = graphsDesktopItem.CurrentContent;
                    var rtb = new RenderTargetBitmap((int)target.ActualWidth, (int)target.ActualHeight, 96d, 96d, PixelFormats.Default);
                    rtb.Render(target);

                    System.Windows.Clipboard.SetImage(rtb);
                });
            // The toolbar then gets the shared export toggle and the same rollover toggle the
            // all-in-one toolbar uses.
            graphChanByChanTools.Add(toolChanByChanCopyToClip);

            // export and report
            graphChanByChanTools.Add(exportAndReportToolVM);

            // show rollover
            graphChanByChanTools.Add(toolAllInOneRollover);
            #endregion
        }

        /// <summary>
        /// Builds the statistics toolbar: print, copy to clipboard, the shared export toggle and a
        /// settings toggle.
        /// </summary>
        private void InitializeStatisticTools(ObservableCollection<ToolItemViewModel> statisticsTools)
        {
            string toolPrintBtn = ResourceHelper.FindPathFromResources("RecIconBtnStatPrint");
            string toolPrintBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnStatPrintSel");
            string toolSettingsBtn = ResourceHelper.FindPathFromResources("RecIconBtnStatSettings");
            string toolSettingsBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnStatSettingsSel");
            string toolCopyToClipboardBtn = ResourceHelper.FindPathFromResources("RecIconBtnCopyToClipboard");
            string toolCopyToClipboardBtnSel = ResourceHelper.FindPathFromResources("RecIconBtnCopyToClipboardSel");

            // print
            statisticsTools.Add(new ToolButtonViewModel(toolPrintBtn, toolPrintBtnSel,
                                                                StrLocal.FixRecGUIHintBtnPrint,
                                                                (o) =>
                                                                {
                                                                    // The report takes the same record header block as
                                                                    // the table print, plus the analog and binary
                                                                    // statistics data currently held by the statistics
                                                                    // view model.
                                                                    ReportStats reportStatsManager = new ReportStats();
                                                                    reportStatsManager.Import(StrLocal.FixRecGUIReportStatisticsTitle,
                                                                                              new ParamsInfoRecord
                                                                                              {
                                                                                                  DeviceNameVisible = true,
                                                                                                  DeviceNameValue = RecordData.PreparedRecordData.Header.Device.Description,
                                                                                                  DeviceSerialVisible = true,
                                                                                                  DeviceSerialValue = RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                                                                                                  RecordFileNameVisible = RecordData.VisionData.ReportModel.ShowFileName,
                                                                                                  RecordFileNameValue = RecordData.SourceFileName,
                                                                                                  RecordDescriptionVisible = true,
                                                                                                  RecordDescriptionValue = GetRecordDescription(),
                                                                                                  RecordDateTimesVisible = true,
                                                                                                  RecordDateTimeStart = RecordData.FilteredRecordData.MinDateTime,
                                                                                                  RecordDateTimeEnd = RecordData.FilteredRecordData.MaxDateTime
                                                                                              },
                                                                                              StatisticsViewModel.AnalogStatisticsChannelCommon.StatsData, StatisticsViewModel.BinaryStatisticsChannelCommon.StatsData);

                                                                    // Queued on the UI thread like PrintTable: shown
                                                                    // first, disposed after Show returns.
                                                                    mainDispatcher.BeginInvoke((Action)(() =>
                                                                    {
                                                                        reportStatsManager.Show();
                                                                        reportStatsManager.Dispose();
                                                                    }));
                                                                }));

            // copy to clipboard
            var toolCopyToClip = new ToolButtonViewModel(toolCopyToClipboardBtn, toolCopyToClipboardBtnSel, StrLocal.CopyToClipboard,
                (o) =>
                {
                    // Captures the statistics card's current content at its present size and puts
                    // the image on the clipboard.
                    var target = statisticsDesktopItem.CurrentContent;
                    var rtb = new RenderTargetBitmap((int)target.ActualWidth, (int)target.ActualHeight, 96d, 96d, PixelFormats.Default);
                    rtb.Render(target);

                    System.Windows.Clipboard.SetImage(rtb);
                });
            statisticsTools.Add(toolCopyToClip);

            // export and report
            statisticsTools.Add(exportAndReportToolVM);

            // settings
            statisticsSettingsTool = new ToolToggleButtonViewModel(toolSettingsBtn, toolSettingsBtnSel,
                                                              StrLocal.FixRecGUIHintBtnSettings,
                                                              (o) => //close
                                                              {
                                                                  // Visibility is set directly on the view model; its
                                                                  // change event syncs the toggle back through
                                                                  // StatisticsViewModel_ChangeIsSettingsVisibleEvent.
                                                                  StatisticsViewModel.IsSettingsVisible = false;
                                                              },
                                                              (o) => //open
                                                              {
                                                                  StatisticsViewModel.IsSettingsVisible = true;
                                                              },
                                                              true);
            statisticsTools.Add(statisticsSettingsTool);
        }

        /// <summary>
        /// Showing the dialog also hides the grid, and closing it restores the grid, so the two
        /// always change together.
        /// </summary>
        private void SetDialog(bool isVisible)
        {
            desktopAndPanelViewModel.IsDialogVisible = isVisible;
            DataGridViewModel.WinFormsHidden = isVisible;
        }

        /// <summary>
        /// Selects the graph card and waits for idle so the chart is laid out and rendered before
        /// the export reads it; the dialog is then closed and the export toggle unchecked.
        /// </summary>
        private void ExportGraphAllInOneToPDF()
        {
            desktopAndPanelViewModel.SelectedDeskop = graphDesktopItem;
            mainDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() => { })).Wait();

            RecordGraphController.AllInOneVM.ExportToPdf();

            SetDialog(false);
            exportAndReportToolVM.IsChecked = false;
        }
        /// <summary>
        /// Navigates to the channel view with no date range and exports the control that navigation
        /// returns.
        /// </summary>
        private void ExportGraphsByChanToPDF()
        {
            RecordGraphController.ChanByChanVM.ExportToPdf(GoToGraphsByChan());
        }

        /// <summary>
        /// Zooms only when both bounds are given. Every channel graph is made visible at height
        /// 320, then the method waits for idle so layout applies before the caller prints or
        /// renders the returned view.
        /// </summary>
        private UserControl GoToGraphsByChan(DateTime? from = null, DateTime? to = null)
        {
            desktopAndPanelViewModel.SelectedDeskop = graphsDesktopItem;

            if (from.HasValue && to.HasValue)
            {
                RecordGraphController.ChanByChanVM.ZoomTo(from.Value, to.Value, 0);
            }

            foreach (var gi in RecordGraphController.ChanByChanVM.GraphItems)
            {
                gi.IsVisible = true;
                gi.ItemHeight = 320;
            }

            mainDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() => { })).Wait();

            return graphChanByChan;
        }

        /// <summary>
        /// Both graph views are zoomed to the filter's date range first. The filtered data is then
        /// recomputed, and only after that are the grid and statistics reloaded, since they read
        /// the new filtered data.
        /// </summary>
        internal void ApplyFilter(FilterModel aApplyFilterDelegateParams)
        {
            RecordGraphController.AllInOneVM.ZoomTo(aApplyFilterDelegateParams.DateTimeFilter.From, aApplyFilterDelegateParams.DateTimeFilter.To);
            RecordGraphController.ChanByChanVM.ZoomTo(aApplyFilterDelegateParams.DateTimeFilter.From, aApplyFilterDelegateParams.DateTimeFilter.To);
            RecordData.SetFilteredRecordDataByFilter(aApplyFilterDelegateParams);
            DataGridViewModel.Load();
            StatisticsViewModel.Load();
        }

        #endregion

        #region HELP FUNCTIONS

        /// <summary>
        /// Hides the grid before calling the host's licence dialog; with no delegate set, nothing
        /// happens.
        /// </summary>
        internal void LicenceRestriction()
        {
            if (LicenceRestrictionDelegate is not null)
            {
                DataGridViewModel.WinFormsHidden = true;
                LicenceRestrictionDelegate();
            }
        }

        /// <summary>
        /// Same pattern for I/O failures, passing only the message to the host.
        /// </summary>
        internal void IOException(IOException ioExc)
        {
            if (IOExceptionDelegate is not null)
            {
                DataGridViewModel.WinFormsHidden = true;
                IOExceptionDelegate(ioExc.Message);
            }
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Releases in this order: graph controller, statistics, grid, filter, view, panel, record
        /// model, graph views, tools, and finally the large-print callback.
        /// </summary>
        public virtual void Dispose()
        {
            if (RecordGraphController is not null)
            {
                if (RecordGraphController.AllInOneVM is not null)
                    RecordGraphController.AllInOneVM.ChangeIsSettingsVisibleEvent -= AllInOneVM_ChangeIsSettingsVisibleEvent;
                // Disposed after unhooking the settings event, and nulled so later code sees it as
                // gone.
                RecordGraphController.Dispose();
                RecordGraphController = null;
            }
            if (StatisticsViewModel is not null)
            {
                StatisticsViewModel.ChangeIsSettingsVisibleEvent -= StatisticsViewModel_ChangeIsSettingsVisibleEvent;
                StatisticsViewModel.Dispose();
                StatisticsViewModel = null;
            }
            if (DataGridViewModel is not null)
            {
                // The grid view model is disposed on the UI thread and waited for, because it is
                // bound to WPF views.
                mainDispatcher.Invoke(() => DataGridViewModel.Dispose());
            }
            DataGridViewModel = null;
            FilterViewModel = null;

            // The view's data context is cleared on the UI thread so the view stops referring to
            // the panel view model before that is disposed.
            mainDispatcher.Invoke(() => View.DataContext = null);
            View = null;

            if (desktopAndPanelViewModel is not null)
            {
                desktopAndPanelViewModel.Dispose();
                desktopAndPanelViewModel = null;
            }

            // The model is disposed only after everything that reads it has been released.
            RecordData?.Dispose();
            RecordData = null;

            View = null;

            // Detaches both graph views from their view models on the UI thread before the
            // references are dropped.
            mainDispatcher.Invoke(() =>
            {
                graphAllInOne.DataContext = null;
                graphChanByChan.DataContext = null;
            });
            graphAllInOne = null;
            graphChanByChan = null;

            graphSettingsTool = null;
            statisticsSettingsTool = null;
            
            // Going through the property also clears the export wrapper's copy of the callback.
            LotOfPagesAction = null;
        }
        #endregion
    }
}
