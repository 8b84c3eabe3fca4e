/*
 * Builds the channel-by-channel chart view. Load turns each shared series entry into a
 * GraphItemViewModel with its own pane, main line, optional hidden min/max lines, Y-axis labelling
 * and a height chosen from the channel count. It then fills a two-point scrollbar series and sets
 * up the shared X range from the record's time span. Print and ExportToPdf both go through
 * GetPreparedReport, which walks a view's rendered item containers and snapshots each visible
 * chart into a report. The zoom methods only forward to the shared X-axis settings of the
 * channel-by-channel graph settings.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Reports;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Reports.Objects;
using Melvitia.Turtle.ControlLibrary.Graphs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using System.Windows.Threading;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    public class ChanByChanViewModel : GraphBaseViewModel
    {
        /// <summary>
        /// Receives the exception message when the PDF export fails with an IOException; with no
        /// delegate assigned, the failure produces no message at all.
        /// </summary>
        public DialogOkDelegateParam IOExceptionDelegate;

        /// <summary>
        /// Dispatcher on which Load rebuilds GraphItems and the scrollbar series.
        /// </summary>
        private System.Windows.Threading.Dispatcher mainDispatcher;

        public GraphSettingsModel GraphSettingsData
        {
            get;
            private set;
        }

        public RecordModel RecordData
        {
            get;
            private set;
        }

        private IDataSeries scrollBarSeriesData;
        /// <summary>
        /// Holds only the record's first and last timestamps (see Load), so the scrollbar spans the
        /// whole record. The setter notifies only when a different instance is assigned.
        /// </summary>
        public IDataSeries ScrollBarSeriesData
        {
            get { return scrollBarSeriesData; }
            set
            {
                if (scrollBarSeriesData == value)
                    return;
                scrollBarSeriesData = value;
                OnPropertyChanged("ScrollBarSeriesData");
            }
        }

        public FilterViewModel FilterViewModel { get; protected set; }
        public ChanByChanViewModel(GraphSettingsModel aGraphSettingsData, RecordModel aRecordData, FilterViewModel filterViewModel, System.Windows.Threading.Dispatcher aMainDispatcher)
        {
            this.GraphSettingsData = aGraphSettingsData;
            this.RecordData = aRecordData;
            this.mainDispatcher = aMainDispatcher;
            this.FilterViewModel = filterViewModel;

            ThemeManager.AddTheme(StrConst.FixThemeMelvitia, new MelvitiaTheme());
            // Starts empty; Load replaces it with a fresh series through the property so that
            // bindings are notified.
            scrollBarSeriesData = new XyDataSeries<DateTime, double>();
        }

        /// <summary>
        /// Invoke runs synchronously, so every item already exists when InitializeSharedXRange runs
        /// afterwards on the calling thread. A second call replaces GraphItems and the scrollbar
        /// series rather than appending to them.
        /// </summary>
        public void Load(ObservableCollection<SharedSeriesDataItem> seriesDataContainer) 
        {           
            mainDispatcher.Invoke(() =>
            {
                GraphItems = new ObservableCollection<GraphItemViewModel>();
                ScrollBarSeriesData = new XyDataSeries<DateTime, double>();
                GraphItemViewModel itemVM = null;


                // One label provider is shared by every binary channel in this load, and each
                // binary channel adds its true/false descriptions to it in turn.
                BinarLabelProvider binarLabelProvider = new BinarLabelProvider();
                foreach (var item in seriesDataContainer)
                {
                    ChanByChanFastLineRenderableSeries chanByChanRenderSeries = new ChanByChanFastLineRenderableSeries();
                    // Main line: standard type, blue, on the fixed line Y axis, using the
                    // channel's alarm palette and digital drawing when the channel is binary.
                    chanByChanRenderSeries.ChanByChanFastLineType = ChanByChanFastLineTypeEnum.Std;
                    chanByChanRenderSeries.Unit = item.Unit;
                    chanByChanRenderSeries.QuantityDecs = item.QuantityDecs;
                    chanByChanRenderSeries.DataSeries = item.Data;
                    chanByChanRenderSeries.PaletteProvider = item.AlarmProvider;
                    chanByChanRenderSeries.IsDigitalLine = item.IsBinar;
                    chanByChanRenderSeries.SeriesColor = Colors.Blue;
                    chanByChanRenderSeries.YAxisId = StrConst.FixLineYAxisId;
                    ChartSeriesViewModel seriesVM = new ChartSeriesViewModel(item.Data, chanByChanRenderSeries);
                    itemVM = new GraphItemViewModel(GraphSettingsData);

                    // Min/max envelopes are built only for analog channels with averaged data.
                    // They start hidden and are shown through
                    // GraphItemViewModel.IsVisibleMinMaxLines. Assigning MinLine and MaxLine also
                    // adds them to SeriesViewModels, so they come before the main series in that
                    // collection.
                    if (item.IsBinar == false && item.IsAvgMinMax)
                    {
                        ChanByChanFastLineRenderableSeries chanByChanRenderSeriesMin = new ChanByChanFastLineRenderableSeries() ;
                        chanByChanRenderSeriesMin.ChanByChanFastLineType = ChanByChanFastLineTypeEnum.Min;
                        chanByChanRenderSeriesMin.Unit = item.Unit;
                        chanByChanRenderSeriesMin.QuantityDecs = item.QuantityDecs;
                        chanByChanRenderSeriesMin.DataSeries = item.Data;
                        chanByChanRenderSeriesMin.IsDigitalLine = false;
                        chanByChanRenderSeriesMin.SeriesColor = Colors.Gray;
                        chanByChanRenderSeriesMin.YAxisId = StrConst.FixLineYAxisId;
                        chanByChanRenderSeriesMin.IsVisible = false;

                        ChartSeriesViewModel seriesVMMin = new ChartSeriesViewModel(item.DataMin, chanByChanRenderSeriesMin);
                        itemVM.MinLine = seriesVMMin;

                        ChanByChanFastLineRenderableSeries chanByChanRenderSeriesMax = new ChanByChanFastLineRenderableSeries();
                        chanByChanRenderSeriesMax.ChanByChanFastLineType = ChanByChanFastLineTypeEnum.Max;
                        chanByChanRenderSeriesMax.Unit = item.Unit;
                        chanByChanRenderSeriesMax.QuantityDecs = item.QuantityDecs;
                        chanByChanRenderSeriesMax.DataSeries = item.Data;
                        chanByChanRenderSeriesMax.IsDigitalLine = false;
                        chanByChanRenderSeriesMax.SeriesColor = Colors.Gray;
                        chanByChanRenderSeriesMax.YAxisId = StrConst.FixLineYAxisId;
                        chanByChanRenderSeriesMax.IsVisible = false;
                        ChartSeriesViewModel seriesVMMax = new ChartSeriesViewModel(item.DataMax, chanByChanRenderSeriesMax);
                        itemVM.MaxLine = seriesVMMax;
                    }              

                    itemVM.SeriesViewModels.Add(seriesVM);
                    itemVM.Title = item.Data.SeriesName;
                    // Binary channels switch off automatic ticks, so their Y axis is labelled by
                    // the shared binary label provider instead.
                    itemVM.ItemYAxisAutoTicks = !item.IsBinar;
                    if (item.IsBinar == true)
                    {
                        binarLabelProvider.AddBinarStates(item.BinarStateTrueDescription, item.BinarStateFalseDescription);
                        itemVM.ItemYAxisLabelProvider = binarLabelProvider;
                        // Binary panes may shrink to 50, whereas analog panes keep the
                        // constructor's minimum of 100.
                        itemVM.ItemHeightMin = 50d;
                        // The height depends on the total channel count, binary or not. One
                        // channel gives 300. Two to six channels give 500 divided by the count
                        // using integer division, e.g. 3 channels gives 166. Seven or more give
                        // 60.
                        if (seriesDataContainer.Count == 1)
                        {
                            itemVM.ItemHeight = 300d;
                        }
                        else if (seriesDataContainer.Count < 7)
                        {
                            itemVM.ItemHeight = 500 / seriesDataContainer.Count;
                        }
                        else
                        {
                            itemVM.ItemHeight = 60d;
                        }
                    }
                    else
                    {
                        // Analog heights: one channel gives 400, two to five give 600 divided by
                        // the count (e.g. 4 channels gives 150), and six or more give 120.
                        if (seriesDataContainer.Count == 1)
                        {
                            itemVM.ItemHeight = 400d;
                        }
                        else if (seriesDataContainer.Count < 6)
                        {
                            itemVM.ItemHeight = 600 / seriesDataContainer.Count;
                        }
                        else
                        {
                            itemVM.ItemHeight = 120d;
                        }
                    }

                    GraphItems.Add(itemVM);
                }
                // Two points at the record's min and max time, both with Y 0, span the scrollbar.
                // If min is later than max, the series stays empty.
                if (RecordData.PreparedRecordData.MinDateTime <= RecordData.PreparedRecordData.MaxDateTime)
                {
                    ((XyDataSeries<DateTime, double>)scrollBarSeriesData).Append(RecordData.PreparedRecordData.MinDateTime, 0);
                    ((XyDataSeries<DateTime, double>)scrollBarSeriesData).Append(RecordData.PreparedRecordData.MaxDateTime, 0);
                }
            });
            // Uses the same min/max bounds whether or not the scrollbar series was filled.
            GraphSettingsData.GraphChanByChanSetting.AxesXSettings.InitializeSharedXRange(RecordData.PreparedRecordData.MinDateTime, RecordData.PreparedRecordData.MaxDateTime);
        }



        #region Export

        #region pdf
        /// <summary>
        /// Metoda slouzi pro tisky z CHANBYCHAN zobrazení
        /// </summary>
        public void Print(UserControl chanByChanView)
        {            
            // Nothing is shown when the view has no items control with the expected name, since
            // the report then comes back null.
            ReportCharts report = GetPreparedReport(chanByChanView);
            if (report != null)
            {
                report.Show();
            }
        }


        /// <summary>
        /// Metoda slouzi pro export do PDF z CHANBYCHAN zobrazení
        /// </summary>
        public void ExportToPdf(UserControl chanByChanView)
        {
            ReportCharts report = GetPreparedReport(chanByChanView);
            if (report != null)
            {
                try
                {
                    // The PDF goes beside the source file, named after it without extension plus
                    // an underscore and the export suffix; e.g. a source named run.rec gives run_
                    // followed by the suffix. Only IOException is caught; any other exception
                    // propagates.
                    report.ExportToAdobe(System.IO.Path.GetDirectoryName(RecordData.SourceFileName),System.IO.Path.GetFileNameWithoutExtension(RecordData.SourceFileName) + "_" + StrConst.EXPORT_GRAPHS_FILE_SUFFIX);
                }
                catch (System.IO.IOException ex)
                {
                    IOExceptionDelegate?.Invoke(ex.Message);
                    return;
                }
            }
        }




        /// <summary>
        /// Returns null when the view lacks the named ItemsControl. Otherwise it returns a report
        /// with one image for each visible GraphItemViewModel whose container is a ContentPresenter
        /// and whose template holds the named chart surface.
        /// </summary>
        private ReportCharts GetPreparedReport(UserControl chanByChanView)
        {
            var itemsElement = chanByChanView.FindName(StrConst.FixNameChanByChanItems);
            ItemsControl itemsControl = null;
            if (itemsElement != null && itemsElement is ItemsControl)
            {
                itemsControl = (ItemsControl)itemsElement;
            }
            else
            {
                return null;
            }


            ReportCharts report = new ReportCharts();
            List<Melvitia.Reports.Objects.ReportChartDataObject> listReportData = new List<ReportChartDataObject>();
            foreach (var item in itemsControl.Items)
            {
                if (item is GraphItemViewModel && (item as GraphItemViewModel).IsVisible == true)
                {
                    // Used as the title whenever the template has no named TextBlock for the
                    // channel name.
                    string chanTitle = StrLocal.FixRecGUIChannelNameUnknown;
                    // ContainerFromItem returns null for an item with no generated container; that
                    // item then fails the ContentPresenter test and is left out of the report.
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                    ContentPresenter presenter = null;
                    if (container is ContentPresenter)
                    {
                        presenter = container as ContentPresenter;
                        var itemTemplate = presenter.ContentTemplate;

                        var chanNameElement = itemTemplate.FindName(StrConst.FixNameChanName, presenter);
                        if (chanNameElement != null && chanNameElement is TextBlock)
                        {
                            chanTitle = (chanNameElement as TextBlock).Text;
                        }

                        var graphItemPanel = itemTemplate.FindName(StrConst.FixNameGraphItemPanel, presenter);
                        if (graphItemPanel != null && graphItemPanel is SciChartSurface)
                        {
                            SciChartSurface sciChartGraphItem = graphItemPanel as SciChartSurface;                            
                            // Captures the surface as currently rendered and converts the WPF
                            // bitmap to a GDI image for the report.
                            listReportData.Add(new ReportChartDataObject(chanTitle, Turtle.ControlLibrary.Graphs.GraphImageConverter.ImageWpfToGDI(sciChartGraphItem.ExportToBitmapSource())));
                        }
                    }
                    
                }
            }
            // The device description and serial are always shown, the file name only when the
            // record's report model asks for it, and the description comes from the graph settings
            // title. Import runs even when no chart images were collected.
            report.Import(StrLocal.FixRecGUIReportGraphTitle, new ParamsInfoCharts() {
                DeviceNameVisible = true,
                DeviceNameValue = RecordData.PreparedRecordData.Header.Device.Description,
                DeviceSerialVisible = true,
                DeviceSerialValue = RecordData.PreparedRecordData.Header.Device.SerialNumber.ToString(),
                RecordFileNameVisible = RecordData.VisionData.ReportModel.ShowFileName,
                RecordFileNameValue = RecordData.SourceFileName,
                ChartsDescriptionVisible = true,
                ChartsDescriptionValue = GraphSettingsData.Title
                },
                listReportData);

            return report;
        }
        #endregion
        #region zoomExtends

        public void ZoomShowAll()
        {
            // Returns the shared X range to automatic, the same action CustomZoomExtentsModifier
            // performs on a double-click.
            GraphSettingsData.GraphChanByChanSetting.AxesXSettings.AutoSharedXRange();
        }

        public void ZoomTo(DateTime minDateTime, DateTime maxDateTime)
        {
            GraphSettingsData.GraphChanByChanSetting.AxesXSettings.SetSharedXRange(minDateTime, maxDateTime);
        }

        public void ZoomTo(DateTime minDateTime, DateTime maxDateTime, byte aOffSetPercent)
        {
            // The offset percentage is passed through unchanged; SetSharedXRange decides how it
            // widens the range.
            GraphSettingsData.GraphChanByChanSetting.AxesXSettings.SetSharedXRange(minDateTime, maxDateTime, aOffSetPercent);
        }


        #endregion
        #endregion
    }
}
