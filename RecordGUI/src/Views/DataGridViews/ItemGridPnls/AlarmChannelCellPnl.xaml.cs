/*
 * Code-behind of a user control; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.ItemGridPnls
{
    public partial class AlarmChannelCellPnl : UserControl
    {
        public AlarmChannelCellPnl()
        {
            InitializeComponent();
        }
    }
}
