/*
 * Code-behind of a user control; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews.SharedPnls
{
    public partial class ErrorTableLegendPnl : UserControl
    {
        public ErrorTableLegendPnl()
        {
            InitializeComponent();
        }
    }
}
