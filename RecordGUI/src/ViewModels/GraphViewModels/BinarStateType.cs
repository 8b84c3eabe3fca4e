/*
 * Two states of a binary value, true or false, for use in the graph view models.
 */
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Types;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
        public enum BinarStateType
        {
            trueState,
            falseState
        }
}
