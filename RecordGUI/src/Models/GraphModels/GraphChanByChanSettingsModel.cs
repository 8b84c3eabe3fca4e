using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Settings dla ChanByChan mode
    /// </summary>
    public class GraphChanByChanSettingsModel : ModelBase
    {
        /// <summary>
        /// Model dla Axes X settings
        /// </summary>
        public AxesXSettingsModel AxesXSettings { get; set; }

        /// <summary>
        /// Konstructor
        /// </summary>
        public GraphChanByChanSettingsModel()
        {
            // This is a separate instance from the all-in-one mode's, so the X range and offset
            // are not shared between the two modes.
            AxesXSettings = new AxesXSettingsModel();
        }
    }
}
