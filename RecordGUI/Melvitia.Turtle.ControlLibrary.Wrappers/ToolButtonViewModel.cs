using System;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.Wrappers
{
    /// <summary>
    /// A push button of a toolbar: a click runs its action.
    /// </summary>
    public class ToolButtonViewModel : ToolItemViewModel
    {
        public ToolButtonViewModel(string iconPath, string iconSelPath, string toolTip, Action<object> action)
            : base(iconPath, iconSelPath, toolTip)
        {
            // The command can always execute, and the action receives the command parameter.
            Command = new RelayCommand(action);
        }
    }
}
