/*
 * Code-behind of a user control; its constructor does nothing but load the XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.ItemGridPnls
{
    public partial class AlarmChannelHeaderTemplate : UserControl
    {
        public AlarmChannelHeaderTemplate()
        {
            InitializeComponent();
        }
    }
}
