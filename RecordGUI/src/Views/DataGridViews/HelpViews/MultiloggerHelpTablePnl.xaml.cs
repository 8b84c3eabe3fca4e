/*
 * Code-behind for a WPF user control. The constructor only loads the XAML-defined content through
 * InitializeComponent, and the class holds no state or logic of its own.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    /// <summary>
    /// Логика взаимодействия для MultiloggerHelpTablePnl.xaml
    /// </summary>
    public partial class MultiloggerHelpTablePnl : UserControl
    {
        public MultiloggerHelpTablePnl()
        {
            InitializeComponent();


        }
    }
}
