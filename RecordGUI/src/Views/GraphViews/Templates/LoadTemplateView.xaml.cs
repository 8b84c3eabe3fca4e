using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Templates
{
    /// <summary>
    /// Dialog that loads a chart template and shows what it will apply.
    /// </summary>
    public partial class LoadTemplateView : UserControl
    {
        public LoadTemplateView()
        {
            // InitializeComponent loads the XAML; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
