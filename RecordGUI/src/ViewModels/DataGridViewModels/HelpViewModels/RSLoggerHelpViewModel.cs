/*
 * Help for RShark and RSLogger records, which sets a single help table as Content once and offers
 * no navigation.
 */
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels.HelpViewModels
{
    public class RSLoggerHelpViewModel : HelpViewModel
    {
        public RSLoggerHelpViewModel() : base()
        {
            Content = new RSLoggerHelpTablePnl();
        }
    }
}
