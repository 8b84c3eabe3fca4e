using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.VisionDataModel;
using System.Windows;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Model dla RecordoWyświetleni Graphics
    /// </summary>
    public class GraphSettingsModel : ModelBase
    {
        private string title;
        /// <summary>
        /// Tytuł okna dla graficznej reprezentacji danych
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Model dla AllInOne mode
        /// </summary>
        public GraphAllInOneSettingsModel GraphAllInOneSettings { get; set; }

        /// <summary>
        /// Model dla ChanByChan mode
        /// </summary>
        public GraphChanByChanSettingsModel GraphChanByChanSetting { get; set; }

        /// <summary>
        /// Dane sesji
        /// </summary>
        public VisionDataModel.VisionDataModel VisionData { get; private set; }

        /// <summary>
        /// The rollover panel starts hidden.
        /// </summary>
        private bool isRolloverVisible;
        /// <summary>
        /// Czy jest pokazwyane Rollover panel przy najechniu mysza na wykres
        /// </summary>
        public bool IsRolloverVisible
        {
            get => isRolloverVisible;
            set
            {
                if (isRolloverVisible == value)
                {
                    return;
                }

                isRolloverVisible = value;
                OnPropertyChanged(nameof(IsRolloverVisible));
            }
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        /// <param name="aVisionData"></param>
        public GraphSettingsModel(VisionDataModel.VisionDataModel aVisionData)
        {
            isRolloverVisible = false;
            // VisionData is set only here and is not checked for null.
            VisionData = aVisionData;
            // Each display mode gets its own settings object. DataFolderPath is not set here and
            // stays null until assigned.
            GraphAllInOneSettings = new GraphAllInOneSettingsModel();
            GraphChanByChanSetting = new GraphChanByChanSettingsModel();
        }

        /// <summary>
        /// Ścieżka do folderu z danymi
        /// </summary>
        public string DataFolderPath { get; set; }
    }
}
