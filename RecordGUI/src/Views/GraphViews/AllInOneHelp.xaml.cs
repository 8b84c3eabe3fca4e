using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.GraphViews
{
    /// <summary>
    /// Help panel of the all-in-one chart.
    /// </summary>
    public partial class AllInOneHelp : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the help panel has no logic here.
        /// </summary>
        public AllInOneHelp()
        {
            InitializeComponent();
        }
    }
}
