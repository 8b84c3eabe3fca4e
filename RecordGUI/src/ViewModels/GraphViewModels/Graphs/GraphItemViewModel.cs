/*
 * View model for one pane of the channel-by-channel view. It holds the pane's title, series list,
 * visibility, height limits and Y-axis labelling, and each setter notifies only when the value
 * actually changes. Optional min and max envelope lines are kept both as named properties and
 * inside SeriesViewModels, and their render visibility follows IsVisibleMinMaxLines. IsVisible
 * also drives ItemHeightEdited and the visibility of the min/max toggle.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    public class GraphItemViewModel : ViewModelBase, IChildPane
    {
        private string title;
        public ICommand ClosePaneCommand { get; set; }

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                    return;
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public void ZoomExtents()
        {
        }

        private ObservableCollection<IChartSeriesViewModel> seriesViewModels;
        public ObservableCollection<IChartSeriesViewModel> SeriesViewModels
        {
            get { return seriesViewModels; }
            set{
                if (seriesViewModels == value)
                    return;
                seriesViewModels = value;
                OnPropertyChanged("SeriesViewModels");
            }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                // Hiding a pane clears ItemHeightEdited and showing it sets the flag again, so the
                // two flags are equal after every change. The second notification refreshes the
                // derived toggle visibility.
                ItemHeightEdited = isVisible;
                OnPropertyChanged("IsVisible");
                OnPropertyChanged("IsVisibleMinMaxLinesVisibility");
            }
        }

        private bool isVisibleMinMaxLines;
        public bool IsVisibleMinMaxLines
        {
            get { return isVisibleMinMaxLines; }
            set
            {
                // Notifies first, then pushes the value to the envelope render series; a pane
                // without envelopes (binary or non-averaged channels) simply skips them.
                if (isVisibleMinMaxLines == value)
                    return;
                isVisibleMinMaxLines = value;
                OnPropertyChanged("IsVisibleMinMaxLines");
                if (MinLine != null)
                    MinLine.RenderSeries.IsVisible = value;
                if (MaxLine != null)
                    MaxLine.RenderSeries.IsVisible = value;
            }
        }

        /// <summary>
        /// Collapsed when the pane is hidden or has neither envelope line. This is re-evaluated on
        /// IsVisible changes only, because assigning MinLine or MaxLine raises no notification.
        /// </summary>
        public Visibility IsVisibleMinMaxLinesVisibility
        {
            get 
            {
                if (IsVisible && (MinLine != null || MaxLine != null))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed; 
                }
            }
        }

        #region double ItemHeight, ItemHeightMin, ItemHeightMax

        private double itemHeight;
        /// <summary>
        /// The stored height is not clamped to ItemHeightMin or ItemHeightMax; any value is kept as
        /// given.
        /// </summary>
        public double ItemHeight
        {
            get { return itemHeight; }
            set
            {
                if (itemHeight == value)
                    return;
                itemHeight = value;
                OnPropertyChanged("ItemHeight");
            }
        }

        private double itemHeightMin;
        public double ItemHeightMin
        {
            get { return itemHeightMin; }
            set
            {
                if (itemHeightMin == value)
                    return;
                itemHeightMin = value;
                OnPropertyChanged("ItemHeightMin");
            }
        }

        private double itemHeightMax;
        public double ItemHeightMax
        {
            get { return itemHeightMax; }
            set
            {
                if (itemHeightMax == value)
                    return;
                itemHeightMax = value;
                OnPropertyChanged("ItemHeightMax");
            }
        }

        private bool itemHeightEdited;
        public bool ItemHeightEdited
        {
            get { return itemHeightEdited; }
            set
            {
                if (itemHeightEdited == value)
                    return;
                itemHeightEdited = value;
                OnPropertyChanged("ItemHeightEdited");
            }
        }

        #endregion

        #region YAxis
        private bool itemYAxisAutoTicks;

        //Pokud je nastaveno na false, lze nastavit popisek jednotlivych stavu pomoci labelProvider
        public bool ItemYAxisAutoTicks
        {
            get { return itemYAxisAutoTicks; }
            set
            {
                if (itemYAxisAutoTicks == value)
                    return;
                itemYAxisAutoTicks = value;
                OnPropertyChanged("ItemYAxisAutoTicks");
            }
        }

        private NumericLabelProvider itemYAxisLabelProvider;
        public NumericLabelProvider ItemYAxisLabelProvider
        {
            get { return itemYAxisLabelProvider; }
            set
            {
                if (itemYAxisLabelProvider == value)
                    return;
                itemYAxisLabelProvider = value;
                OnPropertyChanged("ItemYAxisLabelProvider");
            }
        }

        #endregion

        public GraphSettingsModel GraphSettingsData
        {
            get;
            private set;
        }

        /// <summary>
        /// Fields are set directly, so construction raises no notifications. Defaults: visible, 100
        /// high with the minimum equal to it, a maximum of 600, auto ticks with a plain numeric
        /// label provider, and an empty series list.
        /// </summary>
        public GraphItemViewModel(GraphSettingsModel aGraphSettingsData)
        {
            GraphSettingsData = aGraphSettingsData;
            isVisible = true;
            itemHeight =  100d;
            itemHeightMin = itemHeight;
            itemHeightMax = 600d;
            itemHeightEdited = true;
            itemYAxisAutoTicks = true;
            itemYAxisLabelProvider = new NumericLabelProvider();
            this.seriesViewModels = new ObservableCollection<IChartSeriesViewModel>();
        }

        private IChartSeriesViewModel minLine;
        public IChartSeriesViewModel MinLine
        {
            get { return minLine; }
            set 
            {
                // Swaps the old line for the new one in SeriesViewModels, with the new line
                // appended at the end. On the first assignment the old value is null and Remove
                // finds nothing.
                this.SeriesViewModels.Remove(minLine);

                this.minLine = value;
                this.SeriesViewModels.Add(minLine);

            }
        }

        private IChartSeriesViewModel maxLine;
        public IChartSeriesViewModel MaxLine
        {
            get { return maxLine; }
            set
            {
                // Same swap as MinLine: the previous max line leaves SeriesViewModels and the new
                // one is appended.
                this.SeriesViewModels.Remove(maxLine);

                this.maxLine = value;
                this.SeriesViewModels.Add(maxLine);
            }
        }
    }

}
