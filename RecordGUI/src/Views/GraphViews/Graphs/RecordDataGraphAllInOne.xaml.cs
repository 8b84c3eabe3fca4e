/*
 * Code-behind for the combined all-in-one graph view. Its only logic makes the two range text
 * boxes select their whole text when they receive keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.Record.RecordGUI;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings;
using Abt.Controls.SciChart.Model;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.ChartModifiers;
using System.Windows.Controls.Primitives;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Graphs
{
    /// <summary>
    /// Interaction logic for RecordDataGraphAllInOne.xaml
    /// </summary>
    public partial class RecordDataGraphAllInOne : UserControl
    {
        public RecordDataGraphAllInOne()
        {
            InitializeComponent();

            // The event is only hooked up when the named box exists after InitializeComponent.
            if (tbxRangeTo != null)
            {
                // Selecting everything on focus means a typed value replaces the current range
                // bound instead of being inserted into it. The field is checked again inside the
                // handler because it is read when the event fires.
                this.tbxRangeTo.GotKeyboardFocus += (sender, e) => { if (tbxRangeTo != null) tbxRangeTo.SelectAll(); };
            }

            if (tbxRangeFrom != null)
            {
                this.tbxRangeFrom.GotKeyboardFocus += (sender, e) => { if (tbxRangeFrom != null) tbxRangeFrom.SelectAll(); };
            }
        }
    }
}
