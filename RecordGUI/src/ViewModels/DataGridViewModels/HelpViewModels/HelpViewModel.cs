/*
 * Base for help panels. Subclasses put the panel to show in Content, and CloseCommand calls the
 * virtual OnCloseCommand, which invokes OnCloseDelegate when the owner has set one.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels.HelpViewModels
{
    public abstract class HelpViewModel : ViewModelBase
    {
        public ContentControl Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// Overrides that call this base method keep the owner's close handling; with no delegate
        /// set, closing changes nothing here.
        /// </summary>
        public virtual void OnCloseCommand()
        {
            if (OnCloseDelegate != null)
                OnCloseDelegate();
        }

        private ContentControl content;
        private ContentControl tablePnl;
        private ContentControl errorPnl;

        public HelpViewModel()
        {
            CloseCommand = new RelayCommand(o =>
            {
                OnCloseCommand();
            });
        }

        #region Commands

        public RelayCommand CloseCommand { get; private set; }

        #endregion

        #region Events
        public delegate void CloseDelegate();
        public CloseDelegate OnCloseDelegate { get; set; }

        #endregion

    }
}
