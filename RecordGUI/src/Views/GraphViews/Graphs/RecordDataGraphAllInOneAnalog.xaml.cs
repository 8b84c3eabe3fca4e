/*
 * Code-behind for the analog all-in-one chart. When the second Y axis reports a new DataRange, it
 * shows or collapses the shared second Y axis according to whether any series uses it. When the
 * scrollbar range changes, it raises a change notification for SharedXRange so that bindings to
 * the shared X range read it again. Both handlers do nothing unless the DataContext is an
 * AllInOneItemViewModel.
 */
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    public partial class RecordDataGraphAllInOneAnalog : UserControl
    {
        public RecordDataGraphAllInOneAnalog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The method is public so that code elsewhere can subscribe it to the second Y axis's
        /// PropertyChanged event.
        /// </summary>
        public void secondYAxis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DataRange changes lead to a new visibility check, and every other property is
            // ignored.
            if (e.PropertyName != "DataRange")
                return;

            AllInOneItemViewModel itemVM = null;

            if (this.DataContext is AllInOneItemViewModel)
            {
                itemVM = this.DataContext as AllInOneItemViewModel;
            }

            if (itemVM == null) return;

            // The loop stops at the first series bound to the fixed-line second axis ID. For
            // example, if the second of three series uses that ID, the axis becomes visible and
            // the third series is never checked.
            for (int i = 0; i < itemVM.ItemVM.SeriesViewModels.Count; i++)
            {
                if(itemVM.ItemVM.SeriesViewModels[i].RenderSeries.YAxisId == StrConst.FixLineY2AxisId)
                {
                    itemVM.GraphSettingsData.GraphAllInOneSettings.SharedSecondYAxisVisibility = Visibility.Visible;
                    return;
                }
            }

            // This is reached when there are no series, or when none of them uses the second axis
            // ID.
            itemVM.GraphSettingsData.GraphAllInOneSettings.SharedSecondYAxisVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The event arguments are not read, because any change in the scrollbar range triggers the
        /// same notification.
        /// </summary>
        private void SciChartScrollbar_SelectedRangeChanged(object sender, Abt.Controls.SciChart.SelectedRangeChangedEventArgs e)
        {
            AllInOneItemViewModel itemVM = null;

            if (this.DataContext is AllInOneItemViewModel)
            {
                itemVM = this.DataContext as AllInOneItemViewModel;
            }

            if (itemVM == null) return;

            // The value is not changed here. The handler only raises a notification so that
            // bindings to SharedXRange fetch the current range again.
            itemVM.GraphSettingsData.GraphAllInOneSettings.AxesXSettings.OnPropertyChanged("SharedXRange");
        }
    }
}
