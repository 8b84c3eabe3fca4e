using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Settings
{
    /// <summary>
    /// Chart settings page: Y axis range.
    /// </summary>
    public partial class YAxisView : UserControl
    {
        public YAxisView()
        {
            // Only loads the XAML layout; the page has no code-behind logic.
            InitializeComponent();
        }
    }
}
