using System.Windows;
using System.Windows.Controls;
using Melvitia.Turtle.ControlLibrary.Dialogs;
using Melvitia.Record.RecordGUI;
using Melvitia.Record.RecordGUI.Model;
using Melvitia.Record.RecordGUI.Util;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings;
using Melvitia.Record.RecordGUI.ViewModels.ProbesSettingsViewModels;
using Melvitia.Record.RecordGUI.ViewModels.TestViewModels;
using Melvitia.Record.RecordGUI.ViewModels.TestViewModels.ProbesSettingsTabitems;
using Melvitia.Record.RecordGUI.Views.TestViews;
using Abt.Controls.SciChart.Model;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.ChartModifiers;
using System.Windows.Controls.Primitives;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Record.RecordGUI.Views.TestViews.BackPages.Charts;
using Microsoft.SqlServer.Server;
using Melvitia.Record.RecordGUI.ViewModels.TestViewModels.ProbesSettingsTabitems.ChannelMonitor;
using Melvitia.Record.RecordGUI.Views.GraphViews.GraphWindows;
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

            if (tbxRangeTo != null)
            {
                this.tbxRangeTo.GotKeyboardFocus += (sender, e) => { if (tbxRangeTo != null) tbxRangeTo.SelectAll(); };
            }

            if (tbxRangeTo2 != null)
            {
                this.tbxRangeTo2.GotKeyboardFocus += (sender, e) => { if (tbxRangeTo2 != null) tbxRangeTo2.SelectAll(); };
            }
        }
    }
}
