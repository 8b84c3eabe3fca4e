using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    /// <summary>
    /// One chart per channel, for <see cref="ViewModels.GraphViewModels.Graphs.ChanByChanViewModel"/>.
    /// </summary>
    public partial class RecordDataGraphChanByChan : UserControl
    {
        public RecordDataGraphChanByChan()
        {
            // Only loads the XAML layout; this chart has no code-behind handlers.
            InitializeComponent();
        }
    }
}
