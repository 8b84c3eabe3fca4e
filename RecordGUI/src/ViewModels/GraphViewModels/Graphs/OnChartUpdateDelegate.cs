/*
 * Callback type with no parameters and no return value, named for chart updates.
 */
using System.Windows;
namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    public delegate void OnChartUpdateDelegate();
}
