/*
 * Code-behind for the binary all-in-one chart. Its constructor only builds the content declared in
 * the matching XAML.
 */
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    public partial class RecordDataGraphAllInOneBinar : UserControl
    {
        public RecordDataGraphAllInOneBinar()
        {
            InitializeComponent();
        }
    }
}
