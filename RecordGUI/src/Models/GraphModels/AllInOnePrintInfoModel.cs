using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Bindable data for one printed all-in-one page. The text and flag properties raise
    /// PropertyChanged on every assignment, even when the value is unchanged. Only the two content
    /// parts skip notification when the same reference is assigned again.
    /// </summary>
    public class AllInOnePrintInfoModel : ModelBase
    {
        private string title;
        /// <summary>
        /// Tytuł strony do printu
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string deviceName;
        /// <summary>
        /// Nazwa urządzenia, z którego nagrywane były dane
        /// </summary>
        public string DeviceName
        {
            get => deviceName;
            set
            {
                deviceName = value;
                OnPropertyChanged(nameof(DeviceName));
            }
        }

        private string serialNumber;
        /// <summary>
        /// Numer seryjny urządzenia
        /// </summary>
        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                serialNumber = value;
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        private string fileName;
        /// <summary>
        /// Nazwa pliku, z którego pobrane zostały dane
        /// </summary>
        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }


        /// <summary>
        /// Defaults to false, so the file name stays hidden until this is set.
        /// </summary>
        private bool fileNameVisible;
        /// <summary>
        /// Widoczność nazwy pliku
        /// </summary>
        public bool FileNameVisible
        {
            get => fileNameVisible;
            set
            {
                fileNameVisible = value;
                OnPropertyChanged(nameof(FileNameVisible));
            }
        }


        private string recordIntervalInfo;
        /// <summary>
        /// Informacja o interwale zapisywania danych
        /// </summary>
        public string RecordIntervalInfo
        {
            get => recordIntervalInfo;
            set
            {
                recordIntervalInfo = value;
                OnPropertyChanged(nameof(RecordIntervalInfo));
            }
        }


        private string description;
        /// <summary>
        /// Opis w północnej części strony
        /// </summary>
        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }


        private ContentControl analogPart;
        /// <summary>
        /// Zawartość pracy głównej. Wykres i legenda do niego
        /// </summary>
        public ContentControl AnalogPart
        {
            get => analogPart;
            set
            {
                // This is a reference comparison. Assigning the same control again raises nothing,
                // but a different control with identical content still raises a notification.
                if (analogPart == value)
                {
                    return;
                }

                analogPart = value;
                OnPropertyChanged(nameof(AnalogPart));
            }
        }


        private ContentControl binarPart;
        /// <summary>
        /// Zawartość części południowej. Wykres i legenda do niego
        /// </summary>
        public ContentControl BinarPart
        {
            get => binarPart;
            set
            {
                if (binarPart == value)
                {
                    return;
                }

                binarPart = value;
                OnPropertyChanged(nameof(BinarPart));
            }
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        public AllInOnePrintInfoModel()
        {
            // Writing the fields directly raises no PropertyChanged. Both parts stay null until
            // assigned, so bindings must cope with empty content.
            analogPart = null;
            binarPart = null;
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        /// <param name="aAnalogPart"></param>
        /// <param name="aBinarPart"></param>
        public AllInOnePrintInfoModel(ContentControl aAnalogPart, ContentControl aBinarPart)
        {
            // Going through the setters raises PropertyChanged for each non-null part, unlike the
            // parameterless constructor. A null argument is accepted and leaves that part empty.
            AnalogPart = aAnalogPart;
            BinarPart = aBinarPart;
        }
    }
}
