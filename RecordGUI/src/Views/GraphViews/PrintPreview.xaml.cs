using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews
{
    /// <summary>
    /// Print dialog of the all-in-one chart: the page preview and the printer settings.
    /// </summary>
    public partial class PrintPreview : UserControl
    {
        public PrintPreview()
        {
            // Only loads the XAML layout; the dialog has no code-behind logic.
            InitializeComponent();
        }
    }
}
