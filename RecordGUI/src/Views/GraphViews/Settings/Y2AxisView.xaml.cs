using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Settings
{
    /// <summary>
    /// Chart settings page: second Y axis range.
    /// </summary>
    public partial class Y2AxisView : UserControl
    {
        public Y2AxisView()
        {
            // Only loads the XAML layout; the page has no code-behind logic.
            InitializeComponent();
        }
    }
}
