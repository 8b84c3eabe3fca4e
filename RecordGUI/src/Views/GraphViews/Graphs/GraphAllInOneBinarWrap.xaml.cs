/*
 * Wraps a binary all-in-one graph control in a grid. The constructor places the graph in the grid,
 * and Dispose empties each chart series, takes the graph out and drops the reference.
 */
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Record.RecordGUI.Views.GraphViews;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    public partial class GraphAllInOneBinarWrap : UserControl
    {
        public RecordDataGraphAllInOneBinar Graph { get { return graph; } }

        private RecordDataGraphAllInOneBinar graph = new RecordDataGraphAllInOneBinar();

        public GraphAllInOneBinarWrap()
        {
            InitializeComponent();

            // Inserting at index 0 keeps the graph beneath the XAML-declared children in drawing
            // order.
            grid.Children.Insert(0, graph);
        }

        /// <summary>
        /// The class does not declare IDisposable, so callers must call this method directly, and a
        /// using block cannot call it for them.
        /// </summary>
        public void Dispose()
        {
            foreach (var S in graph.AllInOneBinarChart.RenderableSeries)
            {
                (S.DataSeries as Abt.Controls.SciChart.Model.DataSeries.XyDataSeries<DateTime, double>).Clear();
            }

            grid.Children.Remove(graph);

            // From here on the Graph property returns null.
            graph = null;
        }
    }
}
