/*
 * Builds and drives a combined chart screen for one record, where analog and binary channels share
 * one time axis, and it switches the screen between the charts and overlay dialogs for settings,
 * help, print, PDF export and template loading. Load takes the channel data, builds one line
 * series per channel on the UI dispatcher, puts each into the analog or binary item view model,
 * and picks a layout from the channel counts. Zoom state lives in the shared X axis settings of
 * GraphSettingsData: ZoomTo and template loading write it, and its SharedXRange change
 * notification flows back through ActualizeZoomDesc into the date and time fields that ApplyFilter
 * reads. One IsDialogPanelVisible flag and one DialogPanel slot are shared by every overlay, so
 * only one dialog shows at a time. Load must run before the dialogs, templates or series toggling
 * are used, because the panels, view models and chart wraps are created there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using Melvitia.Turtle.ControlLibrary.Graphs;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs.SciChartInheritance;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Templates;
using Melvitia.Record.RecordGUI.Views.GraphViews.Graphs;
using Melvitia.Record.RecordGUI.Views.GraphViews;
using Melvitia.Record.RecordGUI.Views.GraphViews.Settings;
using Melvitia.Record.RecordGUI.Views.GraphViews.Templates;
using Microsoft.Win32;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    /// <summary>
    /// View model behind the combined analog and binary chart screen; Dispose detaches it from the
    /// shared axis settings and disposes the chart wraps on the UI thread.
    /// </summary>
    public class AllInOneViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Called with the exception message when writing a template file fails; if nothing is
        /// assigned the failure is dropped without any report.
        /// </summary>
        public DialogOkDelegateParam IOExceptionDelegate;

        /// <summary>
        /// UI thread dispatcher given by the owner; Load and ReleaseGraph run all WPF object
        /// creation and disposal through it synchronously.
        /// </summary>
        private Dispatcher mainDispatcher;

        private AllInOneItemViewModel analogViewModel;
        private AllInOneItemViewModel binarViewModel;

        private ContentControl mainPanel;
        private ContentControl secondaryPanel;
        private int binarChannelsCount;
        private int totalChannelsCount;

        private ContentControl optionsPanel;
        private ContentControl printDialogPanel;
        private ContentControl helpPanel;
        private ContentControl dialogPanel;
        /// <summary>
        /// Layout chosen in Load from the channel counts; SetChartVisualFromMode and the print and
        /// export view models read it to decide which chart wraps are shown.
        /// </summary>
        private VisualChartMode chartVisualMode;
        private bool isDialogPanelVisible;
        private bool isAllSeriesVisible;
        private bool y2AxisIsShown;
        private ScrollBarVisibility printDialogScrollBarVisibility;

        private AllInOneGraphSettingsViewModel settingsVM;

        /// <summary>
        /// Chart wraps created in Load only for the layouts that need them, so in a single-kind
        /// layout the other one stays null.
        /// </summary>
        private GraphAllInOneAnalogWrap graphAnalog;
        private GraphAllInOneBinarWrap graphBinary;

        /// <summary>
        /// Print and export preview state, set while a preview dialog is open and cleared by the
        /// close methods; ExportToPdf creates no model, so ppm is only set by Print.
        /// </summary>
        private PrintPreviewModel ppm;
        private PrintPreviewViewModel ppvm;

        /// <summary>
        /// Callback run after a print or export dialog closes and the charts are put back into the
        /// main panels.
        /// </summary>
        private OnChartUpdateDelegate onChartUpdate;

        private Visibility optionsVisibility;

        public Visibility OptionsVisibility 
        {
            get { return optionsVisibility; }
            set
            {
                optionsVisibility = value;
                OnPropertyChanged("OptionsVisibility");
            }
        }



        public bool Y2AxisIsShown
        {
            get { return y2AxisIsShown; }
            set
            {
                y2AxisIsShown = value;
                OnPropertyChanged("Y2AxisIsShown");
            }
        }

        /// <summary>
        /// Raises the change notification only when a different delegate is assigned.
        /// </summary>
        public OnChartUpdateDelegate OnChartUpdate
        {
            get { return onChartUpdate; }
            set
            {
                if (onChartUpdate != value)
                {
                    onChartUpdate = value;
                    OnPropertyChanged("OnChartUpdate");
                }
            }
        }

        /// <summary>
        /// Is shared graph loaded model object
        /// </summary>
        public GraphSettingsModel GraphSettingsData { get; private set; }

        /// <summary>
        /// Is shared record model object
        /// </summary>
        public RecordModel RecordData { get; private set; }

        /// <summary>
        /// Filter view model instance, provides zoom from "to" components as
        /// <see cref="DateTime"/>, <see cref="TimeSpan"/>
        /// </summary>
        public FilterViewModel FilterViewModel { get; protected set; }

        /// <summary>
        /// Analog shedule view model
        /// </summary>
        public AllInOneItemViewModel AnalogViewModel
        {
            get { return analogViewModel; }
            set
            {
                if (analogViewModel == value) return;
                analogViewModel = value;
                OnPropertyChanged("AnalogViewModel");
            }
        }

        /// <summary>
        /// Binar shedule view model
        /// </summary>
        public AllInOneItemViewModel BinarViewModel
        {
            get { return binarViewModel; }
            set
            {
                if (binarViewModel == value) return;
                binarViewModel = value;
                OnPropertyChanged("BinarViewModel");
            }
        }

        /// <summary>
        /// Main screen view platform, should contain <see cref="GraphAllInOneAnalog"/>,
        /// <see cref="GraphAllInOneBinar"/>
        /// </summary>
        public ContentControl MainPanel
        {
            get { return mainPanel; }
            set 
            { 
                mainPanel = value;
                OnPropertyChanged("MainPanel");
            }
        }

        /// <summary>
        /// optional screen view platform
        /// </summary>
        public ContentControl SecondaryPanel
        {
            get { return secondaryPanel; }
            set
            {
                if (secondaryPanel == value) return;
                secondaryPanel = value;
                OnPropertyChanged("SecondaryPanel");
            }
        }

        /// <summary>
        /// Binar (Digital) channels count in shared graph
        /// </summary>
        public int BinarChannelsCount
        {
            get { return binarChannelsCount; }
            set
            {
                if (binarChannelsCount == value) return;
                binarChannelsCount = value;
                OnPropertyChanged("BinarChannelsCount");
            }
        }

        /// <summary>
        /// Total channels count in shared graph
        /// </summary>
        public int TotalChannelsCount
        {
            get { return totalChannelsCount; }
            set
            {
                if (totalChannelsCount == value) return;
                totalChannelsCount = value;
                OnPropertyChanged("TotalChannelsCount");
            }
        }

        /// <summary>
        /// Shared graph views change, event parameter - true - means settings view visible
        /// </summary>
        public event BoolChangeEventHandler ChangeIsSettingsVisibleEvent;
        /// <summary>
        /// Shared graph views change, event parameter - true - means help view visible
        /// </summary>
        public event BoolChangeEventHandler ChangeIsHelpVisibleEvent;
        /// <summary>
        /// Shared graph views change, event parameter - true - means print view visible
        /// </summary>
        public event BoolChangeEventHandler ChangeIsPrintVisibleEvent;
        /// <summary>
        /// Shared graph views change, event parameter - true - means export view visible
        /// </summary>
        public event BoolChangeEventHandler ChangeIsExportVisibleEvent;


        /// <summary>
        /// Settings, print, export dialog panel visibility
        /// </summary>
        public bool IsDialogPanelVisible
        {
            get { return isDialogPanelVisible; }
            set
            {
                if (isDialogPanelVisible == value) return;
                isDialogPanelVisible = value;
                OnPropertyChanged("IsDialogPanelVisible");
            }
        }

        /// <summary>
        /// Raises a notification on every set, even when the value is unchanged; HideShowAllSeries
        /// flips it before updating the series.
        /// </summary>
        public bool IsAllSeriesVisible
        {
            get { return isAllSeriesVisible; }
            set
            {
                isAllSeriesVisible = value;
                OnPropertyChanged("IsAllSeriesVisible");
            }
        }

        /// <summary>
        /// Scrollbar visibility of the dialog panel host
        /// </summary>
        public ScrollBarVisibility PrintDialogScrollBarVisibility
        {
            get { return printDialogScrollBarVisibility; }
            set
            {
                if (printDialogScrollBarVisibility == value) return;
                printDialogScrollBarVisibility = value;
                OnPropertyChanged("PrintDialogScrollBarVisibility");
            }
        }

        /// <summary>
        /// Certain dialog panel visible at same time, such as <see cref="AllInOneGraphSettings"/>,
        /// <see cref="PrintPreview"/>, <see cref="PrintPreviewExport"/>
        /// </summary>
        public ContentControl DialogPanel
        {
            get { return dialogPanel; }
            set
            {
                if (dialogPanel == value) return;
                dialogPanel = value;
                OnPropertyChanged("DialogPanel");
            }
        }

        /// <summary>
        /// Graph settings <see cref="AllInOneGraphSettingsViewModel"/>
        /// </summary>
        public AllInOneGraphSettingsViewModel SettingsVM
        {
            get { return settingsVM; }
            set
            {
                if (settingsVM == value) return;
                settingsVM = value;
                OnPropertyChanged("SettingsVM");
            }
        }

        /// <summary>
        /// Shows/Hides all series both analog and binary at same time
        /// </summary>
        public ICommand HideShowAllSeriesCommand { get; private set; }
        public ICommand ChangeY2AxisVisibility { get; private set; }

        public RelayCommand ApplyFilterCommand { get; private set; }
        public RelayCommand SetMinDateCommand { get; private set; }
        public RelayCommand SetMaxDateCommand { get; private set; }

        public RelayCommand SaveTemplateCommand { get; set; }
        public RelayCommand LoadTemplateCommand { get; set; }
        #region Time chart filter
        private bool isEnabledApplyFilter;
        private DateTime startDate;
        private DateTime endDate;
        private TimeSpan startTime;
        private TimeSpan endTime;

        /// <summary>
        /// Dont have any logic,
        /// changes color of apply button when is set something in any time textbox
        /// </summary>
        public bool IsEnabledApplyFilter
        {
            get { return isEnabledApplyFilter; }
            set
            {
                isEnabledApplyFilter = value;
                OnPropertyChanged("IsEnabledApplyFilter");
            }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
                IsEnabledApplyFilter = true;
            }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
                IsEnabledApplyFilter = true;
            }
        }

        public TimeSpan StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
                IsEnabledApplyFilter = true;
            }
        }

        public TimeSpan EndTime
        {
            // The getter adds 999 ms, so a time typed to whole seconds covers the full last
            // second: a stored 14:30:15 is returned as 14:30:15.999, and ApplyFilter uses this
            // getter for the end of the range.
            get { return endTime.Add(new TimeSpan(0,0,0,0,999)); }
            set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
                IsEnabledApplyFilter = true;
            }
        }

        /// <summary>
        /// Object containing minimum start date
        /// </summary>
        public DateTime StartRangeDate { get; private set; }
        /// <summary>
        /// Object containing maximum end date
        /// </summary>
        public DateTime EndRangeDate { get; private set; }
        #endregion Time chart filter

        /// <summary>
        /// Initialize a new vm
        /// </summary>
        /// <param name="aGraphSettingsData">Is shared graph loaded model object</param>
        /// <param name="aRecordData">Is shared record model object</param>
        /// <param name="filterViewModel">Filter view model instance, provides zoom from "to" components as
        /// <see cref="DateTime"/>, <see cref="TimeSpan"/></param>
        /// <param name="aMainDispatcher">Owners main thread ui dispatcher</param>
        public AllInOneViewModel(GraphSettingsModel aGraphSettingsData, RecordModel aRecordData, FilterViewModel filterViewModel, Dispatcher aMainDispatcher)
        {
            // Stores the shared models first, because the range dates below read RecordData.
            GraphSettingsData = aGraphSettingsData;
            RecordData = aRecordData;
            mainDispatcher = aMainDispatcher;

            this.FilterViewModel = filterViewModel;

            // Registers the fixed theme with the chart library's theme manager on every
            // construction.
            ThemeManager.AddTheme(StrConst.FixThemeMelvitia, new MelvitiaTheme());

            // Assigned through the field, so no change notification is raised for the starting
            // value.
            isDialogPanelVisible = false;
            PrintDialogScrollBarVisibility = ScrollBarVisibility.Auto;
            IsAllSeriesVisible = true;
            HideShowAllSeriesCommand = new RelayCommand(
                param => { HideShowAllSeries(); });
            // At construction neither item view model exists yet, so this call finds no series and
            // sets Y2AxisIsShown to false; the command below repeats the scan later.
            Y2AxisIsShownSet();
            ChangeY2AxisVisibility = new RelayCommand(param => { Y2AxisIsShownSet(); });

            // Range bounds keep only the date, at midnight, of the first and last timestamps of
            // the raw record data, not of the prepared data used by Load.
            StartRangeDate = new DateTime(
                RecordData.RecordData.MinDateTime.Year,
                RecordData.RecordData.MinDateTime.Month,
                RecordData.RecordData.MinDateTime.Day);
            EndRangeDate = new DateTime(
                RecordData.RecordData.MaxDateTime.Year,
                RecordData.RecordData.MaxDateTime.Month,
                RecordData.RecordData.MaxDateTime.Day);

            ApplyFilterCommand = new RelayCommand(param => ApplyFilter());
            SetMinDateCommand = new RelayCommand(param => SetMinDateTime());
            SetMaxDateCommand = new RelayCommand(param => SetMaxDateTime());

            SaveTemplateCommand = new RelayCommand(param => SaveTemplate());
            LoadTemplateCommand = new RelayCommand(param => LoadTemplate());
        }

        /// <summary>
        /// Scans every series of both charts and sets Y2AxisIsShown to true when at least one
        /// series is bound to the secondary Y axis id. Null item view models and series without a
        /// render series are skipped, so an unloaded screen gives false. Each series view model
        /// created in Load calls this through ChangeY2AxisVisibilityAction, and template loading
        /// calls it after reassigning axes.
        /// </summary>
        private void Y2AxisIsShownSet()
        {
            bool anySeriesOnY2Axis = false;
            if (AnalogViewModel != null && AnalogViewModel.ItemVM != null)
            {
                foreach (IChartSeriesViewModel cs in AnalogViewModel.ItemVM.SeriesViewModels)
                {
                    if (cs.RenderSeries != null)
                    {
                        anySeriesOnY2Axis = anySeriesOnY2Axis || (cs.RenderSeries.YAxisId == StrConst.FixLineY2AxisId);
                    }
                }
            }
            if (BinarViewModel != null && BinarViewModel.ItemVM != null)
            {
                foreach (IChartSeriesViewModel cs in BinarViewModel.ItemVM.SeriesViewModels)
                {
                    if (cs.RenderSeries != null)
                    {
                        anySeriesOnY2Axis = anySeriesOnY2Axis || (cs.RenderSeries.YAxisId == StrConst.FixLineY2AxisId);
                    }
                }
            }
            Y2AxisIsShown = anySeriesOnY2Axis;
        }

        /// <summary>
        /// Toggles between showing every series and hiding all but one per chart. On hide, the
        /// first series that is still visible in each chart stays on and every later one is hidden:
        /// with analog series A and B visible and C hidden, A stays on and B and C end hidden. If
        /// no series of a chart is visible, all of that chart stays hidden.
        /// </summary>
        private void HideShowAllSeries()
        {
            bool keptOneVisible = false;
            IsAllSeriesVisible = !IsAllSeriesVisible;
            foreach (IChartSeriesViewModel cs in AnalogViewModel.ItemVM.SeriesViewModels)
            {
                if (IsAllSeriesVisible) cs.RenderSeries.IsVisible = true;
                else
                {
                    if (cs.RenderSeries.IsVisible && !keptOneVisible)
                    {
                        keptOneVisible = true;
                        continue;
                    }
                    cs.RenderSeries.IsVisible = false;
                }
            }
            // The flag is reset so the binary chart also keeps its own first visible series.
            keptOneVisible = false;
            foreach (IChartSeriesViewModel cs in BinarViewModel.ItemVM.SeriesViewModels)
            {
                if (IsAllSeriesVisible) cs.RenderSeries.IsVisible = true;
                else
                {
                    if (cs.RenderSeries.IsVisible && !keptOneVisible)
                    {
                        keptOneVisible = true;
                        continue;
                    }
                    cs.RenderSeries.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Show settings panel
        /// </summary>
        public void ShowGraphSettings()
        {
            // optionsPanel is created in Load, so before Load this sets an empty dialog panel.
            DialogPanel = optionsPanel;
            IsDialogPanelVisible = true;
            if (ChangeIsSettingsVisibleEvent != null) ChangeIsSettingsVisibleEvent(this, new BoolChangeEventArgs(true));
        }

        /// <summary>
        /// Hide settings panel
        /// </summary>
        public void HideGraphSettings()
        {
            // Only the visibility flag is cleared; DialogPanel keeps the settings view until
            // another dialog replaces it.
            IsDialogPanelVisible = false;
            if (ChangeIsSettingsVisibleEvent != null) ChangeIsSettingsVisibleEvent(this, new BoolChangeEventArgs(false));
        }

        /// <summary>
        /// Show help panel
        /// </summary>
        public void ShowHelp()
        {
            DialogPanel = helpPanel;
            IsDialogPanelVisible = true;
            if (ChangeIsHelpVisibleEvent != null) ChangeIsHelpVisibleEvent(this, new BoolChangeEventArgs(true));
        }

        /// <summary>
        /// Hide help panel
        /// </summary>
        public void HideHelp()
        {
            IsDialogPanelVisible = false;
            if (ChangeIsHelpVisibleEvent != null) ChangeIsHelpVisibleEvent(this, new BoolChangeEventArgs(false));
        }

        /// <summary>
        /// Print dialog close operation handler
        /// </summary>
        private void PrintPreviewCloseHandler()
        {
            ClosePrintDialog();
            if (ChangeIsPrintVisibleEvent != null) ChangeIsPrintVisibleEvent(this, new BoolChangeEventArgs(false));
        }

        /// <summary>
        /// Export dialog close operation handler
        /// </summary>
        private void ExportPreviewCloseHandler()
        {
            CloseExportDialog();
            if (ChangeIsExportVisibleEvent != null) ChangeIsExportVisibleEvent(this, new BoolChangeEventArgs(false));
        }

        /// <summary>
        /// Before print dialog show operation handler
        /// </summary>
        private void PrintPreviewBeforePrintHandler()
        {
            // Print resets this to Auto each time the print dialog is opened again.
            PrintDialogScrollBarVisibility = ScrollBarVisibility.Disabled;
        }

        /// <summary>
        /// Gets actual visual mode for main page panels depend on ChannelsCount 
        /// </summary>
        /// <returns></returns>
        private VisualChartMode GetChartVisualMode()
        {
            // Example: 3 binary of 3 total gives Binary, 2 binary of 5 total gives AnalogBinary,
            // and 0 binary gives Analog.
            if (binarChannelsCount > 0)
            {
                if (binarChannelsCount == totalChannelsCount) return VisualChartMode.Binary;
                else return VisualChartMode.AnalogBinary;
            }
            else return VisualChartMode.Analog;
        }

        /// <summary>
        /// Puts the chart wraps of the current layout back into the panels after a preview took
        /// them out. In the Analog and Binary cases SecondaryPanel is not touched, so it keeps the
        /// null that Print or ExportToPdf left in it.
        /// </summary>
        private void SetChartVisualFromMode()
        {
            switch (chartVisualMode)
            {
                case VisualChartMode.Analog:
                    MainPanel = graphAnalog;
                    break;
                case VisualChartMode.Binary:
                    MainPanel = graphBinary;
                    break;
                default:
                    MainPanel = graphAnalog;
                    SecondaryPanel = graphBinary;
                    break;
            }
        }

        /// <summary>
        /// Closes print dialog
        /// </summary>
        private void ClosePrintDialog()
        {
            // Release all print dialog stuff  
            printDialogPanel = null;
            // The preview view model is released before the same chart wraps are put back into
            // MainPanel and SecondaryPanel, and the owner's update callback runs only after they
            // are back.
            if (ppvm != null) ppvm.Release();
            SetChartVisualFromMode();
            DialogPanel = null;
            IsDialogPanelVisible = false;
            if (OnChartUpdate != null) OnChartUpdate();
            ppvm = null;
            ppm = null;
        }

        /// <summary>
        /// Closes export dialog
        /// </summary>
        private void CloseExportDialog()
        {
            // Release all print dialog stuff  
            printDialogPanel = null;
            // Same close path as the print dialog, but ppm is left as it is, since ExportToPdf
            // never sets it.
            if (ppvm != null) ppvm.Release();
            SetChartVisualFromMode();
            DialogPanel = null;
            IsDialogPanelVisible = false;
            if (OnChartUpdate != null) OnChartUpdate();
            ppvm = null;
        }

        /// <summary>
        /// Show print panel, heavy method, the screen view area same as rendered panels requets 
        /// huge time to rerender combined with Panel rerender
        /// </summary>
        public void Print()
        {
            // Works as a toggle: while any dialog panel is visible, the call takes the print close
            // path and reports print as hidden instead of opening a new preview.
            if (IsDialogPanelVisible)
            {
                // Closes print dialog
                ClosePrintDialog();
                // Sends event (message exchange interface style) to owner
                if (ChangeIsPrintVisibleEvent != null) ChangeIsPrintVisibleEvent(this, new BoolChangeEventArgs(false));
                return;
            }

            // The preview may have set this to Disabled before printing, so it is reset to Auto
            // for the new preview.
            PrintDialogScrollBarVisibility = ScrollBarVisibility.Auto;
            // Hides graphs data series for print previews new deffinition request
            MainPanel = null;
            // The chart wraps are taken out of the main panels because the same instances are
            // passed to the preview view model below, and a WPF element can have only one parent
            // at a time.
            SecondaryPanel = null;
            // Create print preview model instance
            ppm = new PrintPreviewModel();
            // Create print dialog for one page only
            ppvm = new PrintPreviewViewModel(ppm, graphAnalog, graphBinary, AnalogViewModel.GraphSettingsData, RecordData,
                chartVisualMode, binarChannelsCount);
            // The close and before-print handlers are attached before the preview is shown, so
            // closing it from inside the dialog runs ClosePrintDialog and restores the charts.
            ppvm.OnPrintPreviewClose += PrintPreviewCloseHandler;
            ppvm.OnPrintPreviewBeforePrint += PrintPreviewBeforePrintHandler;
            // Renders dialog and sets its data context to print dialog main view
            printDialogPanel = new PrintPreview { DataContext = ppvm };

            // Display print dialog panel
            DialogPanel = printDialogPanel;
            // The owner is notified after the panel is already set, so any subscriber sees the
            // print preview in place.
            IsDialogPanelVisible = true;
            // Sends event (message exchange interface style) to owner if it subscribed
            if (ChangeIsPrintVisibleEvent != null) ChangeIsPrintVisibleEvent(this, new BoolChangeEventArgs(true));
        }

        /// <summary>
        /// Show export panel, heavy method, the screen view area same as rendered panels requets 
        /// huge time to rerender combined with Panel rerender
        /// </summary>
        public void ExportToPdf()
        {
            // Same toggle as Print: if any dialog is open, the export close path runs and export
            // is reported hidden.
            if (IsDialogPanelVisible)
            {
                CloseExportDialog();
                if (ChangeIsExportVisibleEvent != null) ChangeIsExportVisibleEvent(this, new BoolChangeEventArgs(false));
                return;
            }


            // Hides graphs data series for print previews new deffinition request
            MainPanel = null;
            // As in Print, the shared chart wraps leave the main panels before they are handed to
            // the export preview.
            SecondaryPanel = null;
            // Create print dialog for one page only
            ppvm = new PrintPreviewViewModel(graphAnalog, graphBinary, RecordData,
                chartVisualMode, binarChannelsCount);
            // Renders dialog and sets its data context to print dialog main view
            printDialogPanel = new PrintPreviewExport { DataContext = ppvm };
            ppvm.OnPrintPreviewClose += ExportPreviewCloseHandler;
            ppvm.OnPrintPreviewBeforePrint += PrintPreviewBeforePrintHandler;

            // Display print dialog panel
            DialogPanel = printDialogPanel;
            IsDialogPanelVisible = true;
            // Sends event (message exchange interface style) to owner if it subscribed
            if (ChangeIsExportVisibleEvent != null) ChangeIsExportVisibleEvent(this, new BoolChangeEventArgs(true));
        }

        /// <summary>
        /// Attached to the help view model's close callback in Load.
        /// </summary>
        private void HelpCloseHandler(object sender, EventArgs e)
        {
            HideHelp();
        }

        /// <summary>
        /// Requested when owner gets graph package from external service
        /// </summary>
        /// <param name="binarChannelsCount">Binary channels count</param>
        /// <param name="totalChannelsCount">Total channels count</param>
        /// <param name="seriesDataContainer">All channels metadata and timebase datas</param>
        public void Load(int binarChannelsCount, int totalChannelsCount, ObservableCollection<SharedSeriesDataItem> seriesDataContainer)
        {
            // Earlier chart wraps are disposed first, so a repeated Load does not keep the
            // previous charts.
            ReleaseGraph();
            // The counts are set before the layout is chosen, because GetChartVisualMode reads the
            // backing fields.
            BinarChannelsCount = binarChannelsCount;
            TotalChannelsCount = totalChannelsCount;

            // The analog chart shows its own scrollbar only when no binary chart is present.
            GraphSettingsData.GraphAllInOneSettings.AnalogScrollBarVisible = (BinarChannelsCount == 0);

            // New item view models are assigned through the fields, so AnalogViewModel and
            // BinarViewModel raise no change notification here; the views get them as DataContext
            // when the wraps are created below.
            analogViewModel = new AllInOneItemViewModel(GraphSettingsData);
            binarViewModel = new AllInOneItemViewModel(GraphSettingsData);

            // Everything that creates WPF objects (series, styles, templates, views) runs
            // synchronously on the UI dispatcher, so Load may be called from another thread and
            // returns only after the screen is built.
            mainDispatcher.Invoke(new Action(() =>
            {
                int binarIncrementor = 0;
                int analogIncrementor = 0;

                // Channels are taken in container order, and that order decides each series' color
                // index and its position inside its chart, which templates later rely on.
                foreach (SharedSeriesDataItem item in seriesDataContainer)
                {
                    #region Create and initialize graph stuff
                    // Creates a new graph data series
                    CommonFastLineRenderableSeries rs = new CommonFastLineRenderableSeries();

                    #region rollover marker style
                    // Rollover marker setup
                    var pathEllipse = new FrameworkElementFactory(typeof(Ellipse));
                    // Each series gets its own 6 by 6 ellipse rollover marker whose stroke and
                    // fill come from a resource reference, so they follow the active theme.
                    pathEllipse.Name = StrConst.FixElemNameEllipse;
                    pathEllipse.SetResourceReference(Shape.StrokeProperty, StrConst.FixElemPropAllInOneRolloverLineColor);
                    pathEllipse.SetValue(Shape.StrokeThicknessProperty, 1.0);
                    pathEllipse.SetResourceReference(Shape.FillProperty, StrConst.FixElemPropAllInOneRolloverLineColor);
                    pathEllipse.SetValue(Ellipse.WidthProperty, 6.0);
                    pathEllipse.SetValue(Ellipse.HeightProperty, 6.0);

                    ControlTemplate ct = new ControlTemplate(typeof(PointMarker));
                    ct.VisualTree = pathEllipse;

                    Style s = new Style(typeof(FastLineRenderableSeries));
                    s.Setters.Add(new Setter(BaseRenderableSeries.RolloverMarkerTemplateProperty, ct));

                    rs.Style = s;
                    #endregion rollover marker style
                    rs.Unit = item.Unit;
                    rs.QuantityDecs = item.QuantityDecs;
                    rs.DataSeries = item.Data;

                    if (item.IsBinar)
                    {
                        // Colors are counted separately per kind: the first analog and the first
                        // binary channel both get GetLineColor(0), the second of each gets index
                        // 1, and so on.
                        rs.SeriesColor = GraphLineColors.GetLineColor(binarIncrementor);
                        binarIncrementor++;
                    }
                    else
                    {
                        rs.SeriesColor = GraphLineColors.GetLineColor(analogIncrementor);
                        analogIncrementor++;
                    }
                    // Every series starts on the primary Y axis; only the settings or a loaded
                    // template move a series to the secondary axis.
                    rs.YAxisId = StrConst.FixLineYAxisId;

                    rs.IsDigitalLine = item.IsBinar;

                    // Creates a new channel series view model
                    VisionChartSeriesVM chartSVM = new VisionChartSeriesVM(item.Data, rs);
                    // Lets a series view model ask for the Y2 axis check when its axis binding
                    // changes.
                    chartSVM.ChangeY2AxisVisibilityAction += Y2AxisIsShownSet;
                    if (item.IsBinar)
                    {
                        // Binary lines also carry the texts shown for their true and false states.
                        BinarViewModel.AddNewBinaryLine(chartSVM, item.BinarStateTrueDescription, item.BinarStateFalseDescription);
                    }
                    else
                    {
                        AnalogViewModel.AddNewAnalogLine(chartSVM);
                    }
                    #endregion Create and initialize graph stuff
                }

                // The layout is chosen after all series are added and before the settings view
                // model, which needs it.
                chartVisualMode = GetChartVisualMode();
                settingsVM = new AllInOneGraphSettingsViewModel(GraphSettingsData, chartVisualMode);
                // Pressing OK in settings only hides the dialog through HideGraphSettings.
                settingsVM.OkCommandDelegate = () => HideGraphSettings();
                optionsPanel = new AllInOneGraphSettings { DataContext = settingsVM };
                AllInOneHelpViewModel helpVM = new AllInOneHelpViewModel();
                helpVM.OnCloseHelp = HelpCloseHandler;
                helpPanel = new AllInOneHelp { DataContext = helpVM };
                switch (chartVisualMode)
                {
                    case VisualChartMode.Analog:

                        // Analog layout: only the analog wrap is built and the secondary panel is
                        // cleared.
                        graphAnalog = new GraphAllInOneAnalogWrap { DataContext = AnalogViewModel };

                        MainPanel = graphAnalog;
                        SecondaryPanel = null;
                        break;
                    case VisualChartMode.Binary:

                        graphBinary = new GraphAllInOneBinarWrap { DataContext = BinarViewModel };
                        // Layouts with a binary chart seed its scrollbar with the first and last
                        // timestamps of the prepared record data.
                        BinarViewModel.InitializeScrollBarSeriesData(
                            RecordData.PreparedRecordData.MinDateTime,
                            RecordData.PreparedRecordData.MaxDateTime);

                        MainPanel = graphBinary;
                        SecondaryPanel = null;
                        break;
                    default:

                        // Mixed layout: analog chart in the main panel and binary chart in the
                        // secondary panel.
                        graphAnalog = new GraphAllInOneAnalogWrap { DataContext = AnalogViewModel };
                        graphBinary = new GraphAllInOneBinarWrap { DataContext = BinarViewModel };
                        BinarViewModel.InitializeScrollBarSeriesData(
                            RecordData.PreparedRecordData.MinDateTime,
                            RecordData.PreparedRecordData.MaxDateTime);

                        MainPanel = graphAnalog;
                        SecondaryPanel = graphBinary;
                        break;
                }

            }));
            // Removing the handler before adding it keeps exactly one subscription when Load is
            // called more than once on the same settings object.
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.PropertyChanged -= AxesXSettings_PropertyChanged;
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.PropertyChanged += AxesXSettings_PropertyChanged;
            // The handler is attached before the shared range is set, so a SharedXRange change
            // raised here reaches ActualizeZoomDesc and fills the date and time fields.
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.InitializeSharedXRange(
                                        RecordData.PreparedRecordData.MinDateTime, 
                                        RecordData.PreparedRecordData.MaxDateTime);
        }

        /// <summary>
        /// Reacts only to SharedXRange changes; other axis setting changes are ignored.
        /// </summary>
        private void AxesXSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SharedXRange")
            {
                ActualizeZoomDesc();
            }
        }

        /// <summary>
        /// Writes actual zoom time from-to operations underneath of the graph
        /// </summary>
        public void ActualizeZoomDesc()
        {
            // The shared range bounds are cast to DateTime, so the X axis must hold date values.
            DateTime minVal = (DateTime)GraphSettingsData.GraphAllInOneSettings.AxesXSettings.SharedXRange.Min;
            DateTime maxVal = (DateTime)GraphSettingsData.GraphAllInOneSettings.AxesXSettings.SharedXRange.Max;
            // Each bound is split into a date at midnight and a time of day in whole seconds, so
            // milliseconds are dropped: 10:05:07.450 shows as 10:05:07. Each setter also sets
            // IsEnabledApplyFilter to true.
            StartDate = new DateTime(minVal.Year, minVal.Month, minVal.Day);
            StartTime = new TimeSpan(minVal.Hour, minVal.Minute, minVal.Second);
            EndDate = new DateTime(maxVal.Year, maxVal.Month, maxVal.Day);
            EndTime = new TimeSpan(maxVal.Hour, maxVal.Minute, maxVal.Second);
        }

        /// <summary>
        /// Sets to start date in date and time textboxes
        /// </summary>
        public void SetMinDateTime()
        {
            // Uses the raw record data, not the prepared data that Load used for the axis range.
            StartDate = new DateTime(
                RecordData.RecordData.MinDateTime.Year,
                RecordData.RecordData.MinDateTime.Month,
                RecordData.RecordData.MinDateTime.Day);
            StartTime = new TimeSpan(
                RecordData.RecordData.MinDateTime.Hour,
                RecordData.RecordData.MinDateTime.Minute,
                RecordData.RecordData.MinDateTime.Second);
        }

        /// <summary>
        /// Sets to end date in date and time textboxes
        /// </summary>
        public void SetMaxDateTime()
        {
            EndDate = new DateTime(
                RecordData.RecordData.MaxDateTime.Year,
                RecordData.RecordData.MaxDateTime.Month,
                RecordData.RecordData.MaxDateTime.Day);
            // Whole seconds only; the EndTime getter then adds 999 ms when the filter is applied.
            EndTime = new TimeSpan(
                RecordData.RecordData.MaxDateTime.Hour,
                RecordData.RecordData.MaxDateTime.Minute,
                RecordData.RecordData.MaxDateTime.Second);
        }

        /// <summary>
        /// Apply filter clicked
        /// </summary>
        private void ApplyFilter()
        {
            // Builds datetime from date and time texboxes, and applies zooming 
            DateTime realStart = startDate.Add(startTime);
            // The start uses the stored time field and the end uses the EndTime getter, so the end
            // covers its whole last second: 2024-style date plus 12:00:00 becomes 12:00:00.999.
            DateTime realEnd = endDate.Add(EndTime);
            // Zooming writes the shared range, and its change notification rewrites the date and
            // time fields through ActualizeZoomDesc.
            ZoomTo(realStart, realEnd);
        }

        /// <summary>
        /// Zooms graph to maximum visible range for both Analog and Binary graphs
        /// </summary>
        public void ZoomShowAll()
        {
            // Both charts follow one shared X range, so one call on the shared axis settings zooms
            // both of them.
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.AutoSharedXRange();
        }

        /// <summary>
        /// Zooms graph to set value for both Analog and Binary graphs
        /// </summary>
        public void ZoomTo(DateTime minDateTime, DateTime maxDateTime)
        {
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.SetSharedXRange(minDateTime, maxDateTime);
        }

        /// <summary>
        /// Saves template with any view settings to zoom period, axes range and style for cahnnels
        /// </summary>
        private void SaveTemplate()
        {
            // Captures the current zoom, each channel's look and the Y axis settings into a
            // template model, then writes it as XML to a file the user picks.
            AllInOneTemplateModel templateModel = new AllInOneTemplateModel();
            templateModel.FromDt = (DateTime)GraphSettingsData.GraphAllInOneSettings.AxesXSettings.SharedXRange.Min;
            templateModel.ToDt = (DateTime)GraphSettingsData.GraphAllInOneSettings.AxesXSettings.SharedXRange.Max;
            // Now save each channels view settings
            templateModel.AnalogChannelTemplates = new List<ChannelTemplateModel>();
            foreach (IChartSeriesViewModel cs in AnalogViewModel.ItemVM.SeriesViewModels)
            {
                ChannelTemplateModel channelTemplate = new ChannelTemplateModel();
                // Any axis id other than the primary one is saved as a second-axis channel.
                channelTemplate.HasSecondYAxis = cs.RenderSeries.YAxisId != StrConst.FixLineYAxisId;
                Color c = cs.RenderSeries.SeriesColor;
                // Colors are saved as hex ARGB: A 255, R 0, G 128, B 255 gives "#FF0080FF".
                channelTemplate.Color = String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
                channelTemplate.Thickness = cs.RenderSeries.StrokeThickness;
                templateModel.AnalogChannelTemplates.Add(channelTemplate);
            }
            // Binary templates are written only when binary channels exist; otherwise the list is
            // not assigned here.
            if (binarChannelsCount > 0)
            {
                templateModel.BinaryChannelTemplates = new List<ChannelTemplateModel>();
                foreach (IChartSeriesViewModel cs in BinarViewModel.ItemVM.SeriesViewModels)
                {
                    // Binary channel entries save color and thickness only, without an axis flag.
                    ChannelTemplateModel channelTemplate = new ChannelTemplateModel();
                    Color c = cs.RenderSeries.SeriesColor;
                    channelTemplate.Color = String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
                    channelTemplate.Thickness = cs.RenderSeries.StrokeThickness;
                    templateModel.BinaryChannelTemplates.Add(channelTemplate);
                }
            }

            templateModel.IsLegendVisible = GraphSettingsData.GraphAllInOneSettings.IsLegendVisible;

            // Auto range is stored as true only for AutoRange.Always; any other mode is saved as
            // false with its from and to values.
            templateModel.Y1AutoRange = GraphSettingsData.GraphAllInOneSettings.AxisYSettings.RangeMode == AutoRange.Always;
            templateModel.Y1From = GraphSettingsData.GraphAllInOneSettings.AxisYSettings.FromValue;
            templateModel.Y1To = GraphSettingsData.GraphAllInOneSettings.AxisYSettings.ToValue;
            templateModel.Y2AutoRange = GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.RangeMode == AutoRange.Always;
            templateModel.Y2From = GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.FromValue;
            templateModel.Y2To = GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.ToValue;

            // The templates folder under the data folder is created if needed so the save dialog
            // can open in it.
            string templatesFolder = System.IO.Path.Combine(GraphSettingsData.DataFolderPath, "Templates");
            if (!Directory.Exists(templatesFolder))
            {
                Directory.CreateDirectory(templatesFolder);
            }
            SaveFileDialog sdl = new SaveFileDialog();
            sdl.Filter = "xml files (*.xml)|*.xml";
            sdl.InitialDirectory = templatesFolder;
            sdl.FileName = "Template";
            bool? result = sdl.ShowDialog();
            // A cancelled or closed dialog returns without writing anything.
            if (result != true)
            {
                return;
            }
            string fileName = sdl.FileName;
            try
            {
                // The serializer is built from the runtime type of the model, and the writer is
                // closed by the using block even if serialization throws.
                XmlSerializer serializer = new XmlSerializer(templateModel.GetType());
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    serializer.Serialize(writer, templateModel);
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating or writing the file is reported through the delegate
                // as its message and the method returns.
                IOExceptionDelegate?.Invoke(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Load graph view template
        /// </summary>
        private void LoadTemplate()
        {
            // Shows the template picker in the dialog slot and applies the chosen template through
            // the LoadedTemplateEvent handler below.
            LoadTemplateView dialogView = new LoadTemplateView();
            LoadTemplateVM templateVM = new LoadTemplateVM(GraphSettingsData.DataFolderPath, RecordData,
                analogViewModel, binarViewModel);
            dialogView.DataContext = templateVM;
            // Closing the picker restores the Auto scrollbar that was disabled when it opened and
            // empties the dialog slot.
            templateVM.CloseLoadTemplateDialogEvent += () =>
            {
                PrintDialogScrollBarVisibility = ScrollBarVisibility.Auto;
                DialogPanel = null;
                IsDialogPanelVisible = false;
            };
            templateVM.LoadedTemplateEvent += (AllInOneTemplateModel allInOneTemplateModel) =>
            {
                // The allowed zoom window is the record span widened on both sides by the axis
                // offset percentage. Example: record 10:00 to 12:00 with OffSetPercent 5 gives 6
                // minutes of offset, so the window runs from 09:54 to 12:06.
                double xAxisOffsetPercent = GraphSettingsData.GraphAllInOneSettings.AxesXSettings.OffSetPercent / 100.0;
                TimeSpan recordLength = RecordData.RecordData.MaxDateTime - RecordData.RecordData.MinDateTime;
                long xAxisOffsetTicks = (long)(recordLength.Ticks * xAxisOffsetPercent);
                DateTime rangeMin = RecordData.RecordData.MinDateTime.AddTicks(-xAxisOffsetTicks);
                DateTime rangeMax = RecordData.RecordData.MaxDateTime.AddTicks(xAxisOffsetTicks);
                DateTime realMin = rangeMin;
                DateTime realMax = rangeMax;
                // Zoom analog and binary charts
                if (allInOneTemplateModel.FromDt.HasValue &&
                    (   rangeMin < allInOneTemplateModel.FromDt.Value && allInOneTemplateModel.FromDt.Value < rangeMax)
                        )
                {
                    realMin = allInOneTemplateModel.FromDt.Value;
                }
                // A saved end must lie after the chosen start and before the window end; otherwise
                // the window end is kept, so ToDt 12:10 falls back to 12:06.
                if (allInOneTemplateModel.ToDt.HasValue &&
                    (realMin < allInOneTemplateModel.ToDt.Value && allInOneTemplateModel.ToDt.Value < rangeMax)
                        )
                {
                    realMax = allInOneTemplateModel.ToDt.Value;
                }
                ZoomTo(realMin, realMax);
                // Set style to analog channels
                int i = 0;
                // Templates are matched to series by position: series past the end of the template
                // list keep their style, and extra template entries are ignored.
                foreach (IChartSeriesViewModel cs in AnalogViewModel.ItemVM.SeriesViewModels)
                {
                    if (allInOneTemplateModel.AnalogChannelTemplates != null)
                    {
                        if (i < allInOneTemplateModel.AnalogChannelTemplates.Count)
                        {
                            ChannelTemplateModel ct = allInOneTemplateModel.AnalogChannelTemplates[i];
                            if (ct.Thickness.HasValue)
                            {
                                cs.RenderSeries.StrokeThickness = ct.Thickness.Value;
                            }
                            if (ct.HasSecondYAxis.HasValue)
                            {
                                // Only an axis flag that is present moves a series; an entry
                                // without it keeps the current axis.
                                cs.RenderSeries.YAxisId = ct.HasSecondYAxis.Value ? StrConst.FixLineY2AxisId : StrConst.FixLineYAxisId;
                            }
                            // A null brush from the template leaves the series color unchanged.
                            SolidColorBrush scb = ct.GetColor();
                            if (scb != null)
                            {
                                cs.RenderSeries.SeriesColor = scb.Color;
                            }
                        }
                    }
                    i++;
                }
                // Set style to binary channels
                i = 0;
                // Binary templates carry no axis flag, so only thickness and color are applied to
                // binary series.
                if (BinarChannelsCount > 0)
                {
                    foreach (IChartSeriesViewModel cs in BinarViewModel.ItemVM.SeriesViewModels)
                    {
                        if (allInOneTemplateModel.BinaryChannelTemplates != null)
                        {
                            if (i < allInOneTemplateModel.BinaryChannelTemplates.Count)
                            {
                                ChannelTemplateModel ct = allInOneTemplateModel.BinaryChannelTemplates[i];
                                if (ct.Thickness.HasValue)
                                {
                                    cs.RenderSeries.StrokeThickness = ct.Thickness.Value;
                                }
                                SolidColorBrush scb = ct.GetColor();
                                if (scb != null)
                                {
                                    cs.RenderSeries.SeriesColor = scb.Color;
                                }
                            }
                        }
                        i++;
                    }
                }
                // Runs after all axis assignments so the Y2 axis visibility matches the loaded
                // template.
                Y2AxisIsShownSet();

                if (allInOneTemplateModel.IsLegendVisible.HasValue)
                {
                    GraphSettingsData.GraphAllInOneSettings.IsLegendVisible = allInOneTemplateModel.IsLegendVisible.Value;
                }
                if (allInOneTemplateModel.Y1AutoRange.HasValue)
                {
                    GraphSettingsData.GraphAllInOneSettings.AxisYSettings.RangeMode =
                        allInOneTemplateModel.Y1AutoRange.Value ? AutoRange.Always : AutoRange.Never;
                    // Fixed from and to values are applied only when the mode became manual and
                    // both bounds are present; auto range keeps the current values.
                    if(GraphSettingsData.GraphAllInOneSettings.AxisYSettings.RangeMode == AutoRange.Never &&
                        allInOneTemplateModel.Y1From.HasValue && allInOneTemplateModel.Y1To.HasValue)
                    {
                        GraphSettingsData.GraphAllInOneSettings.AxisYSettings.FromValue = allInOneTemplateModel.Y1From.Value;
                        GraphSettingsData.GraphAllInOneSettings.AxisYSettings.ToValue = allInOneTemplateModel.Y1To.Value;
                    }
                }
                if (allInOneTemplateModel.Y2AutoRange.HasValue)
                {
                    GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.RangeMode =
                        allInOneTemplateModel.Y2AutoRange.Value ? AutoRange.Always : AutoRange.Never;
                    if (GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.RangeMode == AutoRange.Never &&
                           allInOneTemplateModel.Y2From.HasValue && allInOneTemplateModel.Y2To.HasValue)
                    {
                        GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.FromValue = allInOneTemplateModel.Y2From.Value;
                        GraphSettingsData.GraphAllInOneSettings.AxisY2Settings.ToValue = allInOneTemplateModel.Y2To.Value;
                    }
                }
            };
            // The picker becomes the shared dialog with its scrollbar disabled; the close handler
            // above sets it back to Auto.
            DialogPanel = dialogView;
            PrintDialogScrollBarVisibility = ScrollBarVisibility.Disabled;
            IsDialogPanelVisible = true;
        }

        /// <summary>
        /// Releases all shared views
        /// </summary>
        private void ReleaseGraph()
        {
            // Disposal runs on the UI thread, and the fields are cleared so a later Load creates
            // new wraps and nothing else uses the disposed ones.
            mainDispatcher.Invoke(new Action(() =>
            {
                if (graphAnalog != null)
                {
                    graphAnalog.Dispose();
                    graphAnalog = null;
                }
                if (graphBinary != null)
                {
                    graphBinary.Dispose();
                    graphBinary = null;
                }
            }));
        }

        /// <summary>
        /// Releases all the managed and unmanaged resources used by this instance
        /// </summary>
        public void Dispose()
        {
            // The handler is removed from the shared settings object so later range changes no
            // longer call into this instance, and then the chart wraps are disposed.
            GraphSettingsData.GraphAllInOneSettings.AxesXSettings.PropertyChanged -= AxesXSettings_PropertyChanged;
            ReleaseGraph();
        }
    }
}
