/*
 * Code-behind of a user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.StatisticsViews
{
    public partial class StatisticsView : UserControl
    {
        public StatisticsView()
        {
            InitializeComponent();
        }
    }
}
