/*
 * Code-behind for a WPF user control that only loads its XAML content; the record grid uses it as
 * the cell template for date-time columns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.ItemGridPnls
{
    /// <summary>
    /// Логика взаимодействия для DateTimePnl.xaml
    /// </summary>
    public partial class DateTimePnl : UserControl
    {
        public DateTimePnl()
        {
            InitializeComponent();
        }
    }
}
