/*
 * Exposes a close request for a help view: executing CloseHelpCommand calls whatever handler is
 * stored in OnCloseHelp, passing this view model as the sender.
 */
using System;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
    public class AllInOneHelpViewModel : ViewModelBase
    {
        #region Common

        #region Events

        private event EventHandler onCloseHelp;
        /// <summary>
        /// Assigning replaces the whole handler rather than adding to it, and a change raises a
        /// property notification; assigning the same delegate does nothing.
        /// </summary>
        public EventHandler OnCloseHelp
        {
            get
            {
                return this.onCloseHelp;
            }

            set
            {
                if (this.onCloseHelp == value)
                {
                    return;
                }

                this.onCloseHelp = value;
                this.OnPropertyChanged("OnCloseHelp");
            }
        }

        #endregion Events

        #endregion Common

        #region Constructors

        public AllInOneHelpViewModel()
        {
            this.onCloseHelp = null;
            this.InitializeCommands();
        }

        #endregion Constructors


        #region Commands
        public RelayCommand CloseHelpCommand { get; private set; }

        private void InitializeCommands()
        {
            // With no handler assigned, executing the command does nothing.
            this.CloseHelpCommand = new RelayCommand((o) =>
            {
                if (this.OnCloseHelp != null)
                {
                    this.OnCloseHelp(this, new EventArgs());
                }
            });
        }
        #endregion
    }
}
