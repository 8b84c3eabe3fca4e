/*
 * Code-behind of a user control; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.StatisticsViews
{
    public partial class StatisticsSettingsView : UserControl
    {
        public StatisticsSettingsView()
        {
            InitializeComponent();
        }
    }
}
