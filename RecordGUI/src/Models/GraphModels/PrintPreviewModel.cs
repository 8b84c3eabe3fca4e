/*
 * Holds the state of a print preview dialog: a local print server object, a collection of print
 * queues and the printer settings currently selected. Each setter compares by reference and raises
 * a change only when a different object is assigned.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Collections.ObjectModel;
using System.Printing;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Model for print preview dialog
    /// </summary>
    public class PrintPreviewModel : ModelBase
    {

        private LocalPrintServer server;
        /// <summary>
        /// Get this local printer server.
        /// </summary>
        public LocalPrintServer Server
        {
            get => server;
            set
            {
                if (server == value)
                {
                    return;
                }

                server = value;
                OnPropertyChanged(nameof(Server));
            }
        }

        /// <summary>
        /// Adding or removing queues in this ObservableCollection updates bound lists without
        /// replacing the property. Assigning a new collection raises Printers.
        /// </summary>
        private ObservableCollection<PrintQueue> printers;
        /// <summary>
        /// Get installed printers.
        /// </summary>
        public ObservableCollection<PrintQueue> Printers
        {
            get => printers;
            set
            {
                if (printers == value)
                {
                    return;
                }

                printers = value;
                OnPropertyChanged(nameof(Printers));
            }
        }

        private Printer selectedPrinter;
        /// <summary>
        /// Selected printer
        /// </summary>
        public Printer SelectedPrinter
        {
            get => selectedPrinter;
            set
            {
                if (selectedPrinter == value)
                {
                    return;
                }

                selectedPrinter = value;
                OnPropertyChanged(nameof(SelectedPrinter));
            }
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        public PrintPreviewModel()
        {
            // Fields are set directly, so construction raises no notifications. Printers starts
            // empty, and SelectedPrinter starts as a Printer whose Queue is null.
            server = new LocalPrintServer();
            printers = new ObservableCollection<PrintQueue>();
            selectedPrinter = new Printer();
        }
    }
}
