/*
 * Multilogger help that switches Content between a help table and an error code legend, both
 * created once in the constructor and then reused. GoToErrorTableCommnad and GoToBackCommnad swap
 * between the two. Closing first restores the table, so the panel reopens on it.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews.SharedPnls;
using Melvitia.Types.ErrorCodes;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels.HelpViewModels
{
    public class MultiloggerHelpViewModel : HelpViewModel
    {
        private ContentControl tablePnl;
        private ContentControl errorPnl;

       /// <summary>
       /// Returns the shared MultiLoggerChannelErrorCodes.DEV_ERR_CODE dictionary itself, keyed by
       /// numeric code, so every read gets the same instance.
       /// </summary>
       public Dictionary<int, string> Errors
        {
            get
            {
                return MultiLoggerChannelErrorCodes.DEV_ERR_CODE;
            }
        }

        public MultiloggerHelpViewModel() : base()
        {
            tablePnl = new MultiloggerHelpTablePnl();
            errorPnl = new ErrorTableLegendPnl();

            Content = tablePnl;
            GoToErrorTableCommnad = new RelayCommand(o => { Content = errorPnl; });
            GoToBackCommnad = new RelayCommand(o => { Content = tablePnl; });
        }
        #region Commands

        public RelayCommand GoToErrorTableCommnad { get; private set; }
        public RelayCommand GoToBackCommnad { get; private set; }

        #endregion

        public override void OnCloseCommand()
        {
            Content = tablePnl;
            base.OnCloseCommand();
        }
    }
}
