using System;
using System.Windows.Input;

namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// Command that runs the given action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        /// <summary>
        /// The action is not checked here; a null action throws only when the command executes.
        /// </summary>
        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        // Never raised: the command can always execute.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
