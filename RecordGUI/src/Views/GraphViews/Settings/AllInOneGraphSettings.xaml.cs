/*
 * Code-behind for the all-in-one graph settings control. Its constructor only builds the content
 * declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings;

namespace Melvitia.Record.RecordGUI.Views.GraphViews.Settings
{
    /// <summary>
    /// Interaction logic for AllInOneGraphSettings.xaml
    /// </summary>
    public partial class AllInOneGraphSettings : UserControl
    {
        public AllInOneGraphSettings()
        {
            InitializeComponent();
        }
    }
}
