/*
 * Bundles the record data, models, main dispatcher and host callbacks into one object that the
 * export view models share. They reach the host application only through these members. Every
 * member is set once in the constructor except LotOfPagesAction, which is assigned afterwards.
 * Until it is set, table exports estimated above 500 pages do not run.
 */
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels;
using Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels;
using Melvitia.Turtle.ControlLibrary.Wrappers;
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Threading;
using Melvitia.VisionDataModel;

namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    internal class ExportAndReportWrapper
    {
        public RecordModel RecordData { get; }
        public RecordDataGraphController RecordGraphController { get; }
        public StatisticsViewModel StatisticsViewModel { get; }
        /// <summary>
        /// The export view models queue their file writes on this dispatcher with BeginInvoke.
        /// </summary>
        public Dispatcher MainDispatcher { get; }

        /// <summary>
        /// Receives the IOException thrown by a CSV, PDF or Excel export write.
        /// </summary>
        public Action<IOException> IOExceptionAction { get; }
        public Action ExportGraphAllInOneToPDF { get; }
        public Action ExportGraphsByChanToPDF { get; }
        public Func<DateTime?, DateTime?, UserControl> GoToGraphsByChan { get; }
        /// <summary>
        /// Shared with the menu view model, which takes its command and sets the state and progress
        /// callbacks.
        /// </summary>
        public CommandStateProgressWrapper ExportToDbWrapper { get; }
        public VisionDataModel.VisionDataModel VisionDataModel { get; }
        public Action CloseReportAction { get; }
        /// <summary>
        /// The menu view model passes the export to run as the first argument and a no-op as the
        /// second.
        /// </summary>
        public Action<Action<object>, Action<object>> LotOfPagesAction { get; set; }

        public ExportAndReportWrapper(
            RecordModel recordData,
            VisionDataModel.VisionDataModel VisionDataModel,
            RecordDataGraphController recordGraphController,
            StatisticsViewModel statisticsViewModel,
            CommandStateProgressWrapper exportToDbWrapper,
            Dispatcher mainDispatcher, 
            Action<IOException> IOExceptionAction,
            Action ExportGraphAllInOneToPDF,
            Action ExportGraphsByChanToPDF,
            Func<DateTime?, DateTime?, UserControl> GoToGraphsByChan,
            Action CloseReportAction)
        {
            this.RecordData = recordData;
            this.VisionDataModel = VisionDataModel;
            this.RecordGraphController = recordGraphController;
            this.StatisticsViewModel = statisticsViewModel;
            this.ExportToDbWrapper = exportToDbWrapper;
            this.MainDispatcher = mainDispatcher;
            this.IOExceptionAction = IOExceptionAction;
            this.ExportGraphAllInOneToPDF = ExportGraphAllInOneToPDF;
            this.ExportGraphsByChanToPDF = ExportGraphsByChanToPDF;
            this.GoToGraphsByChan = GoToGraphsByChan;
            this.CloseReportAction = CloseReportAction;
        }
    }
}
