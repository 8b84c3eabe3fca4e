/*
 * Holds an observable list of graph item view models for binding; the list starts empty, and
 * swapping in a different collection raises a change notification for GraphItems.
 */
using System.Collections.ObjectModel;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
    public class GraphBaseViewModel : ViewModelBase
    {
        #region Graphs

        private ObservableCollection<GraphItemViewModel> graphItems;
        public ObservableCollection<GraphItemViewModel> GraphItems
        {
            get
            {
                return graphItems;
            }

            // Only replacing the collection notifies here; adds and removes are reported by the
            // ObservableCollection itself.
            set
            {
                if (graphItems == value)
                {
                    return;
                }

                graphItems = value;
                OnPropertyChanged("GraphItems");
            }
        }

        #endregion Graphs

        #region Constructor
        public GraphBaseViewModel()
        {
            graphItems = new ObservableCollection<GraphItemViewModel>();
        }
        #endregion
    }
}
