/*
 * Hosts the export area and swaps its Content between the export menu view and the report settings
 * view. Both view and view model pairs are created once in the constructor and reused, so their
 * state survives switching back and forth. The menu's ReportCommand leads to GoToReport, and the
 * settings view model gets GoToMenu to return.
 */
using Melvitia.Record.RecordGUI.Views.ExportAndReportViews;
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    internal class ExportAndReportVM : ViewModelBase
    {
        private ExportAndReportWrapper exportAndReportWrapper;

        public UserControl Content
        {
            get => content;
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        public ExportAndReportVM(
            ExportAndReportWrapper exportAndReportWrapper)
        {
            this.exportAndReportWrapper = exportAndReportWrapper;

            exportAndReportMenuVM = new ExportAndReportMenuVM(exportAndReportWrapper, GoToReport);
            exportAndReportMenuView = new ExportAndReportMenuView() { DataContext = exportAndReportMenuVM };

            reportSettingsVM = new ReportSettingsVM(exportAndReportWrapper, GoToMenu);

            reportSettingsView = new ReportSettingsView() { DataContext = reportSettingsVM };

            Content = exportAndReportMenuView;

            // Closing is left to the host through the wrapper's CloseReportAction.
            CloseCommand = new RelayCommand(o =>
            {
                exportAndReportWrapper.CloseReportAction();
            });
        }

        private void GoToReport(object type)
        {
            // Unboxes the parameter as ReportTimePeriodEnum. A parameter of any other type throws
            // here, before Content changes.
            reportSettingsVM.SetReportTimePeriodEnum((ReportTimePeriodEnum)type);

            Content = reportSettingsView;
        }

        internal void GoToMenu()
        {
            Content = exportAndReportMenuView;
        }

        public RelayCommand CloseCommand { get; private set; }

        private ExportAndReportMenuVM exportAndReportMenuVM;
        private ReportSettingsVM reportSettingsVM;
        private UserControl content;

        private UserControl exportAndReportMenuView;
        private UserControl reportSettingsView;
    }
}
