using System;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.Wrappers
{
    /// <summary>
    /// A toggle button of a toolbar. A click flips <see cref="IsChecked"/> and then runs the open action
    /// (now checked) or the close action (now unchecked). Setting <see cref="IsChecked"/> from code only
    /// stores and notifies the state: callers use it to mirror a panel closed elsewhere.
    /// </summary>
    public class ToolToggleButtonViewModel : ToolItemViewModel
    {
        private bool isChecked;

        public ToolToggleButtonViewModel(string iconPath, string iconSelPath, string toolTip,
                                         Action<object> closeAction, Action<object> openAction, bool isPanelToggle)
            : base(iconPath, iconSelPath, toolTip)
        {
            Command = new RelayCommand(o =>
            {
                // The state flips before the action runs, so the action sees the new state; if the
                // action throws, the state stays flipped.
                IsChecked = !IsChecked;
                if (IsChecked)
                {
                    openAction(o);
                }
                else
                {
                    closeAction(o);
                }
            });
        }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                // Notifies even when the value is unchanged.
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
    }
}
