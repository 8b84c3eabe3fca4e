using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Settings
{
    /// <summary>
    /// Chart settings page: title, legend and time axis margin.
    /// </summary>
    public partial class GeneralView : UserControl
    {
        public GeneralView()
        {
            // Only loads the XAML layout; the page has no code-behind logic.
            InitializeComponent();
        }
    }
}
