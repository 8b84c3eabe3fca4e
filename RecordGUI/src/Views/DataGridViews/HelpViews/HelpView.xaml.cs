/*
 * Code-behind of a user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
