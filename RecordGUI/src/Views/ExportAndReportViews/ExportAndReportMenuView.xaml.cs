/*
 * Code-behind of a user control; the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.ExportAndReportViews
{
    public partial class ExportAndReportMenuView : UserControl
    {
        public ExportAndReportMenuView()
        {
            InitializeComponent();
        }
    }
}
