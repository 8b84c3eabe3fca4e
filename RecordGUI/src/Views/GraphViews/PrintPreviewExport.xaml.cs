using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews
{
    /// <summary>
    /// PDF export dialog of the all-in-one chart: the page preview and its orientation.
    /// </summary>
    public partial class PrintPreviewExport : UserControl
    {
        public PrintPreviewExport()
        {
            // Only loads the XAML layout; the dialog has no code-behind logic.
            InitializeComponent();
        }
    }
}
