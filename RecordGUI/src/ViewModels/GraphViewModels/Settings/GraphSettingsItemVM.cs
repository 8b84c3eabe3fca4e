/*
 * Thin view model used as the DataContext of a settings page; it exposes the shared
 * GraphSettingsModel through GraphSettingsData so page bindings reach the model. The reference is
 * set once here and never changes, so it raises no change notification.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using System.Runtime.CompilerServices;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings
{
    internal class GraphSettingsItemVM : ViewModelBase
    {
        #region ////////// Properties ///////////////////////////////////////////////////////////////////

        public GraphSettingsModel GraphSettingsData { get; private set; }

        #endregion ////////// Properties ///////////////////////////////////////////////////////////////////
        public GraphSettingsItemVM(GraphSettingsModel aGraphSettingsData)
        {
            GraphSettingsData = aGraphSettingsData;
        }

    }
}
