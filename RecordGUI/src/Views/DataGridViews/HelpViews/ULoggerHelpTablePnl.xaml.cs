/*
 * Code-behind for a WPF user control whose only behaviour is loading its XAML content in the
 * constructor.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    public partial class ULoggerHelpTablePnl : UserControl
    {
        public ULoggerHelpTablePnl()
        {
            InitializeComponent();
        }
    }
}
