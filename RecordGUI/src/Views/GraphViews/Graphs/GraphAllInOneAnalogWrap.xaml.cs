/*
 * Wraps an analog all-in-one graph control in a grid. The constructor places the graph in the
 * grid, and Dispose empties the points in each of its chart series, takes the graph out of the
 * grid and drops the reference.
 */
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    public partial class GraphAllInOneAnalogWrap : UserControl, IDisposable
    {
        public RecordDataGraphAllInOneAnalog Graph { get { return graph; } }

        private RecordDataGraphAllInOneAnalog graph = new RecordDataGraphAllInOneAnalog();

        public GraphAllInOneAnalogWrap()
        {
            InitializeComponent();

            // Index 0 puts the graph ahead of any children declared in XAML, so those children are
            // drawn on top of it.
            grid.Children.Insert(0, graph);
        }

        public void Dispose()
        {
            foreach (var S in graph.AllInOneAnalogChart.RenderableSeries)
            {
                (S.DataSeries as Abt.Controls.SciChart.Model.DataSeries.XyDataSeries<DateTime, double>).Clear();
            }

            grid.Children.Remove(graph);

            // From here on the Graph property returns null.
            graph = null;
        }
    }
}
