using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.Wrappers
{
    /// <summary>
    /// A tool of a desktop card's toolbar: its icons, its hint and the command that a click runs.
    /// One instance may sit in the toolbars of several cards, so it knows none of them.
    /// Plain view model: it may be created off the UI thread.
    /// </summary>
    public abstract class ToolItemViewModel : ViewModelBase
    {
        protected ToolItemViewModel(string iconPath, string iconSelPath, string toolTip)
        {
            IconPath = iconPath;
            IconSelPath = iconSelPath;
            ToolTip = toolTip;
        }

        public string IconPath { get; }
        public string IconSelPath { get; }
        public string ToolTip { get; }

        /// <summary>
        /// Set by the derived constructor; it does not notify, so a view that bound earlier would
        /// not see a change.
        /// </summary>
        public ICommand Command { get; protected set; }
    }
}
