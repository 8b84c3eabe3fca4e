/*
 * A view model for one combined chart. It holds the settings model, a single item view model that
 * collects the lines added through the two add methods, a label provider for binary states, and a
 * date-indexed series that backs the scrollbar. The constructor builds the item from the settings
 * and an empty scrollbar series. Callers then add lines, call CloseModelInitialization to place
 * the item in the inherited GraphItems, and seed the scrollbar range. Each property setter raises
 * a change notification only when the new value differs from the stored one.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Turtle.ControlLibrary.Graphs;
using System;
using System.Windows;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    /// <summary>
    /// This implementation stores the item VM, the viewport manager and the scrollbar series data and gives easy access to them.
    /// Also, this implementation has a GraphSettingsData, GraphSettingsModel.
    /// Lines are added by adding ChartSeriesViewModels to the SeriesViewModels of the item VM.
    /// </summary>
    public class AllInOneItemViewModel : GraphBaseViewModel
    {
        /// <summary>
        /// The constructor assigns this field directly, so no notification fires for the initial
        /// item. CloseModelInitialization adds whatever instance the field holds when it is called.
        /// </summary>
        private GraphItemViewModel itemVM;		// a VM that contains a list of lines (as series of chart)

        #region Properties
        #region GraphSettings Data
        public GraphSettingsModel GraphSettingsData { get; private set; }      // setting data 
        #endregion

        #region Item VM Properties
        public GraphItemViewModel ItemVM
        {
            get => itemVM;
            set
            {
                if (itemVM == value)
                    return;
                itemVM = value;
                OnPropertyChanged("ItemVM");
            }
        }
        #endregion

        #region Print
        /// <summary>
        /// Starts at 0.0 in the constructor.
        /// </summary>
        private double binarGraphHeight;
        public double BinarGraphHeight
        {
            get => binarGraphHeight;
            set
            {
                if (binarGraphHeight == value)
                    return;
                binarGraphHeight = value;
                OnPropertyChanged("BinarGraphHeight");
            }
        }
        #endregion

        #region Chart Parts
        private AllInOneViewPortManager viewPortMngr;
        public AllInOneViewPortManager ViewPortMngr
        {
            get => viewPortMngr;
            set
            {
                if (viewPortMngr == value)
                    return;
                viewPortMngr = value;
                OnPropertyChanged("ViewPortMngr");
            }
        }
        private BinarLabelProvider binLabelProvider;
        public BinarLabelProvider BinLabelProvider
        {
            get
            {
                return binLabelProvider;
            }
            set
            {
                if (binLabelProvider == value)
                    return;
                binLabelProvider = value;
                OnPropertyChanged("BinLabelProvider");
            }
        }
        private IDataSeries scrollBarSeriesData;
        public IDataSeries ScrollBarSeriesData
        {
            get => scrollBarSeriesData;
            set
            {
                if (scrollBarSeriesData == value)
                    return;
                scrollBarSeriesData = value;
                OnPropertyChanged("ScrollBarSeriesData");
            }
        }

        /// <summary>
        /// Starts as Visible in the constructor.
        /// </summary>
        private Visibility printBinarScrollbarVisibility;
        public Visibility PrintBinarScrollbarVisibility
        {
            get => printBinarScrollbarVisibility;
            set
            {
                if (printBinarScrollbarVisibility == value)
                    return;
                printBinarScrollbarVisibility = value;
                OnPropertyChanged("PrintBinarScrollbarVisibility");
            }
        }
        #endregion
        #endregion

        #region Life Cycle
        public AllInOneItemViewModel(GraphSettingsModel aGraphSettingsData) : base()
        {
            // Fields are set directly rather than through the setters, so construction raises no
            // PropertyChanged events.
            printBinarScrollbarVisibility = Visibility.Visible;
            GraphSettingsData = aGraphSettingsData;
            itemVM = new GraphItemViewModel(aGraphSettingsData);
            binarGraphHeight = 0.0;
            // InitializeScrollBarSeriesData casts to this exact XyDataSeries<DateTime, double>
            // type to append points.
            scrollBarSeriesData = new XyDataSeries<DateTime, double>();
        }
        #endregion

        #region Methods
        public void AddNewBinaryLine(IChartSeriesViewModel lineVM, string binTrueStateDescription, string binFalseStateDescription)
        {
            // The provider is created lazily on the first binary line, so it stays null when only
            // analog lines are added. Later binary lines append their state descriptions to the
            // same provider, in the order the lines arrive.
            if (binLabelProvider == null)
                binLabelProvider = new BinarLabelProvider();
            binLabelProvider.AddBinarStates(binTrueStateDescription, binFalseStateDescription);
            // Binary and analog lines go into the same series collection. Only the label
            // registration above tells them apart.
            ItemVM.SeriesViewModels.Add(lineVM);
        }
        public void AddNewAnalogLine(IChartSeriesViewModel lineVM)
        {
            ItemVM.SeriesViewModels.Add(lineVM);
        }
        /// <summary>
        /// Call this once all lines are added, so the item enters the inherited GraphItems with its
        /// series in place.
        /// </summary>
        public void CloseModelInitialization()
        {
            GraphItems.Add(itemVM);
        }
        public void InitializeScrollBarSeriesData(DateTime from, DateTime to)
        {
            // When from is after to, nothing is appended and the series stays empty. For example,
            // from 08:00 to 09:00 appends two points with y = 0, giving the scrollbar a one-hour x
            // range. Equal times add two points at the same instant.
            if (from <= to)
            {
                (ScrollBarSeriesData as XyDataSeries<DateTime, double>).Append(from, 0);
                (ScrollBarSeriesData as XyDataSeries<DateTime, double>).Append(to, 0);
            }
        }
        #endregion
    }
}
