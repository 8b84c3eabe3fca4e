using System;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.Wrappers
{
    /// <summary>
    /// The host's long-running command (e.g. export to database) with its busy state and progress.
    /// The host runs the command and reports through <see cref="ChangeState"/> and <see cref="ChangeProgress"/>;
    /// the view that shows the command listens through the two actions.
    /// </summary>
    public class CommandStateProgressWrapper
    {
        public CommandStateProgressWrapper(RelayCommand command)
        {
            Command = command;
        }

        public RelayCommand Command { get; }

        /// <summary>
        /// One listener each: setting replaces the previous one; with null, reports are dropped.
        /// </summary>
        public Action<bool> StateChangedAction { get; set; }
        public Action<int> ProgressChangedAction { get; set; }

        public void ChangeState(bool isRunning)
        {
            // The listener runs on the thread of the caller.
            StateChangedAction?.Invoke(isRunning);
        }

        public void ChangeProgress(int percent)
        {
            // The percent is passed on unchanged; nothing here limits it to 0..100.
            ProgressChangedAction?.Invoke(percent);
        }
    }
}
