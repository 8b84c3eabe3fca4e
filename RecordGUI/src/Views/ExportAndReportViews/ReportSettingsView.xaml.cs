/*
 * Code-behind for a report settings user control that, once it has loaded, moves keyboard focus to
 * the control hosted as content by the element named firstControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.ExportAndReportViews
{
    /// <summary>
    /// Interaction logic for ReportSettingsView.xaml
    /// </summary>
    public partial class ReportSettingsView : UserControl
    {
        public ReportSettingsView()
        {
            InitializeComponent();

            this.Loaded += ReportSettingsView_Loaded;
        }

        private void ReportSettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Content can be any object, and only a Control can take focus, so any other content
            // leaves focus where it was.
            if ( firstControl.Content is Control )
            {
                ( firstControl.Content as Control ).Focus();
            }
        }
    }
}
