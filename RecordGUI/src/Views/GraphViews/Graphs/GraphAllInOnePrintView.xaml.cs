/*
 * Print layout for the all-in-one graph, with an analog row and a binary row whose heights the
 * constructor can rearrange.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Melvitia.Record.RecordGUI;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings;
using Microsoft.Win32;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    public partial class GraphAllInOnePrintView : UserControl
    {
        public GraphAllInOnePrintView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If isOnlyBinar is true, the analog row shrinks to the size of its content and the binary
        /// row takes all the remaining height. If it is false, the row heights set in XAML stay as
        /// they are.
        /// </summary>
        public GraphAllInOnePrintView(bool isOnlyBinar)
        {
            InitializeComponent();

            if ( isOnlyBinar )
            {
                // For Auto sizing the numeric value 1.0 is ignored.
                analogRow.Height = new GridLength(1.0, GridUnitType.Auto);
                binarRow.Height = new GridLength(1.0, GridUnitType.Star);
            }
        }
    }
}
