/*
 * Chart series view model that adds a command for toggling a second Y axis. The command does
 * nothing itself but call ChangeY2AxisVisibilityAction, which the owner assigns.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Reports;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Reports.Objects;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using Melvitia.Turtle.ControlLibrary.Graphs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs.SciChartInheritance
{
    public class VisionChartSeriesVM : ChartSeriesViewModel
    {
        public Action ChangeY2AxisVisibilityAction;
        public VisionChartSeriesVM(IDataSeries dataSeries, IRenderableSeries renderSeries) : base(dataSeries, renderSeries)
        {
            // The lambda reads the field only when the command runs, so the action can be assigned
            // or replaced after construction. With no action set, executing the command does
            // nothing.
            ChangeY2AxisVisibilityCommand = new RelayCommand(o => { ChangeY2AxisVisibilityAction?.Invoke(); });
        }

        public ICommand ChangeY2AxisVisibilityCommand { get; private set; }


    }
}
