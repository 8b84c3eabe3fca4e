/*
 * Holds the print settings chosen for one print queue: the queue and its capabilities, the paper
 * sizes offered with their display text, the selected size, the orientation and the copy count.
 * Every settable property raises a change notification only when its value differs. OffLineStatus
 * and Status are computed from Queue on each read.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Collections.Generic;
using System.Printing;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Klasa dla drukarki
    /// </summary>
    public class Printer : ModelBase
    {
        /// <summary>
        /// Keyed by media size name, with the text shown for each size. PaperSizeName is not
        /// checked against these keys, so it can hold a size the dictionary lacks.
        /// </summary>
        private Dictionary<PageMediaSizeName, string> paperSizes;
        /// <summary>
        /// Rozmiary stron
        /// </summary>
        public Dictionary<PageMediaSizeName, string> PaperSizes
        {
            get => paperSizes;
            set
            {
                if (paperSizes == value)
                {
                    return;
                }

                paperSizes = value;
                OnPropertyChanged(nameof(PaperSizes));
            }
        }

        /// <summary>
        /// OffLineStatus and Status read from this queue, so they need it set; the constructor
        /// leaves it null. Assigning a new queue raises a change only for Queue, so bindings to
        /// those two strings are not told to refresh.
        /// </summary>
        private PrintQueue queue;
        /// <summary>
        /// Kolejka wydruku
        /// </summary>
        public PrintQueue Queue
        {
            get => queue;
            set
            {
                if (queue == value)
                {
                    return;
                }

                queue = value;
                OnPropertyChanged(nameof(Queue));
            }
        }

        private PrintCapabilities caps;
        /// <summary>
        /// Możliwości wydruku
        /// </summary>
        public PrintCapabilities Caps
        {
            get => caps;
            set
            {
                if (caps == value)
                {
                    return;
                }

                caps = value;
                OnPropertyChanged(nameof(Caps));
            }
        }

        private PageMediaSizeName paperSizeName;
        /// <summary>
        /// Format wydruku
        /// </summary>
        public PageMediaSizeName PaperSizeName
        {
            get => paperSizeName;
            set
            {
                if (paperSizeName == value)
                {
                    return;
                }

                paperSizeName = value;
                OnPropertyChanged(nameof(PaperSizeName));
            }
        }

        private bool isLandscape;
        /// <summary>
        /// Czy wydruk będzie poziomy
        /// </summary>
        public bool IsLandscape
        {
            get => isLandscape;
            set
            {
                if (isLandscape == value)
                {
                    return;
                }

                isLandscape = value;
                OnPropertyChanged(nameof(IsLandscape));
            }
        }

        /// <summary>
        /// Any int is accepted here, including zero or negative values; the constructor starts it
        /// at 1.
        /// </summary>
        private int copyNumber;
        /// <summary>
        /// Liczba kopii
        /// </summary>
        public int CopyNumber
        {
            get => copyNumber;
            set
            {
                if (copyNumber == value)
                {
                    return;
                }

                copyNumber = value;
                OnPropertyChanged(nameof(CopyNumber));
            }
        }




        /// <summary>
        /// Czy jest elementem Offline
        /// </summary>
        public string OffLineStatus => Queue.IsOffline.ToString();

        /// <summary>
        /// Status
        /// </summary>
        public string Status => Queue.QueueStatus.ToString();

        /// <summary>
        /// Konstructor
        /// </summary>
        public Printer()
        {
            paperSizes = new Dictionary<PageMediaSizeName, string>();
            queue = null;
            caps = null;
            // Defaults are ISO A4, portrait and one copy, with an empty size dictionary and no
            // queue or capabilities.
            paperSizeName = PageMediaSizeName.ISOA4;
            isLandscape = false;
            copyNumber = 1;
        }
    }
}
